/*
 * Drives the navigation bar. Start subscribes to UI-state, player, unseen-item and Facebook login
 * events and runs each update once. The updates refresh visibility, the selected tab, alert flags
 * and counters on NavBarContext. Button taps reach SetState, which applies several guards, closes
 * any dialog, switches the UI state, and then blocks further taps until Enable runs after
 * NavigationDelay. Context and every update depend on ViewModel, which NavBarViewModel.Awake
 * assigns.
 */
using System.Linq;
using Foundation;
using Service;
using UnityEngine;

namespace UI 
{
	public class NavBarModel : UIModel, INavBarModel
	{
		/// <summary>
		/// Seconds the bar stays disabled after each navigation; taps during that time are dropped.
		/// </summary>
		private const float NavigationDelay = 0.5f;

		public NavBarContext Context
		{
			get {return this.ViewModel.Context;}
		}
		public NavBarViewModel ViewModel{ get; set; }

		protected override void Start()
		{
			base.Start();

			Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChanged;
			PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
			PersistentSingleton<FacebookManager>.Instance.LoginEvent += OnFacebookLogin;

			this.UpdateVisibility();
			this.UpdatePlayerContext();
			this.UpdateUnseenContext();
		}

		/// <summary>
		/// Guarded by HasExistingInstance, so teardown only touches managers that still exist.
		/// </summary>
		private void OnDestroy()
		{
			if (PersistentSingleton<PlayerManager>.HasExistingInstance)
			{
				PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent -= OnPlayerChanged;
				PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
			}

			if (PersistentSingleton<FacebookManager>.HasExistingInstance)
			{
				PersistentSingleton<FacebookManager>.Instance.LoginEvent -= OnFacebookLogin;
			}
		}

		public void Home()
		{
			this.SetState(UIState.Home);
		}

		public void Equip()
		{
			this.SetState(UIState.Equip);
		}

		public void Skills()
		{
			this.SetState(UIState.Spells);
		}

		public void Shop()
		{
			this.SetState(UIState.Shop);
		}

		public void Craft()
		{
			if (Context.CraftEnabled)
			{
				SetState(UIState.Craft);
			}
			else
			{
				// When crafting is locked, shows a localized OK dialog. Once that task completes,
				// a shop product dialog that was open is restored through RestoreState.
				DialogManager.LocalizedOkTask("NavBarCraftingLocked").ContinueWith(
					tOk =>
					{
						if (ShopScreenModel.Instance.IsInProductDialog)
						{
							ShopScreenModel.Instance.RestoreState();
						}
					});
			}
		}

		public void Map()
		{
			this.SetState(UIState.Map);
		}

		private void OnGuiStateChanged(UIController controller)
		{
			UpdateVisibility();
		}

		private void OnPlayerChanged(Player old, Player player)
		{
			UpdatePlayerContext();
		}

		private void OnPlayerUnseenChanged(Player player)
		{
			UpdateUnseenContext();
		}

		private void OnFacebookLogin(bool loggedIn)
		{
			UpdateUnseenContext();
		}

		private void UpdatePlayerContext()
		{
			// Does nothing when there is no local player, so the values already in the context
			// stay.
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

			if (player == null)
				return;

			Context.EquipAlert = player.InventoryFull;
			Context.SkillsAlert = player.UnlockPoints != 0 || player.UpgradePoints != 0;
			Context.CraftEnabled = player.CraftingUnlocked;
		}

		private void UpdateUnseenContext()
		{
			Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

			if (player == null)
				return;

			// For example, 2 messages, 1 quest, no rewards or allies and no Facebook login give 2
			// + 1 + 0 + 0 + 1 = 4.
			Context.HomeCounter =  player.UnseenMessages.Count()
				 + player.UnseenAchievementsAndQuests.Count()
				 + player.UnseenLoginRewards.Count()
				 + player.UnseenAllies.Count()
				 + (PersistentSingleton<FacebookManager>.Instance.LoggedIn ? 0 : 1);
			Context.EquipCounter = player.UnseenEquippable.Count();
			Context.ShopCounter = player.UnseenProducts.Count();
			Context.MapCounter = player.Unseen.Where(u =>
			                                  u.type == Proto.PlayerUnseen.Type.MAP ||
			                                  u.type == Proto.PlayerUnseen.Type.PARTY_BOSS ).Count();
		}

		/// <summary>
		/// Taps are ignored while the bar is disabled, while the controller refuses state changes,
		/// or when the target state is disabled.
		/// </summary>
		private void SetState(UIState state)
		{
			UIController controller = Singleton<UIController>.Instance;

			if (ViewModel.Context.Enabled == false)
				return;

			if (controller.CanSetState == false)
				return;

			if (controller.IsStateEnabled(state) == false)
				return;

			// Tapping Map again while already on the map, with no dialog showing, also opens the
			// root region.
			if (state == UIState.Map &&
			    controller.CurrentState == UIState.Map &&
			    !Singleton<DialogManager>.Instance.Showing)
			{
				MapScreenModel.Instance.OpenRootRegion();
			}

			Singleton<DialogManager>.Instance.Close();
			controller.SetState(state);
			ViewModel.Context.Enabled = false;
			// Enable is invoked by name after the delay and turns the bar back on.
			this.Invoke("Enable", NavBarModel.NavigationDelay);
		}

		private void Enable()
		{
			ViewModel.Context.Enabled = true;
		}

		private void UpdateVisibility()
		{
			UIState current = Singleton<UIController>.Instance.CurrentState;

			if (IsActiveForState(current))
			{
				ViewModel.Show(0.0f, 0.5f);
			}
			else
			{
				ViewModel.Hide(0.5f);
			}

			UpdateSelectedIndex();
		}

		/// <summary>
		/// The bar is hidden only for Salvage, Upgrade, Gacha and Loading.
		/// </summary>
		private bool IsActiveForState(UIState state)
		{
			switch (state)
			{
				case UIState.Salvage:
				case UIState.Upgrade:
				case UIState.Gacha:
				case UIState.Loading:
					return false;
				default:
					return true;
			}
		}

		private void UpdateSelectedIndex()
		{
			NavBarContext context = ViewModel.Context;

			// Several home-related states share index 0. Gacha shares 3 with Shop although the bar
			// is hidden in Gacha. Unlisted states give -1.
			switch (Singleton<UIController>.Instance.CurrentState)
			{
				case UIState.Arena:
				case UIState.Home:
				case UIState.Inbox:
				case UIState.Friends:
				case UIState.Leaders:
				case UIState.Ranked:
				case UIState.Quests:
				case UIState.Unranked:
					context.SelectedIndex = 0;
					break;
				case UIState.Equip:
					context.SelectedIndex = 1;
					break;
				case UIState.Spells:
					context.SelectedIndex = 2;
					break;
				case UIState.Gacha:
				case UIState.Shop:
					context.SelectedIndex = 3;
					break;
				case UIState.Craft:
					context.SelectedIndex = 4;
					break;
				case UIState.Map:
					context.SelectedIndex = 5;
					break;
				default:
					context.SelectedIndex = -1;
					break;
			}
		}
	}
}
