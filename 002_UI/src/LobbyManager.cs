/*
 * Drives Photon matchmaking for the lobby. Public calls start coroutines that wait each frame
 * until the lobby is joined before sending the network request; room creation also waits for a
 * room list. Photon callbacks set the JoinedLobby and ReceivedRoomList flags and store the room
 * list. A failed random join or a failed create falls back to creating a room. As NetManager
 * reports each player, the class raises WaitingForPlayersEvent or ReadyEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LobbyManager : PhotonSingleton<LobbyManager> {

	public delegate void 			LobbyHandler();

	public event LobbyHandler		RoomListChangeEvent;
	public event LobbyHandler		WaitingForPlayersEvent;
	public event LobbyHandler		ReadyEvent;

	public bool						JoinedLobby	{ get; private set; }
	public bool						ReceivedRoomList { get; private set; }

	private RoomInfo[]              _roomList;
	public RoomInfo[]               RoomList
	{
		get { return _roomList; }
		// Raises RoomListChangeEvent on every assignment, even when the same array is stored
		// again.
		private set
		{
			_roomList	= value;
			if (RoomListChangeEvent != null) RoomListChangeEvent();
		}
	}

	public bool						AutoJoinRandom;
	public int						MaxPlayersPerRoom	= 2;

	private string					createRoomName;

	void	Start()
	{
		NetManager.Instance.PlayerJoinEvent	+= OnPlayerJoin;
	}

	public void JoinRandom()
	{
		StartCoroutine(JoinRandomAsync());
	}

	public void JoinRoom(RoomInfo room)
	{
		StartCoroutine(JoinRoomAsync(room.name));
	}

	public void CreateRoom()
	{
		StartCoroutine(CreateRoomAsync());
	}

	void OnJoinedLobby()
	{
		JoinedLobby		= true;

		if (AutoJoinRandom)	JoinRandom();
	}

	/// <summary>
	/// Closes the room to further joins once it is full; with MaxPlayersPerRoom 2, the client that
	/// joins as the second player closes it.
	/// </summary>
	void OnJoinedRoom()
	{
		if (PhotonNetwork.room.playerCount >= MaxPlayersPerRoom)
			PhotonNetwork.room.open		= false;
	}

	void OnReceivedRoomListUpdate()
	{
		RoomList		= PhotonNetwork.GetRoomList();
		ReceivedRoomList	= true;
	}

	void OnPhotonRandomJoinFailed()
	{
		Debug.Log("Join failed - creating room");
		CreateRoom();
	}

	/// <summary>
	/// With MaxPlayersPerRoom 2, the first player reported raises WaitingForPlayersEvent and the
	/// second raises ReadyEvent.
	/// </summary>
	private void OnPlayerJoin(NetPlayer player)
	{
		if (NetManager.Instance.GetPlayers().Count < MaxPlayersPerRoom)
		{
			if (WaitingForPlayersEvent != null) WaitingForPlayersEvent();
		}
		else
		{
			if (ReadyEvent != null) ReadyEvent();
		}
	}

	/// <summary>
	/// Retries by starting another CreateRoomAsync, so each failure starts one more attempt.
	/// </summary>
	void OnPhotonCreateRoomFailed ()
	{
		Debug.LogWarning("Room create failed, trying again.");

		CreateRoom();
	}

	void OnCreatedRoom ()
	{
		Debug.Log("Room Created");
	}

	IEnumerator	JoinRoomAsync(string name)
	{
		while (JoinedLobby == false)
		{
			yield return null;
		}

		Debug.Log("Join specific room: " + name);
		PhotonNetwork.JoinRoom(name);
	}

	IEnumerator JoinRandomAsync()
	{
		while (JoinedLobby == false)
		{
			yield return null;
		}

		Debug.Log("Join random room");

		PhotonNetwork.JoinRandomRoom();
	}

	IEnumerator CreateRoomAsync()
	{
		// RoomList is read below, so creation also waits for the first room-list update.
		while (JoinedLobby == false || ReceivedRoomList == false)
		{
			yield return null;
		}

		Debug.Log("Create room");

		string		baseName	= "arena";
		string		name		= baseName;
		var			roomNames	= new List<string>();
		foreach (var room in RoomList)
		{
			roomNames.Add(room.name);
		}
		roomNames.Sort();
		// Steps the candidate until it is not in the room list. Rooms "arena" and "arena0" give
		// "arena1", and "arena" alone gives "arena0".
		for(int i = 0; i < roomNames.Count; ++i)
		{
			var		roomName	= roomNames[i];
			if (!roomNames.Contains(name))	
			{
				Debug.Log(roomName + "!=" + name);
				break;
			}
			Debug.Log(roomName + "==" + name);
			name	= baseName + i;
		}

		var options			= new RoomOptions();
		options.maxPlayers	= MaxPlayersPerRoom;

		createRoomName		= name;
		// JoinOrCreateRoom joins the room instead if another client took that name after the list
		// was read.
		PhotonNetwork.JoinOrCreateRoom(createRoomName, options, TypedLobby.Default);
	}
}
