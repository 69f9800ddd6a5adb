/*
 * Wraps the Photon connection. It remembers and selects a server region, connects to the master
 * server, tracks connection state through Photon callbacks and keeps the list of NetPlayer objects
 * that register themselves. Outgoing RPCs that NetPlayer queues through AddRPC are sent from
 * Update in the order they were added. A registered TurnsSimulator has its turn events forwarded
 * to the local player's send methods. Disconnecting, loadingNewLevel and dungeonStarted decide
 * what a disconnect does: a requested one finishes at once and an unexpected one shows an alert
 * first. Both end in DisconnectComplete, which exits the dungeon unless a level load caused the
 * disconnect.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;

public class NetManager : PhotonSingleton<NetManager>
{
	public List<ServerRegion> Regions;

	public delegate void PlayerHandler(NetPlayer player);
	public delegate void Handler();

	private bool loadingNewLevel;
	private bool dungeonStarted;

	public string GameVersion = "0.1";
	public string AppId = "YOUR_PHOTON_APP_ID";
	public string RegionSaveKey = "Region";

	public event PlayerHandler PlayerJoinEvent;
	public event PlayerHandler PlayerLeaveEvent;
	public event Handler ConnectedEvent;
	public event Handler JoinedRoomEvent;
	public event Handler RegionSelectedEvent;

	private Queue<RPCAsync> rpcQueue = new Queue<RPCAsync>();
	private List<NetPlayer> players = new List<NetPlayer>();

	public NetPlayer LocalPlayer { get; private set; }
	public int PlayerCount { get; private set; }
	/// <summary>
	/// PhotonNetwork.time is in seconds as a double, so it is scaled to milliseconds and truncated,
	/// e.g. 12.3456 s becomes 12345.
	/// </summary>
	public static long ServerTime { get { return (long) (PhotonNetwork.time * 1000.0d); } }
	public bool Joined { get; private set; }
	public bool Connected { get; private set; }
	public bool Disconnecting { get; private set; }
	public ServerRegion SelectedRegion { get; private set; }

	private void Awake()
	{
		PlayerCount = 2;
		PhotonNetwork.sendRate = 1000;
	}

	private void Start()
	{
		// A level load while connected triggers a disconnect that skips ExitDungeon (see
		// OnLoadLevel and DisconnectComplete).
		SceneManager.Instance.LoadLevelEvent += OnLoadLevel;
		Dungeons.DungeonManager.Instance.StartedEvent += OnDungeonStarted;

		// Retrieve previously saved region
		var previousRegion = new ServerRegion();
		// Load fills previousRegion in place; only its MasterServerAddress is compared against the
		// configured regions below.
		SaveManager.Instance.Load(RegionSaveKey, previousRegion);

		// See if this is a valid region
		foreach (var region in Regions)
		{
			if (region.MasterServerAddress == previousRegion.MasterServerAddress)
			{
				SelectRegion(region);
				break;
			}
		}

		// No region was found, default to first
		if (SelectedRegion == null)
		{
			// Regions must hold at least one entry or this indexing throws.
			SelectRegion(Regions[0]);
		}
	}

	private void Update()
	{
		// Sends every queued RPC in this frame, oldest first.
		while (rpcQueue.Count > 0)
		{
			var rpc = rpcQueue.Dequeue();
			rpc.Invoke();
		}		
	}

	private void OnOpponentDisconnectedConfirmed(string action)
	{
		// Going through Disconnect sets Disconnecting, so the later disconnect callback completes
		// without the unexpected-disconnect alert.
		NetManager.Instance.Disconnect();
	}

	private void OnUnexpectedDisconnectConfirmed(string action)
	{
		DisconnectComplete();
	}

	private void OnLoadLevel(string level)
	{
		if (Connected)
		{
			// The flag makes DisconnectComplete skip ExitDungeon because a new level is already
			// loading.
			loadingNewLevel = true;
			Disconnect();
		}
	}

	private void OnDungeonStarted()
	{
		// Nothing in this class clears this, so after the first dungeon start an opponent leaving
		// outside combat shows no alert.
		dungeonStarted = true;
	}

	private void OnReadyForTurn(int currentTurnIndex)
	{
		LocalPlayer.SendReadyForTurnToMaster(currentTurnIndex);
	}

	private void OnWaitingForTurn(int currentTurnIndex, bool ready)
	{
		LocalPlayer.SendWaitingForTurnToMaster(currentTurnIndex, ready);
	}

	private void OnBroadcastPlayerTurn(PlayerTurn playerTurn)
	{
		LocalPlayer.BroadcastPlayerTurn(playerTurn);
	}

	/// <summary>
	/// The forwarding handlers call through LocalPlayer, so the simulator's events must not fire
	/// before a room has been joined.
	/// </summary>
	public void RegisterTurnsSimulator(TurnsSimulator turnSimulator)
	{
		turnSimulator.WaitingForTurnEvent += OnWaitingForTurn;
		turnSimulator.ReadyForTurnEvent += OnReadyForTurn;
		turnSimulator.BroadcastPlayerTurnEvent += OnBroadcastPlayerTurn;
	}

	public void Connect(ServerRegion region)
	{
		SelectRegion(region);

		// Save selected region
		SaveManager.Instance.Save(RegionSaveKey, region);

		PhotonNetwork.autoJoinLobby = true;
		PhotonNetwork.ConnectToMaster(region.MasterServerAddress, region.Port, AppId, GameVersion);
		Debug.Log("Connecting to: " + region.MasterServerAddress + ":" + region.Port);
	}

	public void AddRPC(RPCAsync rpc)
	{
		// The RPC is not sent here; Update sends it on the next frame.
		rpcQueue.Enqueue(rpc);
	}

	public void Disconnect()
	{
		Disconnecting = true;
		PhotonNetwork.Disconnect();
	}

	public void RegisterPlayer(NetPlayer player)
	{
		players.Add(player);
		if (PlayerJoinEvent != null)
		{
			PlayerJoinEvent(player);
		}
	}

	public void UnregisterPlayer(NetPlayer player)
	{
		players.Remove(player);
		if (PlayerLeaveEvent != null)
		{
			PlayerLeaveEvent(player);
		}
	}

	/// <summary>
	/// Returns a copy, so callers can iterate it while players register or unregister.
	/// </summary>
	public List<NetPlayer> GetPlayers()
	{
		var result = new List<NetPlayer>();
		result.AddRange(players);
		return result;
	}

	private void OnConnectedToPhoton()
	{
		Debug.Log("Connected");
		Connected = true;
		if (ConnectedEvent != null)
		{
			ConnectedEvent();
		}
	}

	private void OnDisconnectedFromPhoton()
	{
		Debug.Log("Disconnected");

		Joined = false;
		Connected = false;

		// Disconnecting is false only when the drop did not come through Disconnect;
		// DisconnectComplete then waits until the alert is confirmed.
		if (!Disconnecting)
		{
			DialogManager.ButtonClicked += OnUnexpectedDisconnectConfirmed;
			DialogManager.ShowAlert("Disconnected", "Please check your internet connection and try again", "OK");
		}
		else
		{
			DisconnectComplete();
		}
	}

	private void OnJoinedRoom()
	{
		Debug.Log("Room joined");
		Joined = true;

		if (JoinedRoomEvent != null)
		{
			JoinedRoomEvent();
		}

		// The spawned NetPlayer registers itself in its Awake. LocalPlayer is assigned only after
		// JoinedRoomEvent handlers have run, so those handlers do not see the new local player
		// yet.
		var player = PhotonNetwork.Instantiate("NetPlayer", Vector3.zero, Quaternion.identity, 0);
		LocalPlayer = player.GetComponent<NetPlayer>();
	}

	private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		Debug.Log("Other player disconnected.");

		// In combat the remaining player is told they win; before the dungeon starts the game
		// ends; in between no alert is shown.
		if (Dungeons.DungeonManager.Instance.InCombat)
		{
			DialogManager.ButtonClicked += OnOpponentDisconnectedConfirmed;
			DialogManager.ShowAlert("You Win!", "Opponent disconnected", "OK");
		}
		else if (!dungeonStarted)
		{
			DialogManager.ButtonClicked += OnOpponentDisconnectedConfirmed;
			DialogManager.ShowAlert("Game Over", "Opponent disconnected", "OK");
		}
	}

	private void DisconnectComplete()
	{
		Disconnecting = false;
		// A disconnect caused by a level load leaves the scene change to that load.
		if (!loadingNewLevel)
		{
			SceneManager.Instance.ExitDungeon();
		}
		// Cleared after every completion, so only the disconnect started by OnLoadLevel skips
		// ExitDungeon.
		loadingNewLevel = false;
	}

	private void SelectRegion(ServerRegion region)
	{
		SelectedRegion = region;
		if (RegionSelectedEvent != null)
		{
			RegionSelectedEvent();
		}
	}
}
