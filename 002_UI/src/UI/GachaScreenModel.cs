using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Proto;
using Service;
using Stories;
using UnityEngine;
using Player = Service.Player;
using PlayerProduct = Service.PlayerProduct;

namespace UI
{
	/// <summary>
	/// Drives the gacha screen: one gacha product, its pack laid out as entries, and extra spins
	/// bought with the product's additional open price. A purchase gives rewards that wait behind
	/// the locked box: holding StartUnlock opens it, then the spin runs over the entries and lands
	/// on each won entry in turn (SkipSpin jumps to the end), and the rewards are shown one by one.
	/// While _busy is set, or while a result is pending, purchases, resets and navigation are
	/// ignored.
	/// </summary>
	public class GachaScreenModel : MainScreenModel, IGachaScreenModel
	{
		/// <summary>
		/// Seconds between two spin steps, and the pause after landing on a won entry.
		/// </summary>
		public const float SpinStepDelay = 0.08f;
		public const float DelayAfterHit = 0.6f;

		/// <summary>
		/// Null until Start has run.
		/// </summary>
		public static GachaScreenModel Instance { get; private set; }

		/// <summary>
		/// The view's binding of Pack.Prefab; its instance carries the GachaBox. Without one the
		/// box opens at the first StartUnlock.
		/// </summary>
		public PrefabBinding BoxBinding;

		public AudioClip SpinSound;
		public AudioClip HitSound;

		public CurrencySounds PurchaseSounds;

		private PlayerProduct _product;
		private PackContext _packContext;
		private int _spins;
		private bool _busy;
		private bool _spinning;
		private bool _skip;
		private GachaBox _box;

		/// <summary>
		/// Rewards bought but not yet revealed; non-null while the box is locked or spinning.
		/// </summary>
		private List<PlayerReward> _rewards;

		public GachaScreenViewModel ViewModel { get; set; }

		protected override bool IsCurrent
		{
			get { return ViewModel.IsCurrent; }
		}

		private GachaScreenContext Context
		{
			get { return ViewModel.Context; }
		}

		private Player Player
		{
			get { return PersistentSingleton<PlayerManager>.Instance.LocalPlayer; }
		}

		private bool Blocked
		{
			get { return _busy || _spinning || _rewards != null; }
		}

		/// <summary>
		/// The first currency price of an additional open, as the server charges it; null when
		/// the product offers no extra spins. A store (in-app) purchase opens the pack only once,
		/// so it offers none either.
		/// </summary>
		private Price AdditionalPrice
		{
			get
			{
				if (_product == null || _product.PreferredPrice == null || _product.PreferredPrice.type == Price.Type.IAP)
				{
					return null;
				}

				return _product.Product.additionalOpenPrices.FirstOrDefault(price => price.type == Price.Type.CURRENCY && price.currency != null);
			}
		}

		/// <summary>
		/// Spins are capped by the entries still in the pack.
		/// </summary>
		private int MaxSpins
		{
			get
			{
				if (_product == null || _product.Pack == null)
				{
					return 0;
				}

				var live = _product.Pack.Entries.Count(entry => !entry.Eliminated);
				return Mathf.Max(0, live - Mathf.Max(1, _product.Product.baseOpen));
			}
		}

		protected override void Start()
		{
			base.Start();

			Instance = this;

			UIController.Instance.StateChangedEvent += OnGuiStateChanged;

			ViewModel.UpdateVisibility();
		}

		/// <summary>
		/// Opens the screen on a product. With a purchase result its rewards wait behind the
		/// locked box; without one the product is only shown, ready to buy.
		/// </summary>
		public void Show(PlayerProduct product, PurchaseResult result)
		{
			Singleton<DialogManager>.Instance.Close();

			_product = product;
			_spins = 0;
			_rewards = result != null && result.Rewards != null && result.Rewards.Count > 0 ? result.Rewards : null;

			if (ViewModel.IsCurrent)
			{
				UpdateViewModel();
			}
			else
			{
				// Switching screens raises OnGuiStateChanged, which calls UpdateViewModel.
				UIController.Instance.SetState(UIState.Gacha);
			}
		}

