/*
 * Keeps the client's local player in a persistent singleton. After login it loads the player and
 * keeps the last full protobuf bytes, so that server patches can be applied to them. On each
 * change it rebuilds the Player wrapper and raises the change and unseen events. WhenReady exposes
 * a task that LoadPlayer completes. When the interval is positive, Update polls the server only in
 * home-screen UI states. Entries marked seen are buffered until SaveSeen sends them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using LCD.Bank;
using Proto;
using ProtoBuf.Meta;
using UI;
using UnityEngine;
using Action = System.Action;
using Object = UnityEngine.Object;
using System.IO;
namespace Service
{
	public class PlayerManager : PersistentSingleton<PlayerManager>
	{
		public delegate void PlayerChangeHandler(Player oldValue, Player newValue);
		public delegate void PlayerUnseenChangeHandler(Player player);
		
		public event PlayerChangeHandler PlayerChangeEvent;
		public event PlayerUnseenChangeHandler PlayerUnseenChangeEvent;
		
		private const string PlayerIdKey = "PlayerManager.PlayerId";
		
		private Player _localPlayer;
		TaskCompletionSource<Player> _ready;
		readonly ProtoSerializer _protoSerializer = new ProtoSerializer();
		/// <summary>
		/// Seen marks not yet confirmed by the server. They are passed into every new Player so the
		/// marks survive rebuilds, and they are cleared only after SaveSeen succeeds.
		/// </summary>
		readonly List<PlayerUnseen> _seen = new List<PlayerUnseen>();
		private static string _savedPlayerId;

		/// <summary>
		/// The latest full serialized player. Patches are applied to these bytes, so a full player
		/// must arrive before any patch can be applied.
		/// </summary>
		byte[] _localPlayerBytes;
	    /// <summary>
	    /// Set on each player change and at each poll start; Update treats 0 as never set and does
	    /// not poll.
	    /// </summary>
	    float _lastUpdatedTime;
        /// <summary>
        /// True while a poll request is in flight, so no second one starts. The continuation resets
        /// it whether the request faulted or not.
        /// </summary>
        bool _polling;

        public static bool HasLocalPlayer
		{
			get
			{
				return HasExistingInstance ? Instance.LocalPlayer != null : false;
			}
		}

        public static string LocalPlayerId
        {
            get{
                return HasLocalPlayer ? Instance.LocalPlayer.Id : string.Empty;
            }
        }

        public static string SavedPlayerId
        {
            get
            {
                if (HasLocalPlayer)
                _savedPlayerId = LocalPlayerId;
                else if (string.IsNullOrEmpty(_savedPlayerId))
                _savedPlayerId = PlayerPrefs.GetString(PlayerIdKey);

                return _savedPlayerId;
            }
        }

        public Player LocalPlayer
        {
            get
            {
                return _localPlayer;
            }
            // Does nothing if the same instance is assigned again. Otherwise it records the change
            // time, stores the id in PlayerPrefs when the value is non-null, and raises both
            // events, giving the change event the old and new players.
            private set
            {
                if (_localPlayer == value)
                {
                    return;
                }
                var oldValue = _localPlayer;
                _localPlayer = value;

				_lastUpdatedTime = Time.time;

                if (value != null)
                {
                    PlayerPrefs.SetString(PlayerIdKey, value.Id);
                }
                if (PlayerChangeEvent != null)
                {
                    PlayerChangeEvent(oldValue, _localPlayer);
                }
	            if(PlayerUnseenChangeEvent != null)
	            {
		            PlayerUnseenChangeEvent(_localPlayer);
	            }
            }
        }

        TaskCompletionSource<Player> Ready
        {
            get
            {
                return _ready ?? (_ready = new TaskCompletionSource<Player>());
            }
        }

        static Content Content
        {
            get { 
                return ContentManager.Instance.Content; 
            }
        }

        static string deviceId
        {
            get
            {
                return UnityEngine.SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Handles a login that has already happened as well as future ones, because Start may run
        /// after the user logged in. The wallet hook is added only when LCDManager is enabled.
        /// </summary>
        void Start()
        {
            Debug.Log("Player Manager Start");
            PersistentSingleton<UserManager>.Instance.LoginEvent += OnLogin;

            if (PersistentSingleton<UserManager>.Instance.LoggedIn)
            {
                OnLogin();
            }

            if (LCDManager.Enabled)
            {
                LCDManager.Instance.WalletEvent += OnWallet;
            }
        }

        /// <summary>
        /// Polls once Time.time passes the last update by PollInterval. With an interval of 30 and
        /// a last update at 100, the first frame after 130 polls, and PollForUpdate then resets the
        /// timer.
        /// </summary>
        void Update()
        {
            if (LocalPlayer == null || PollInterval <= 0)
			{
				return;
			}

            if (_lastUpdatedTime > 0 && Time.time > _lastUpdatedTime + PollInterval) {
				PollForUpdate ();
			}
        }

        void OnLogin()
        {
            Debug.Log("PlayerManager.OnLogin(): loading player.. [deviceId:" + deviceId + "]");
            LoadPlayer(true, deviceId);
            Debug.Log("PlayerManager.OnLogin(): OK");
        }

        /// <summary>
        /// Raises PlayerChangeEvent directly with the same player as old and new value, because the
        /// setter would ignore an unchanged instance.
        /// </summary>
        void OnWallet(Wallet wallet)
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.Currencies[Proto.Currency.CAD] = wallet.balance;
                if (PlayerChangeEvent != null)
                {
                    PlayerChangeEvent(LocalPlayer, LocalPlayer);
                }
            }
        }
		
		public Task<Player> WhenReady()
		{
            return Ready.Task;
        }

		/// <summary>
		/// Takes either a full player or a patch against the stored bytes; if neither is set, it
		/// rebuilds from the existing bytes. Any patch or deserialize error returns a fresh
		/// LoadPlayer(false) task instead. Otherwise it builds a new Player, so the setter always
		/// fires, and returns an already completed task holding the input.
		/// </summary>
		public Task<Proto.PlayerOrPatch> UpdatePlayer(Proto.PlayerOrPatch playerOrPatch)
		{
			Proto.Player proto;
			try
			{
                if (playerOrPatch.player != null) {
                    _localPlayerBytes = playerOrPatch.player;
                } else if(playerOrPatch.patch != null) {
                    var patcher = new Patcher<Proto.Player>();
					var patched = patcher.apply(_localPlayerBytes, playerOrPatch.patch);
                    _localPlayerBytes = patched;
                }
				proto = CreatePlayerFromBytes (_localPlayerBytes);
			}
			catch (Exception e)
			{
                Debug.LogWarning("Error applying player patch. Reloading player. " + e.Message);
				return this.LoadPlayer (false);
			}
			LocalPlayer = new Player (proto, Content, _seen);
			
			if (LCDManager.Enabled && LCDManager.Instance.Wallet != null)
			{
				LocalPlayer.Currencies[Proto.Currency.CAD] = LCDManager.Instance.Wallet.balance;
			}
			// If the server names another current device and MULTIPLE_DEVICE_RESTRICTION is true
			// (the default), an alert is shown and any button or cancel quits the application.
			if(!String.IsNullOrEmpty(LocalPlayer.CurrentDeviceId) && LocalPlayer.CurrentDeviceId != deviceId && ContentManager.Instance.Content.GetBoolConstant("MULTIPLE_DEVICE_RESTRICTION", true))
			{
				DialogManager.ShowLocalizedAlert("DeviceChangeDialogTitle", "DeviceChangeDialogMessage", "DeviceChangeDialogOK");
				DialogManager.Instance.ButtonClickedEvent += DeviceChangedConfirm;
				DialogManager.Instance.CancelledEvent += DeviceChangedConfirm;
			}
			// A locale mismatch with the settings language sends SetLocale, and a successful
			// result is applied through UpdatePlayer.
			if(LocalPlayer.Data.localeName != SettingsManager.Instance.Settings.Language)
			{
				ServiceManager.Instance.Player.SetLocale(SettingsManager.Instance.Settings.Language).ContinueWith(
					lt =>
					{
						if(lt.IsSuccess){
							UpdatePlayer(lt.Result);
						}
					}
				);
			}
			var tcs = new TaskCompletionSource<PlayerOrPatch>();
			tcs.SetResult(playerOrPatch);
			return tcs.Task;
		}

        void DeviceChangedConfirm()
        {
            DeviceChangedConfirm(null);
        }

        void DeviceChangedConfirm(string obj)
        {
            Debug.Log("PlayerManager.DeviceChangedConfirm() Quit()");
            Application.Quit();
        }

        /// <summary>
        /// On success it applies the result through UpdatePlayer and then completes Ready with
        /// LocalPlayer; a failed request faults Ready instead. The returned task is the raw
        /// request, not the applied state.
        /// </summary>
        public Task<PlayerOrPatch> LoadPlayer(bool update, string deviceId = null)
        {
            var task = ServiceManager.Instance.Player.LoadMe(update, deviceId);
            task.ContinueWith(task2 =>
            {
                if (task2.IsFaulted)
                {
                    Ready.SetException(task2.Exception);
                }
                else
                {
                    UpdatePlayer(task2.Result).ContinueWith(t =>
                    {
                        Ready.SetResult(LocalPlayer);
                    });
                }
            });
            return task;
        }

        /// <summary>
        /// Loads another player's full bytes into a standalone Proto.Player without touching local
        /// state. Both request failures and deserialize errors fault the returned task.
        /// </summary>
        public Task<Proto.Player> LoadAlly(Ally ally)
        {
            var tcs = new TaskCompletionSource<Proto.Player>();
            var task = ServiceManager.Instance.Player.Load(ally.playerId);
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    tcs.SetException(t.Exception);
                }
                else
                {
                    try
                    {
                        var proto = CreatePlayerFromBytes(t.Result.player);
                        tcs.SetResult(proto);
                    }
                    catch (Exception e)
                    {
                        tcs.SetException(e);
                    }
                }
            });
            return tcs.Task;
        }

		/// <summary>
		/// Buffers only entries not already in _seen, using List.Contains, and marks them on the
		/// current player. It then raises the unseen event, but if every entry was already buffered
		/// nothing happens.
		/// </summary>
		public void Seen(IEnumerable<PlayerUnseen> unseen)
		{
			var unregisteredUnseen = unseen.Where(u => !_seen.Contains(u)).ToList();

			if (unregisteredUnseen.Count == 0)
			{
				return;
			}

			_seen.AddRange(unregisteredUnseen);
			if (LocalPlayer != null)
			{
				foreach (var u in unregisteredUnseen)
				{
					LocalPlayer.Seen(u);
				}
			}
			if (PlayerUnseenChangeEvent != null)
			{
				PlayerUnseenChangeEvent(LocalPlayer);
			}
		}

		/// <summary>
		/// Sends every buffered entry. On success it clears the buffer and applies the returned
		/// player or patch; on failure it keeps the buffer for a later call.
		/// </summary>
		public void SaveSeen()
		{
			if (_seen.Count == 0)
			{
				return;
			}

			ServiceManager.Instance.Player.Seen(_seen).ContinueWith(tSeen => 
			{
				if (tSeen.IsFaulted)
				{
					return;
				}

				_seen.Clear();
				UpdatePlayer(tSeen.Result);
			});
		}

		/// <summary>
		/// Restarts the poll timer, then in an allowed UI state asks for a campaign poll when
		/// energy recharge is due and a player poll otherwise.
		/// </summary>
		public void PollForUpdate ()
		{
                if (_polling)
                    return;

                _lastUpdatedTime = Time.time;

                if (!CanPollForUpdate())
                    return;

                if(IsPlayerUpdateDue())
                    ServerUpdate();
                else
                    ServerPoll();
		}

        private bool IsPlayerUpdateDue()
        {
            if (LocalPlayer == null)
                return false;

            var serverTime = UserManager.Instance.GetServerTime();
            return LocalPlayer.IsEnergyRechargeDue(serverTime);
        }

		/// <summary>
		/// Allowed only in the home scene and only in the Home, Inbox or Friends states. The
		/// continuations check this again, so a result that arrives after navigating away is
		/// dropped.
		/// </summary>
		private static bool CanPollForUpdate ()
		{
			if (!SceneManager.Instance.IsHome)
			{
				return false;
			}

			switch (UIController.Instance.CurrentState)
			{
				case UIState.Home:
				case UIState.Inbox:
				case UIState.Friends:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The cast truncates the constant to whole seconds, so 12.7 becomes 12; null content gives
		/// 0, which stops Update from polling.
		/// </summary>
		private static float PollInterval
		{
			get { return Content != null ? (int) Content.GetNumericConstant("PLAYER_POLL_INTERVAL", 0) : 0; }
		}

		Proto.Player CreatePlayerFromBytes(byte[] data)
		{
			var stream = new MemoryStream(data);
			return _protoSerializer.Deserialize(stream, null, typeof(Proto.Player)) as Proto.Player;
		}

		/// <summary>
		/// Applies playerOrPatch only when the server reports a change; faulted and unchanged
		/// results are ignored.
		/// </summary>
		void ServerPoll() 
		{
			_polling = true;
			ServiceManager.Instance.Player.Poll()
				.ContinueWith(t =>
					{
						_polling = false;

						if (t.IsFaulted || !t.Result.changed) 
						{
							return;
						}

						if (!CanPollForUpdate())
						{
							return;
						}

						Debug.Log("PlayerManager.ServerPoll(): Poll resulted in a player update.");
						UpdatePlayer (t.Result.playerOrPatch);
					});
		}

		/// <summary>
		/// Follows the same pattern as ServerPoll, but applies any successful campaign poll result
		/// without a changed check.
		/// </summary>
		void ServerUpdate()
		{
			_polling = true;
			ServiceManager.Instance.Campaign.Poll()
				.ContinueWith(t =>
				{
					_polling = false;

					if (t.IsFaulted)
					{
						return;
					}

					if (!CanPollForUpdate())
					{
						return;
					}

					Debug.Log("PlayerManager.ServerUpdate(): Applied a full player update.");
					UpdatePlayer(t.Result);
				});
		}
	}
}
