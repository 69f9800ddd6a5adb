using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Proto;
using Service;
using UnityEngine;
using Item = Service.Item;
using Player = Service.Player;

namespace UI
{
	/// <summary>
	/// Drives the salvage screen. It tracks the chosen items, asks the server what salvaging them
	/// costs, fills SalvageScreenContext, and runs the salvage effects while the request is in
	/// flight. The substances the salvage gave stay on screen until the next selection or Reset.
	/// While _busy is set, every user action is ignored.
	/// </summary>
	public class SalvageScreenModel : MainScreenModel, ISalvageScreenModel
	{
		/// <summary>
		/// Seconds: the salvage effect lasts at least SalvageEffectDuration, and each chosen item
		/// is highlighted DelayBetweenItems after the one before.
		/// </summary>
		public const float SalvageEffectDuration = 2.0f;
		public const float DelayBetweenItems = 0.2f;

		/// <summary>
		/// Set in Start. Show with an item needs Start to have run first.
		/// </summary>
		private static SalvageScreenModel _instance;

		public GameObject SelectItemDialog;

		public AudioClip SwipeSound;

		public CurrencySounds PurchaseSounds;
		public ItemAffinitySounds AffinitySounds;

		/// <summary>
		/// Switches to the salvage state and can preselect an item. An item the player doesn't
		/// own, or one that can't be salvaged, ends up as no selection.
		/// </summary>
		public static void Show(Item item = null)
		{
			Singleton<DialogManager>.Instance.Close();
			Singleton<UIController>.Instance.SetState(UIState.Salvage);

			if (item != null && _instance != null)
			{
				_instance.Select(new List<Item> { item });
			}
		}

		private List<Item> _selected = new List<Item>();
		private CurrencyAmount _cost;
		private bool _busy;

		/// <summary>
		/// Counts selections, so a cost answer for an older selection is dropped.
		/// </summary>
		private int _selection;

		public SalvageScreenViewModel ViewModel { get; set; }

		protected override bool IsCurrent
		{
			get { return ViewModel.IsCurrent; }
		}

		private SalvageScreenContext Context
		{
			get { return ViewModel.Context; }
		}

		private Player Player
		{
			get { return PersistentSingleton<PlayerManager>.Instance.LocalPlayer; }
		}

		private bool CanAfford
		{
			get { return _cost != null && this.Player.CanAfford(_cost); }
		}

		protected override void Start()
		{
			base.Start();

			_instance = this;

			Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;

			this.ViewModel.UpdateVisibility();
		}

		/// <summary>
		/// Entering the screen refreshes it. Leaving stops the effects and drops the selection and
		/// the last result.
		/// </summary>
		private void OnGuiStateChanged(UIController controller)
		{
			this.ViewModel.UpdateVisibility();

			if (this.ViewModel.IsCurrent)
			{
				this.UpdateViewModel();
			}
			else
			{
				this.CleanupViewModel();
			}
		}

		private void OnSwipe(SwipeDirection direction, Vector2 position)
		{
			if (!this.ViewModel.IsCurrent || _busy)
			{
				return;
			}

			// Only a right swipe does anything, and it opens upgrade: the mirror of the upgrade
			// screen, where a left swipe opens salvage.
			if (direction == SwipeDirection.Right)
			{
				this.SelectUpgrade();
			}
		}

		/// <summary>
		/// Swipes are only heard between press and release.
		/// </summary>
		public void Pressed()
		{
			Singleton<SwipeInput>.Instance.SwipeEvent += this.OnSwipe;
		}

		public void Released()
		{
			Singleton<SwipeInput>.Instance.SwipeEvent -= this.OnSwipe;
		}

		public void Back()
		{
			if (_busy)
			{
				return;
			}

			Singleton<UIController>.Instance.SetState(UIState.Craft);
		}

		public void SelectUpgrade()
		{
			if (_busy)
			{
				return;
			}

			NGUITools.PlaySound(this.SwipeSound);

			UpgradeScreenModel.Show(null);
		}

		public void GetMoreMoney()
		{
			if (_busy)
			{
				return;
			}

			ShopScreenModel.Instance.SetState(UIShopState.Items);
		}

		/// <summary>
		/// Opens the picker with the current selection; its main button replaces the selection.
		/// </summary>
		public void SelectItem()
		{
			if (_busy)
			{
				return;
			}

			SalvageSelectItemDialogModel.Show(this.SelectItemDialog, new List<Item>(_selected),
				items => { this.Select(items); });
		}

		/// <summary>
		/// Drops the selection and the last result.
		/// </summary>
		public void Reset()
		{
			if (_busy)
			{
				return;
			}

			this.Context.Substances.Clear();
			this.Context.HasResult = false;
			this.Select(null);
		}

		/// <summary>
		/// Salvages every chosen item. The alert covers money only; with no items or no cost yet
		/// this returns without one.
		/// </summary>
		public void Salvage()
		{
			if (_busy || _selected.Count == 0 || _cost == null)
			{
				return;
			}

			if (!this.CanAfford)
			{
				DialogManager.ShowLocalizedAlert("SalvageCantAffordDialogTitle", "SalvageCantAffordDialogMessage",
					"SalvageCantAffordDialogOK");
				return;
			}

			this.StartCoroutine(this.SalvageRoutine());
		}