		private void OnGuiStateChanged(UIController controller)
		{
			ViewModel.UpdateVisibility();

			if (ViewModel.IsCurrent)
			{
				UpdateViewModel();
			}
			else
			{
				CleanupViewModel();
			}
		}

		public void Info()
		{
			if (_product == null || _product.Pack == null)
			{
				return;
			}

			DialogManager.ShowLocalizedAlert(_product.Pack.Name, _product.Pack.Details, "GachaInfoOK");
		}

		/// <summary>
		/// Buys the product with the chosen extra spins. The checks follow PurchaseManager's:
		/// affordability (price and spins together), inventory space, then availability.
		/// </summary>
		public void Purchase()
		{
			if (Blocked || _product == null || _product.PreferredPrice == null)
			{
				return;
			}

			if (!CanAfford(_spins))
			{
				DialogManager.ShowLocalizedAlert("ProductCantAffordDialogTitle", "ProductCantAffordDialogMessage", "ProductCantAffordDialogOK");
				return;
			}

			if (Player.InventoryFull)
			{
				DialogManager.ShowLocalizedAlert("ProductInventoryFullDialogTitle", "ProductInventoryFullDialogMessage", "ProductInventoryFullDialogOK");
				return;
			}

			if (!_product.IsAvailableAt(UserManager.Instance.GetServerTime()))
			{
				DialogManager.ShowLocalizedAlert("ProductUnavailableDialogTitle", "ProductUnavailableDialogMessage", "ProductUnavailableDialogOK");
				return;
			}

			var product = _product;
			var price = product.PreferredPrice;

			SetBusy(true);

			PurchaseSounds.PlayPriceSound(price);

			ProductManager.Instance.Purchase(product, price, _spins).ContinueWith(t =>
			{
				SetBusy(false);

				if (t.IsFaulted)
				{
					DialogManager.ShowLocalizedAlert("PurchaseFailedTitle", "PurchaseFailedMessage", "PurchaseFailedOK");
					return;
				}

				// A store purchase that was not completed gives nothing and changes nothing.
				if (t.Result.Rewards.Count == 0)
				{
					return;
				}

				StoryManager.Instance.SendStoryEvent("PurchasedProductGacha");

				Show(product, t.Result);
			});
		}

		/// <summary>
		/// Starts the pack's selection over on the server, then shows the fresh pack.
		/// </summary>
		public void Reset()
		{
			if (Blocked || _product == null || _product.Pack == null)
			{
				return;
			}

			SetBusy(true);

			ServiceManager.Instance.Item.ResetPack(_product.Pack.Id).ContinueWith(t =>
			{
				if (t.IsFaulted)
				{
					SetBusy(false);
					DialogManager.ShowLocalizedAlert("GachaResetFailedTitle", "GachaResetFailedMessage", "GachaResetFailedOK");
					return;
				}

				PlayerManager.Instance.UpdatePlayer(t.Result.playerOrPatch).ContinueWith(t2 =>
				{
					SetBusy(false);
					UpdateViewModel();
				});
			});
		}

		/// <summary>
		/// Turns the lock of the box while held; does nothing unless a result is waiting.
		/// </summary>
		public void StartUnlock()
		{
			if (_rewards == null || _spinning)
			{
				return;
			}

			_box = FindBox();

			if (_box == null || _box.Unlocked)
			{
				OnBoxUnlocked(_box);
				return;
			}

			_box.UnlockedEvent -= OnBoxUnlocked;
			_box.UnlockedEvent += OnBoxUnlocked;

			Context.Unlocking = true;
			_box.StartUnlock();
		}

		public void StopUnlock()
		{
			Context.Unlocking = false;

			if (_box != null)
			{
				_box.StopUnlock();
			}
		}

