/*
 * Controls the shop screen. It tracks which product category the shop is in, opens the product
 * dialog filtered to that category, keeps unseen-product counters and the premium video state in
 * the bound context, and blocks navigation briefly after each state change. Start registers the
 * instance and subscribes to UI state and unseen-product events. UI state changes call Show or
 * Hide depending on whether the shop is current, and Show starts a once-per-second video refresh
 * that runs while the shop stays current.
 */
using System.Collections;
using System.Linq;
using Service;
using UnityEngine;

namespace UI
{
	public class ShopScreenModel : MainScreenModel, IShopScreenModel
	{
		/// <summary>
		/// Assigned by ShopScreenViewModel.Awake; IsCurrent and Context both read through it.
		/// </summary>
		public ShopScreenViewModel ViewModel { get; set; }

		#region Static

		public static ShopScreenModel Instance { get; private set; }

		#endregion
		
		#region Constants

		private const float NavigationDelay = 0.5f;

		#endregion

		#region Fields

		public GameObject ProductDialog;
		public GameObject VideoDialog;

		/// <summary>
		/// Set during the navigation delay and while a premium video is pending, and
		/// WatchPremiumVideo refuses to start while it is set.
		/// </summary>
		private bool _busy;

		#endregion

		#region Properties

		public UIShopState State { get; private set; }

		/// <summary>
		/// True only while the shop is current and a category state is active.
		/// </summary>
		public bool IsInProductDialog
		{
			get { return IsCurrent && State != UIShopState.Default; }
		}

		#endregion

		#region PrivateProperties
		
		protected override bool IsCurrent
		{
			get { return ViewModel.IsCurrent; }
		}
		
		private ShopScreenContext Context
		{
			get { return ViewModel.Context; }
		}
		
		#endregion
		
		#region Construction
		
		public ShopScreenModel()
		{
		}

		#endregion

		#region MonoBehaviour
		
		protected override void Start()
		{
			base.Start();
			
			// Instance is set here, so code reading ShopScreenModel.Instance earlier sees null.
			Instance = this;
			UIController.Instance.StateChangedEvent += OnGUIStateChanged;
			PlayerManager.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;
			ViewModel.UpdateVisibility();
			ProductDialogModel.Preload(ProductDialog);
		}

		private void OnDestroy()
		{
			// Guards against unregistering after the player manager has been destroyed.
			if (PlayerManager.HasExistingInstance)
			{
				PlayerManager.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
			}
		}
		
		#endregion
		
		#region Private

		private void OnGUIStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();
			// Becoming current runs Show, which applies the stored State; leaving runs Hide.
			if (ViewModel.IsCurrent) Show(); else Hide();
		}

		public void OnPlayerUnseenChanged(Player player)
		{
			UpdateUnseenContext();
		}

		#endregion
		
		#region Public

		/// <summary>
		/// Matches the name case-insensitively against UIShopState members. An unknown name yields
		/// the enum's zero value through FirstOrDefault.
		/// </summary>
		public void SetState(string name)
		{
			var state = GetStateForName(name);
			SetState(state);
		}

		public void SetState(UIShopState state)
		{
			// Does nothing while the UI controller refuses state changes, leaving State as it was.
			if (!UIController.Instance.CanSetState) return;
			State = state;
			// State is stored first, so that Show, run from OnGUIStateChanged once the shop is
			// current, opens the right category.
			if (!ViewModel.IsCurrent)
			{
				UIController.Instance.SetState(UIState.Shop);
			}
			else
			{
				UpdateViewModel();
			}
			// Keeps the screen busy for NavigationDelay seconds after each state change, until
			// EnableNavigation, called by name through Invoke, clears it.
			SetBusy(true);
			Invoke("EnableNavigation", NavigationDelay);
		}

		public void RestoreState()
		{
			// Reapplies the stored state, which reopens its category dialog if one is set.
			SetState(State);
		}

		public void WatchPremiumVideo()
		{
			if (_busy) return;
			SetBusy(true);
			// Once the watch task ends, busy is cleared and the counters and video context are
			// refreshed.
			Context.PremiumVideo.Watch(true).ContinueWith(t =>
			{
				SetBusy(false);
				UpdateViewModel();
			});
		}

		#endregion

		#region Private

