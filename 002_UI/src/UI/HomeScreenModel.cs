using System.Collections;
using System.Linq;
using Service;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// The Home screen: the hub the game arrives at. Play opens the map; Inbox, Friends and Arena
	/// open their screens; Settings, Credits and Profile open their dialogs. Arriving, it shows the
	/// startup pop-ups.
	/// </summary>
	public class HomeScreenModel : MainScreenModel, IHomeScreenModel
	{
		public GameObject SettingsDialog;
		public GameObject CreditsDialog;
		public GameObject ProfileDialog;
		public GameObject LoginRewardsDialog;
		public GameObject MessageDialog;
		public GameObject RateDialog;

		public HomeScreenViewModel ViewModel { get; set; }

		protected override bool IsCurrent
		{
			get { return ViewModel.IsCurrent; }
		}

		private HomeScreenContext Context
		{
			get { return ViewModel.Context; }
		}

		protected override void Start()
		{
			base.Start();
			Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
			ViewModel.UpdateVisibility();
			UpdatePlayerContext();
			StartCoroutine(StartupDialogsRoutine());
		}

		private void OnDestroy()
		{
			if (PersistentSingleton<PlayerManager>.HasExistingInstance)
			{
				PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
				PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
			}
		}

		public void Settings()
		{
			SettingsDialogModel.Show(SettingsDialog);
		}

		public void Credits()
		{
			CreditsDialogModel.Show(CreditsDialog);
		}

		public void Profile()
		{
			ProfileDialogModel.Show(ProfileDialog);
		}

		public void SelectInbox()
		{
			SetState(UIState.Inbox);
		}

		public void SelectFriends()
		{
			SetState(UIState.Friends);
		}

		public void SelectArena()
		{
			SetState(UIState.Arena);
		}

		/// <summary>
		/// The map, where the dungeons are entered.
		/// </summary>
		public void Play()
		{
			SetState(UIState.Map);
		}

		private void SetState(UIState state)
		{
			Singleton<UIController>.Instance.SetState(state);
		}

		private void OnGuiStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();
			if (ViewModel.IsCurrent)
			{
				UpdatePlayerContext();
			}
		}

		private void OnPlayerChanged(Player oldValue, Player newValue)
		{
			UpdatePlayerContext();
		}

		private void OnPlayerUnseenChanged(Player player)
		{
			UpdatePlayerContext();
		}

		/// <summary>
		/// The pop-ups of arriving Home, one after another once the screen shows and no other dialog
		/// is open: the login rewards, the startup messages, then the request to rate.
		/// </summary>
		private IEnumerator StartupDialogsRoutine()
		{
			yield return StartCoroutine(WaitForNoDialog());

			if (LoginRewardsDialog != null && LoginRewardDialogModel.ShouldShowAtStartup)
			{
				LoginRewardDialogModel.Show(LoginRewardsDialog);
				yield return StartCoroutine(WaitForNoDialog());
			}

			if (MessageDialog != null && MessageDialogModel.ShouldShowAtStartup)
			{
				MessageDialogModel.ShowAtStartup(MessageDialog);
				yield return StartCoroutine(WaitForNoDialog());
			}

			if (RateDialog != null && RateDialogModel.ShouldShowAtStartup)
			{
				RateDialogModel.Show(RateDialog);
			}
		}

		/// <summary>
		/// Until the Home screen is current, not busy, and no dialog has shown for two frames in a
		/// row (the message dialog shows its next message a frame after closing the last; claimed
		/// rewards show one by one, with no dialog between them, while the claim keeps the UI busy).
		/// </summary>
		private IEnumerator WaitForNoDialog()
		{
			int clearFrames = 0;
			while (clearFrames < 2)
			{
				yield return null;
				bool clear = IsCurrent && Singleton<UIController>.Instance.CanSetState && !Singleton<DialogManager>.Instance.Showing && PlayerManager.HasLocalPlayer;
				clearFrames = clear ? clearFrames + 1 : 0;
			}
		}

		private void UpdatePlayerContext()
		{
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			if (player == null)
			{
				return;
			}
			Context.PlayerName = player.Name;
			Context.Level = player.Level;
			Context.InboxCounter = HomeNavModel.InboxCount(player);
			Context.FriendsCounter = player.UnseenAllies.Count();
			Context.ArenaCounter = HomeNavModel.ArenaCount(player);
		}
	}
}