		public void AddSpin()
		{
			if (Blocked || AdditionalPrice == null || _spins >= MaxSpins)
			{
				return;
			}

			_spins++;
			UpdatePriceContext();
		}

		public void RemoveSpin()
		{
			if (Blocked || _spins <= 0)
			{
				return;
			}

			_spins--;
			UpdatePriceContext();
		}

		public void SkipSpin()
		{
			if (_spinning)
			{
				_skip = true;
			}
		}

		/// <summary>
		/// Back to the shop, which reopens the category it showed.
		/// </summary>
		public void Back()
		{
			if (Blocked)
			{
				return;
			}

			ShopScreenModel.Instance.RestoreState();
		}

		private GachaBox FindBox()
		{
			if (BoxBinding == null || BoxBinding.CurrentObject == null)
			{
				return null;
			}

			// The binding's instance starts inactive: the box shows (and turns) once it is used.
			BoxBinding.CurrentObject.SetActive(true);
			return BoxBinding.CurrentObject.GetComponent<GachaBox>();
		}

		private void OnBoxUnlocked(GachaBox box)
		{
			if (box != null)
			{
				box.UnlockedEvent -= OnBoxUnlocked;
			}

			if (_rewards == null || _spinning)
			{
				return;
			}

			Context.Unlocking = false;
			Context.Locked = false;

			StartCoroutine(SpinRoutine());
		}

		/// <summary>
		/// For each reward, in order, the highlight goes once round the entries and on to the won
		/// entry, which is marked hit. Then the rewards are shown, and the screen returns to the
		/// product with the pack as it now stands.
		/// </summary>
		private IEnumerator SpinRoutine()
		{
			_spinning = true;
			_skip = false;
			Context.Spinning = true;

			var entries = _packContext != null ? _packContext.Entries.Items.ToList() : new List<PackEntryContext>();

			foreach (var entry in entries)
			{
				entry.Selected = false;
				entry.Hit = false;
			}

			var position = 0;
			var step = new WaitForSeconds(SpinStepDelay);

			foreach (var reward in _rewards)
			{
				var target = entries.FindIndex(entry => entry.Id == reward.packEntryId);

				if (target < 0)
				{
					continue;
				}

				var steps = entries.Count + (target - position + entries.Count) % entries.Count;

				for (var i = 0; i < steps && !_skip; i++)
				{
					entries[position].Selected = false;
					position = (position + 1) % entries.Count;
					entries[position].Selected = true;

					NGUITools.PlaySound(SpinSound);
					yield return step;
				}

				entries[position].Selected = false;
				position = target;
				entries[target].Selected = true;
				entries[target].Hit = true;

				NGUITools.PlaySound(HitSound);

				if (!_skip)
				{
					yield return new WaitForSeconds(DelayAfterHit);
				}
			}

			Context.Spinning = false;

			var rewards = RewardManager.Instance.OpenRewards(_rewards, "CurrencyPurchasedMessageFormat", "CurrencyPurchasedTitle", "CurrencyPurchasedOK");

			while (rewards.IsRunning)
			{
				yield return null;
			}

			_rewards = null;
			_spinning = false;
			_skip = false;

			UpdateViewModel();
		}

		private void SetBusy(bool value)
		{
			_busy = value;
			Context.Busy = value;
			UIController.Instance.SetBusy(this, value);
		}

		/// <summary>
		/// Whether the player can pay the price and the given number of extra spins; amounts in
		/// the same currency add up. A store price is left to the store.
		/// </summary>
		private bool CanAfford(int spins)
		{
			var price = _product != null ? _product.PreferredPrice : null;

			if (price == null)
			{
				return false;
			}

			var costs = new Dictionary<Currency, int>();

			switch (price.type)
			{
				case Price.Type.CURRENCY:
					AddCost(costs, price.currency.currency, price.currency.value);
					break;
				case Price.Type.KEY:
					if (Player.QuantityOwned(price.keyItemModelId) <= 0)
					{
						return false;
					}
					break;
			}

			if (spins > 0)
			{
				var additional = AdditionalPrice;

				if (additional == null)
				{
					return false;
				}

				AddCost(costs, additional.currency.currency, additional.currency.value * spins);
			}

			return costs.All(cost => Player.CanAfford(cost.Key, cost.Value));
		}

