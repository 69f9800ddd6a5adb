// Stands in for the small types of Photon Unity Networking (PUN classic, global namespace):
// PhotonPlayer, PhotonTargets, PhotonStream, PhotonMessageInfo, RoomInfo, Room, RoomOptions,
// TypedLobby. Plain objects that keep their values.
using System.Collections.Generic;

/// <summary>A player in a room.</summary>
public class PhotonPlayer
{
	internal PhotonPlayer(int id, bool isLocal)
	{
		ID = id;
		this.isLocal = isLocal;
	}

	/// <summary>The player's number in the room.</summary>
	public int ID { get; private set; }

	internal bool isLocal;
}

/// <summary>Who an RPC goes to.</summary>
public enum PhotonTargets
{
	All = 0,
	MasterClient = 2,
}

/// <summary>The values an OnPhotonSerializeView writes (isWriting) or reads, in order.</summary>
public class PhotonStream
{
	readonly Queue<object> _values = new Queue<object>();

	internal PhotonStream(bool write)
	{
		isWriting = write;
	}

	public bool isWriting { get; private set; }

	public void SendNext(object value)
	{
		_values.Enqueue(value);
	}

	public object ReceiveNext()
	{
		return _values.Count > 0 ? _values.Dequeue() : null;
	}
}

/// <summary>Where a message came from.</summary>
public class PhotonMessageInfo
{
	internal PhotonMessageInfo(PhotonPlayer sender)
	{
		this.sender = sender;
	}

	public PhotonPlayer sender { get; private set; }
}

/// <summary>A room as the lobby lists it.</summary>
public class RoomInfo
{
	internal RoomInfo(string name)
	{
		this.name = name;
	}

	public string name { get; private set; }
}

/// <summary>The room the local player is in.</summary>
public class Room : RoomInfo
{
	internal Room(string name) : base(name)
	{
		open = true;
	}

	public int playerCount { get; internal set; }

	/// <summary>Whether others may join.</summary>
	public bool open { get; set; }
}

public class RoomOptions
{
	public int maxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
