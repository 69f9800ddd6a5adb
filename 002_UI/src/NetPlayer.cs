/*
 * One networked player object per Photon participant. On Awake it parents itself under NetManager
 * and registers there, and on destroy it unregisters. Player turns go out directly through
 * photonView, while the other turn-sync messages are wrapped in RPCAsync objects and queued on
 * NetManager. The incoming [RPC] methods pass data to the DungeonManager's simulator and turn
 * synchronizer. Begin and Resume receive a start time in server milliseconds and turn it into a
 * local countdown. The player name is synchronised through OnPhotonSerializeView.
 */
using System;
using System.Globalization;
using Proto;
using UnityEngine;

public class NetPlayer : Photon.MonoBehaviour
{
	private string _name;

	/// <summary>
	/// The owner's Photon ID as a culture-independent string, e.g. 2 becomes "2".
	/// </summary>
	public string playerId { get { return photonView.owner.ID.ToString(CultureInfo.InvariantCulture); } }

	public string Name
	{
		get
		{
			return _name;
		}
		private set
		{
			if (_name == value)
			{
				return;
			}

			_name = value;
		}
	}
	public Dungeons.DungeonPlayer Player { get; private set; }
	/// <summary>
	/// Reads through Player, which must be assigned before this is used.
	/// </summary>
	public Dungeons.DungeonCharacter Character { get { return Player.ActiveCharacter; } }
	/// <summary>
	/// True only on the master client, and only for that client's own view.
	/// </summary>
	public bool IsLocalMaster { get { return photonView.isMine && PhotonNetwork.isMasterClient; } }
	/// <summary>
	/// Unity's overloaded == makes a destroyed component compare equal to null even while the C#
	/// reference exists, so the RPC methods can log and return instead of using a dead photonView.
	/// </summary>
	private bool IsDestroyed { get { return this == null; } }

    // Character Prefabs

    public Dungeons.DungeonCharacter Player1CharacterPrefab;
    public Dungeons.DungeonCharacter Player2CharacterPrefab;

    // Player Prefabs

    public Dungeons.DungeonPlayer LocalPlayerPrefab;
    public Dungeons.DungeonPlayer RemotePlayerPrefab;

	private void Awake()
	{
		// Registration happens in Awake, so NetManager learns of a player as soon as Photon
		// instantiates it, including remote ones.
		transform.parent = NetManager.Instance.transform;
		CreatePlayer();
		NetManager.Instance.RegisterPlayer(this);
	}

	private void OnDestroy()
	{
		NetManager.Instance.UnregisterPlayer(this);
	}

	public void BroadcastPlayerTurn(PlayerTurn turn)
	{
		if (IsDestroyed)
		{
			Debug.LogWarning("Attempt to perform rpc but netplayer is destroyed");
			return;
		}

		// Sent immediately instead of queued, to all clients including this one, so every
		// simulator adds the same turn through AddPlayerTurn.
		photonView.RPC("AddPlayerTurn", PhotonTargets.All, turn.Serialize());
	}

	public void SendWaitingForTurnToMaster(int turn, bool ready)
	{
		RPCAsync("WaitingForTurn", PhotonTargets.MasterClient, turn, ready);
	}

	public void SendReadyForTurnToMaster(int turn)
	{
		RPCAsync("ReadyForTurn", PhotonTargets.MasterClient, turn);
	}

	public void BroadcastResume(long beginTime)
	{
		RPCAsync("Resume", PhotonTargets.All, beginTime);
	}

	public void SendCatchUp(PhotonPlayer targetPlayer)
	{
		RPCAsync("CatchUp", targetPlayer);
	}

	private void RPCAsync(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (IsDestroyed)
		{
			Debug.LogWarning("Attempt to perform rpc but netplayer is destroyed");
			return;
		}

		// Captures photonView now; NetManager sends it during its next Update.
		var rpc = new RPCAsync(photonView, methodName, targetPlayer, parameters);
		NetManager.Instance.AddRPC(rpc);
	}

	private void RPCAsync(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (IsDestroyed)
		{
			Debug.LogWarning("Attempt to perform rpc but netplayer is destroyed");
			return;
		}

		var rpc = new RPCAsync(photonView, methodName, target, parameters);
		NetManager.Instance.AddRPC(rpc);
	}

	private void CreatePlayer()
	{
    }

    private void BroadcastBegin()
	{
		// Example: ping 50 gives latency 150 and beginTime = now + 300 ms, and every client
		// receives this same beginTime and turn duration.
		var latency = PhotonNetwork.GetPing() * 3;
		var beginTime = NetManager.ServerTime + (latency * 2);
		var seed = UnityEngine.Random.Range(0, Int32.MaxValue);						// Random seed for deterministic components
		RPCAsync("Begin", PhotonTargets.All, seed, beginTime, latency);
		Debug.Log("Broadcast: Begin - turn duration = " + latency + ", begin time = " + beginTime);
	}

	[RPC]
	private void Begin(int randomSeed, long beginTime, int turnDuration)
	{
		// Example: beginTime 10300 with server time 10120 gives a 180 ms countdown; a late arrival
		// gives a negative value.
		var countdown = (int) (beginTime - NetManager.ServerTime);
		Dungeons.DungeonManager.Instance.StartSimulation(countdown, turnDuration);
	}

	[RPC]
	private void AddPlayerTurn(byte[] bytes)
	{
		var turn = new PlayerTurn();
		turn.Deserialize(bytes);
		Dungeons.DungeonManager.Instance.Simulator.Turns.AddPlayerTurn(turn);
	}
	
	[RPC]
	private void WaitingForTurn(int turn, bool ready, PhotonMessageInfo info)
	{
		// info.sender identifies which client is waiting; this runs on the master client, the only
		// target of the call.
		Dungeons.DungeonManager.Instance.TurnSynchronizer.AddWaitingPlayer(info.sender, turn, ready);
	}

	[RPC]
	private void ReadyForTurn(int turn, PhotonMessageInfo info)
	{
		Dungeons.DungeonManager.Instance.TurnSynchronizer.SetPlayerReady(info.sender);
	}

	[RPC]
	private void Resume(long beginTime)
	{
		// Same conversion as Begin: server-time start minus current server time gives the
		// remaining milliseconds.
		var countdown = (int) (beginTime - NetManager.ServerTime);
		Dungeons.DungeonManager.Instance.Simulator.Turns.ResumeTurns(countdown);
	}

	[RPC]
	private void CatchUp()
	{
		Dungeons.DungeonManager.Instance.Simulator.Turns.CatchUp();
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The owner writes Name and the others read it through the private setter, which ignores
		// an unchanged value.
		if (stream.isWriting)
		{
			stream.SendNext(Name);
		}
		else
		{
			Name = (string)stream.ReceiveNext();
		}
	}
}