		private static void AddCost(Dictionary<Currency, int> costs, Currency currency, int value)
		{
			int sum;
			costs.TryGetValue(currency, out sum);
			costs[currency] = sum + value;
		}

		private void UpdateViewModel()
		{
			// The player may have changed since the product was handed over (a purchase, a
			// reset): take the player's current instance of it.
			PlayerProduct current;

			if (_product != null && Player != null && Player.ProductsById.TryGetValue(_product.Id, out current))
			{
				_product = current;
			}

			Context.HasProduct = _product != null;
			Context.Product = _product != null ? new ProductContext(_product) : null;

			if (_product != null && _product.Pack != null)
			{
				if (_packContext == null || _packContext.Entries.Count != _product.Pack.Entries.Count)
				{
					_packContext = new PackContext(_product.Pack);
					_packContext.LoadEntries();
				}
				else
				{
					_packContext.SetPack(_product.Pack);
				}

				// Eliminated flags come from the pack as it now stands; hits and highlights from
				// a finished spin are cleared.
				foreach (var entry in _packContext.Entries.Items)
				{
					var playerEntry = _product.Pack.Entries.FirstOrDefault(e => e.Id == entry.Id);
					entry.Eliminated = playerEntry != null && playerEntry.Eliminated;

					if (!_spinning)
					{
						entry.Selected = false;
						entry.Hit = false;
					}
				}
			}
			else
			{
				_packContext = null;
			}

			Context.Pack = _packContext;
			Context.CanReset = _product != null && _product.Pack != null && _product.Pack.Entries.Any(entry => entry.Eliminated);

			_spins = Mathf.Clamp(_spins, 0, AdditionalPrice != null ? MaxSpins : 0);

			Context.Locked = _rewards != null && !_spinning;
			Context.Unlocking = false;

			if (Context.Locked)
			{
				var box = FindBox();

				if (box != null)
				{
					box.Lock();
				}
			}

			UpdatePriceContext();
		}

		private void UpdatePriceContext()
		{
			var price = _product != null ? _product.PreferredPrice : null;
			var additional = AdditionalPrice;

			Context.Spins = _spins;
			Context.Opens = _product != null ? Mathf.Max(1, _product.Product.baseOpen) + _spins : 0;
			Context.HasSpins = additional != null && MaxSpins > 0;
			Context.SpinPrice = additional != null ? new PriceContext(additional) : null;

			// A currency price shows the total with the spins when both are in one currency.
			if (price != null && price.type == Price.Type.CURRENCY && (_spins == 0 || additional.currency.currency == price.currency.currency))
			{
				var value = price.currency.value + (_spins > 0 ? additional.currency.value * _spins : 0);
				Context.Price = new PriceContext(new CurrencyAmount { currency = price.currency.currency, value = value });
			}
			else
			{
				Context.Price = price != null ? new PriceContext(price) : null;
			}

			Context.CanAfford = CanAfford(_spins);
			Context.NeedMoney = price != null && !Context.CanAfford;
			Context.CanPurchase = price != null && Context.CanAfford && _rewards == null;
			Context.CanAddSpin = additional != null && _spins < MaxSpins && CanAfford(_spins + 1);
			Context.CanRemoveSpin = _spins > 0;
		}

		private void CleanupViewModel()
		{
			StopAllCoroutines();
			StopUnlock();

			if (_busy)
			{
				SetBusy(false);
			}

			_rewards = null;
			_spinning = false;
			_skip = false;
			_spins = 0;
			_box = null;

			Context.Spinning = false;
			Context.Locked = false;
		}
	}
}
