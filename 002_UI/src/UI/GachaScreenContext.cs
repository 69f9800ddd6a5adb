/*
 * Holds the gacha screen's bindable state and forwards its button commands to the model given at
 * construction. GachaScreenModel writes every value here: SetBusy sets Busy, UpdateViewModel sets
 * the product, pack, reset and lock values, and UpdatePriceContext, which it calls last,
 * recomputes the spin and price values from the model's own fields.
 */
using EZData;

namespace UI
{
	/// <summary>
	/// Bindable state for the gacha screen. Each value is an EZData Property or variable context
	/// that the view binds to.
	/// </summary>
	public class GachaScreenContext : UIRootContext
	{
		/// <summary>
		/// Each command method below calls it directly, so it must be set before the view invokes
		/// any of them.
		/// </summary>
		public IGachaScreenModel Model;

		public GachaScreenContext(IGachaScreenModel model)
		{
			this.Model = model;
		}

		private readonly Property<bool> _privateBusyProperty = new Property<bool>();

		public Property<bool> BusyProperty
		{
			get { return _privateBusyProperty; }
		}

		/// <summary>
		/// Mirrors the model's busy flag, true while a purchase or a pack reset waits for the
		/// server.
		/// </summary>
		public bool Busy
		{
			get { return BusyProperty.GetValue(); }
			set { BusyProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateHasProductProperty = new Property<bool>();

		public Property<bool> HasProductProperty
		{
			get { return _privateHasProductProperty; }
		}

		/// <summary>
		/// False when the model has no product; then Product is null and Opens is 0.
		/// </summary>
		public bool HasProduct
		{
			get { return HasProductProperty.GetValue(); }
			set { HasProductProperty.SetValue(value); }
		}

		/// <summary>
		/// Extra spins chosen on top of the product's own opens.
		/// </summary>
		private readonly Property<int> _privateSpinsProperty = new Property<int>();

		public Property<int> SpinsProperty
		{
			get { return _privateSpinsProperty; }
		}

		/// <summary>
		/// Copy of the model's spin count, which UpdateViewModel clamps to 0..MaxSpins: with 10
		/// live entries and a baseOpen of 3, at most 7.
		/// </summary>
		public int Spins
		{
			get { return SpinsProperty.GetValue(); }
			set { SpinsProperty.SetValue(value); }
		}

		/// <summary>
		/// How many times the pack opens for the price shown.
		/// </summary>
		private readonly Property<int> _privateOpensProperty = new Property<int>();

		public Property<int> OpensProperty
		{
			get { return _privateOpensProperty; }
		}

		/// <summary>
		/// Set to max(1, baseOpen) plus Spins, so a baseOpen of 0 still shows 1, and a baseOpen of
		/// 3 with 2 spins shows 5.
		/// </summary>
		public int Opens
		{
			get { return OpensProperty.GetValue(); }
			set { OpensProperty.SetValue(value); }
		}

		/// <summary>
		/// True when the product sells extra spins.
		/// </summary>
		private readonly Property<bool> _privateHasSpinsProperty = new Property<bool>();

		public Property<bool> HasSpinsProperty
		{
			get { return _privateHasSpinsProperty; }
		}

		/// <summary>
		/// Also false when no live entry is left beyond the base opens.
		/// </summary>
		public bool HasSpins
		{
			get { return HasSpinsProperty.GetValue(); }
			set { HasSpinsProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateCanAddSpinProperty = new Property<bool>();

		public Property<bool> CanAddSpinProperty
		{
			get { return _privateCanAddSpinProperty; }
		}

		/// <summary>
		/// True only when one more spin stays within MaxSpins and the total with it is still
		/// affordable.
		/// </summary>
		public bool CanAddSpin
		{
			get { return CanAddSpinProperty.GetValue(); }
			set { CanAddSpinProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateCanRemoveSpinProperty = new Property<bool>();

		public Property<bool> CanRemoveSpinProperty
		{
			get { return _privateCanRemoveSpinProperty; }
		}

		public bool CanRemoveSpin
		{
			get { return CanRemoveSpinProperty.GetValue(); }
			set { CanRemoveSpinProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateCanAffordProperty = new Property<bool>();

		public Property<bool> CanAffordProperty
		{
			get { return _privateCanAffordProperty; }
		}

		/// <summary>
		/// Computed with the chosen spins; amounts in one currency add up, so a 100 price plus 2
		/// spins at 30 needs 160. A key price needs at least one key owned.
		/// </summary>
		public bool CanAfford
		{
			get { return CanAffordProperty.GetValue(); }
			set { CanAffordProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateNeedMoneyProperty = new Property<bool>();

		public Property<bool> NeedMoneyProperty
		{
			get { return _privateNeedMoneyProperty; }
		}

		/// <summary>
		/// The inverse of CanAfford when there is a price; false when there is none.
		/// </summary>
		public bool NeedMoney
		{
			get { return NeedMoneyProperty.GetValue(); }
			set { NeedMoneyProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateCanPurchaseProperty = new Property<bool>();

		public Property<bool> CanPurchaseProperty
		{
			get { return _privateCanPurchaseProperty; }
		}

		/// <summary>
		/// Also false while rewards from a purchase are waiting, so no second purchase starts
		/// before they are revealed.
		/// </summary>
		public bool CanPurchase
		{
			get { return CanPurchaseProperty.GetValue(); }
			set { CanPurchaseProperty.SetValue(value); }
		}

		/// <summary>
		/// True when some entries of the pack are used up.
		/// </summary>
		private readonly Property<bool> _privateCanResetProperty = new Property<bool>();

		public Property<bool> CanResetProperty
		{
			get { return _privateCanResetProperty; }
		}

		public bool CanReset
		{
			get { return CanResetProperty.GetValue(); }
			set { CanResetProperty.SetValue(value); }
		}

		/// <summary>
		/// True while bought rewards wait behind the locked box.
		/// </summary>
		private readonly Property<bool> _privateLockedProperty = new Property<bool>();

		public Property<bool> LockedProperty
		{
			get { return _privateLockedProperty; }
		}

		/// <summary>
		/// Set when rewards are pending and no spin is running.
		/// </summary>
		public bool Locked
		{
			get { return LockedProperty.GetValue(); }
			set { LockedProperty.SetValue(value); }
		}

		/// <summary>
		/// True while the box is being held open.
		/// </summary>
		private readonly Property<bool> _privateUnlockingProperty = new Property<bool>();

		public Property<bool> UnlockingProperty
		{
			get { return _privateUnlockingProperty; }
		}

		/// <summary>
		/// Cleared on release, when the box opens, and on every view update.
		/// </summary>
		public bool Unlocking
		{
			get { return UnlockingProperty.GetValue(); }
			set { UnlockingProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateSpinningProperty = new Property<bool>();

		public Property<bool> SpinningProperty
		{
			get { return _privateSpinningProperty; }
		}

		/// <summary>
		/// Cleared once the highlight has landed on every won entry, before the rewards are shown.
		/// </summary>
		public bool Spinning
		{
			get { return SpinningProperty.GetValue(); }
			set { SpinningProperty.SetValue(value); }
		}

		public readonly VariableContext<ProductContext> ProductEzVariableContext =
			new VariableContext<ProductContext>(null);

		/// <summary>
		/// A new ProductContext on every view update.
		/// </summary>
		public ProductContext Product
		{
			get { return ProductEzVariableContext.Value; }
			set { ProductEzVariableContext.Value = value; }
		}

		/// <summary>
		/// The pack's entries; its Prefab is the box.
		/// </summary>
		public readonly VariableContext<PackContext> PackEzVariableContext =
			new VariableContext<PackContext>(null);

		/// <summary>
		/// The model keeps one PackContext while the entry count is unchanged, so bound entries
		/// keep their identity across updates.
		/// </summary>
		public PackContext Pack
		{
			get { return PackEzVariableContext.Value; }
			set { PackEzVariableContext.Value = value; }
		}

		/// <summary>
		/// The price with the chosen spins.
		/// </summary>
		public readonly VariableContext<PriceContext> PriceEzVariableContext =
			new VariableContext<PriceContext>(null);

		/// <summary>
		/// When the spins are in another currency this is the product's own price, without the
		/// spins.
		/// </summary>
		public PriceContext Price
		{
			get { return PriceEzVariableContext.Value; }
			set { PriceEzVariableContext.Value = value; }
		}

		/// <summary>
		/// The price of one extra spin, or null.
		/// </summary>
		public readonly VariableContext<PriceContext> SpinPriceEzVariableContext =
			new VariableContext<PriceContext>(null);

		public PriceContext SpinPrice
		{
			get { return SpinPriceEzVariableContext.Value; }
			set { SpinPriceEzVariableContext.Value = value; }
		}

		public void Info()
		{
			Model.Info();
		}

		public void Purchase()
		{
			Model.Purchase();
		}

		public void Reset()
		{
			Model.Reset();
		}

		/// <summary>
		/// Bound to the press; StopUnlock to the release, which lets the lock turn back.
		/// </summary>
		public void StartUnlock()
		{
			Model.StartUnlock();
		}

		public void StopUnlock()
		{
			Model.StopUnlock();
		}

		public void AddSpin()
		{
			Model.AddSpin();
		}

		public void RemoveSpin()
		{
			Model.RemoveSpin();
		}

		/// <summary>
		/// Has effect only while a spin runs; the remaining steps and pauses are skipped.
		/// </summary>
		public void SkipSpin()
		{
			Model.SkipSpin();
		}

		/// <summary>
		/// Ignored while busy, spinning or holding unrevealed rewards.
		/// </summary>
		public void Back()
		{
			Model.Back();
		}
	}
}