		/// <summary>
		/// Keeps the chosen items the player still owns and can salvage, each once, and asks for
		/// their cost. A null or empty list clears the selection.
		/// </summary>
		private void Select(List<Item> items)
		{
			_selected = this.Salvageable(items ?? new List<Item>())
				.GroupBy(item => item.Id)
				.Select(group => group.First())
				.ToList();

			_cost = null;
			_selection++;

			if (_selected.Count > 0)
			{
				this.Context.Substances.Clear();
				this.Context.HasResult = false;
			}

			this.UpdateViewModelContexts();

			if (_selected.Count == 0)
			{
				return;
			}

			// Blocks input until the cost request finishes.
			this.SetBusy(true);

			var selection = _selection;
			var craft = PersistentSingleton<ServiceManager>.Instance.Craft;

			craft.SalvageCost(_selected.Select(item => item.Id).ToList()).ContinueWith(task =>
			{
				this.SetBusy(false);

				if (selection != _selection)
				{
					return;
				}

				if (task.IsSuccess)
				{
					_cost = task.Result;
					this.UpdateCostContext();
				}
				else
				{
					DialogManager.ShowLocalizedAlert("SalvageCostFailedTitle", "SalvageCostFailedMessage",
						"SalvageCostFailedOK");
				}
			});
		}

		/// <summary>
		/// The player's current instances of the items that are still owned and salvageable.
		/// </summary>
		private IEnumerable<Item> Salvageable(IEnumerable<Item> items)
		{
			foreach (var item in items)
			{
				Item found;
				if (item != null && this.Player.ItemsById.TryGetValue(item.Id, out found) && found.IsSalvageable)
				{
					yield return found;
				}
			}
		}

		private void SetBusy(bool value)
		{
			_busy = value;
			this.Context.Busy = value;
			Singleton<UIController>.Instance.SetBusy(this, value);
		}

		private IEnumerator SalvageRoutine()
		{
			this.SetBusy(true);

			var tStop = Time.time + SalvageEffectDuration;

			this.Context.Salvaging = true;
			this.PurchaseSounds.PlayCurrencySound(_cost);

			var craft = PersistentSingleton<ServiceManager>.Instance.Craft;
			// The request starts before the effects, so the two run at the same time.
			var tSalvage = craft.Salvage(_selected.Select(item => item.Id).ToList());

			var wait = new WaitForSeconds(DelayBetweenItems);

			foreach (var itemContext in this.Context.Items.Items)
			{
				itemContext.Highlighted = true;
				this.AffinitySounds.PlayAffinitySound(itemContext.Item.Affinity);
				yield return wait;
			}

			// Waits for both the server and the minimum effect time.
			while (tSalvage.IsRunning || Time.time < tStop)
			{
				yield return null;
			}

			this.Context.Salvaging = false;

			if (tSalvage.IsFaulted)
			{
				foreach (var itemContext in this.Context.Items.Items)
				{
					itemContext.Highlighted = false;
				}

				this.SetBusy(false);

				DialogManager.ShowLocalizedAlert("SalvageFailedTitle", "SalvageFailedMessage", "SalvageFailedOK");
				yield break;
			}

			var result = tSalvage.Result;

			if (result.playerOrPatch != null)
			{
				var tUpdate = PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(result.playerOrPatch);

				while (tUpdate.IsRunning)
				{
					yield return null;
				}
			}

			this.SetBusy(false);

			// The salvaged items are gone: the selection empties and the substances they gave
			// take their place.
			this.Select(null);

			this.Context.Substances.Set(result.substances.Select(quantity => new ItemModelQuantityContext(quantity, true)).ToList());
			this.Context.HasResult = result.substances.Count > 0;
		}

		private void UpdateViewModel()
		{
			// handle items sold, equipped or moved since the selection was made
			var kept = this.Salvageable(_selected).ToList();

			if (kept.Count != _selected.Count)
			{
				this.Select(kept);
				return;
			}

			_selected = kept;
			this.UpdateViewModelContexts();
		}

		private void CleanupViewModel()
		{
			this.StopAllCoroutines();

			if (_busy)
			{
				this.SetBusy(false);
			}

			this.Context.Salvaging = false;
			this.Context.Substances.Clear();
			this.Context.HasResult = false;
			_selected.Clear();
			_cost = null;
			_selection++;
			this.UpdateViewModelContexts();
		}

		private void UpdateViewModelContexts()
		{
			this.Context.HasSelected = _selected.Count > 0;
			this.Context.Count = _selected.Count;
			this.Context.Items.Set(_selected.Select(item => new ItemContext(item)).ToList());
			this.Context.Item = this.Context.HasSelected ? this.Context.Items.GetItem(this.Context.Items.Count - 1) : null;

			this.UpdateCostContext();
		}

		private void UpdateCostContext()
		{
			var hasCost = _cost != null;

			this.Context.HasCost = hasCost;
			this.Context.Price = hasCost ? new PriceContext(_cost) : null;
			this.Context.NeedMoney = hasCost && !this.CanAfford;
			// CanSalvage ignores money; Salvage checks it and shows the alert.
			this.Context.CanSalvage = hasCost && _selected.Count > 0;
		}
	}
}