		private static UIShopState GetStateForName(string name)
		{
			name = name.ToLowerInvariant();
			var states = System.Enum.GetValues(typeof(UIShopState)).Cast<UIShopState>();
			return states.FirstOrDefault(state => Equals(name, state.ToString().ToLowerInvariant()));
		}

		private void EnableNavigation()
		{
			SetBusy(false);
		}

		private void Show()
		{
			// Stopping first keeps a single update loop running even if Show is called again.
			StopAllCoroutines();
			StartCoroutine(UpdateRoutine());
			UpdateViewModel();
		}

		private void Hide()
		{
			// The category is kept when the UI moves to the Gacha state so it can be restored; any
			// other hide resets State to Default.
			if (UIController.Instance.CurrentState != UIState.Gacha)
			{
				State = UIShopState.Default;
			}
			StopAllCoroutines();
		}

		private void UpdateViewModel()
		{
			UpdateShopState();
			UpdateUnseenContext();
			UpdateVideoContext();
		}

		private void UpdateShopState()
		{
			// Category states open the product dialog with a category index (Gacha 0, Currency 1,
			// Items 2, Packages 3). Default shows the shop title with SelectedIndex -1, meaning no
			// category.
			switch (State)
			{
				case UIShopState.Gacha:
					Context.Title = Localization.Get("ShopGachaTitle");
					ShowProductSelectDialog(0);
					break;
				case UIShopState.Currency:
					Context.Title = Localization.Get("ShopCurrencyTitle");
					ShowProductSelectDialog(1);
					break;
				case UIShopState.Items:
					Context.Title = Localization.Get("ShopItemsTitle");
					ShowProductSelectDialog(2);
					break;
				case UIShopState.Packages:
					Context.Title = Localization.Get("ShopPackagesTitle");
					ShowProductSelectDialog(3);
					break;
				default:
					Context.Title = Localization.Get("ShopTitle");
					Context.SelectedIndex = -1;
					break;
			}
		}

		private void ShowProductSelectDialog(int index)
		{
			DialogManager.Instance.Close();
			// The Closed handler removes itself on the first close it sees and resets
			// SelectedIndex.
			DialogManager.Instance.Closed += OnProductDialogClosed;
			// The product callback calls SetState(Default), which restores the shop title and
			// index -1 and starts a fresh navigation delay.
			ProductDialogModel.Show(ProductDialog, null, new ProductSelectCategoryFilter(index), product =>
			{
				// Automatically revert to the default state after the product shop dialog has been closed.
				SetState(UIShopState.Default);
			});
			Context.SelectedIndex = index;
		}

		private void OnProductDialogClosed(DialogModel model)
		{
			DialogManager.Instance.Closed -= OnProductDialogClosed;
			Context.SelectedIndex = -1;
		}

		private void UpdateUnseenContext()
		{
			var player = PlayerManager.Instance.LocalPlayer;
			// With no local player yet, the counters keep their previous values.
			if (player == null) return;

			// Grab all products in one go, doing counts separately would iterate collection multiple times.
			var products = player.UnseenProducts.ToList();
			// The Gacha counter counts Ingots-category products and the Currency counter counts
			// Emeralds-category ones.
			Context.GachaCounter = products.Count(p => p.Category == Proto.Product.Category.Ingots);
			Context.CurrencyCounter = products.Count(p => p.Category == Proto.Product.Category.Emeralds);
			Context.ItemsCounter = products.Count(p => p.Category == Proto.Product.Category.Item);
			Context.PackagesCounter = products.Count(p => p.Category == Proto.Product.Category.Package);
		}

		private void UpdateVideoContext()
		{
			Context.PremiumVideo.UpdateContext();
		}

		private void SetBusy(bool value)
		{
			// Sets the local flag, the context's Busy and Blocked, and the controller's busy state
			// for this screen together.
			_busy = value;
			Context.Busy = value;
			Context.Blocked = value;
			UIController.Instance.SetBusy(this, value);
		}

		#endregion
		
		#region Coroutines
		
		/// <summary>
		/// The first refresh comes after one second because Show has just refreshed. The loop ends
		/// once the shop stops being current, reusing a single WaitForSeconds object.
		/// </summary>
		private IEnumerator UpdateRoutine()
		{
			var updateWait = new WaitForSeconds(1.0f);
			yield return updateWait;
			while (ViewModel.IsCurrent)
			{
				UpdateVideoContext();
				yield return updateWait;
			}
		}
		#endregion
	}
}
