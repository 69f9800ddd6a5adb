/*
 * Keeps the Home tab bar in step with the UI state and the local player. Start subscribes to state
 * changes and to player and unseen changes, then applies the current state and counters at once.
 * Each state change reselects the tab through TabIndex, and each player event recomputes all four
 * badges.
 */
using System.Linq;
using Service;

namespace UI
{
	/// <summary>
	/// The tabs of the Home screens: Inbox, Friends, Arena and Quests, with their unseen counters.
	/// </summary>
	public class HomeNavModel : UIModel, IHomeNavModel
	{
		public HomeNavViewModel ViewModel { get; set; }

		private HomeNavContext Context
		{
			get { return ViewModel.Context; }
		}

		/// <summary>
		/// The tab of a state: 0 home, 1 inbox, 2 friends, 3 arena (and its screens), 4 quests; -1
		/// for states without the tabs.
		/// </summary>
		public static int TabIndex(UIState state)
		{
			switch (state)
			{
				case UIState.Home:
					return 0;
				case UIState.Inbox:
					return 1;
				case UIState.Friends:
					return 2;
				// Ranked, Unranked and Leaders share the arena tab, so it stays selected on those
				// screens.
				case UIState.Arena:
				case UIState.Ranked:
				case UIState.Unranked:
				case UIState.Leaders:
					return 3;
				case UIState.Quests:
					return 4;
				default:
					return -1;
			}
		}

		/// <summary>
		/// The inbox badge: unseen messages, gifts and login rewards.
		/// </summary>
		public static int InboxCount(Player player)
		{
			return player.UnseenInboxMessages.Count() + player.UnseenGiftMessages.Count() + player.UnseenLoginRewards.Count();
		}

		/// <summary>
		/// The arena badge: unseen ranked and unranked results.
		/// </summary>
		public static int ArenaCount(Player player)
		{
			return player.UnseenRankedArenaResults.Count() + player.UnseenUnrankedArenaResults.Count();
		}

		protected override void Start()
		{
			base.Start();
			Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
			// Called directly so that the tab and visibility match the state already current when
			// Start runs.
			OnGuiStateChanged(Singleton<UIController>.Instance);
			UpdateUnseenContext();
		}

		private void OnDestroy()
		{
			// Unsubscribes only when a PlayerManager instance exists.
			if (PersistentSingleton<PlayerManager>.HasExistingInstance)
			{
				PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
				PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
			}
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

		public void SelectQuests()
		{
			SetState(UIState.Quests);
		}

		private void SetState(UIState state)
		{
			// Closes any open dialog so it does not stay over the newly selected screen.
			Singleton<DialogManager>.Instance.Close();
			Singleton<UIController>.Instance.SetState(state);
		}

		private void OnGuiStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();
			// For example, UIState.Leaders gives 3, the arena tab, and a state not listed in
			// TabIndex gives -1.
			Context.SelectedIndex = TabIndex(controller.CurrentState);
		}

		private void OnPlayerChanged(Player oldValue, Player newValue)
		{
			UpdateUnseenContext();
		}

		private void OnPlayerUnseenChanged(Player player)
		{
			UpdateUnseenContext();
		}

		private void UpdateUnseenContext()
		{
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
			// With no local player, the counters keep their old values until a later player event.
			if (player == null)
			{
				return;
			}
			Context.InboxCounter = InboxCount(player);
			// The friends and quests badges each count a single unseen list.
			Context.FriendsCounter = player.UnseenAllies.Count();
			Context.ArenaCounter = ArenaCount(player);
			Context.QuestsCounter = player.UnseenAchievementsAndQuests.Count();
		}
	}
}
