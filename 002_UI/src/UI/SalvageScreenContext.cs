using EZData;

namespace UI
{
	/// <summary>
	/// Bindable state for the salvage screen. Each value is an EZData Property, variable context or
	/// collection that the view binds to.
	/// </summary>
	public class SalvageScreenContext : UIRootContext
	{
		public ISalvageScreenModel Model;

		public SalvageScreenContext(ISalvageScreenModel model)
		{
			this.Model = model;
		}

		/// <summary>
		/// Mirrors the model's busy flag so the view can disable its controls.
		/// </summary>
		private readonly Property<bool> _privateBusyProperty = new Property<bool>();

		public Property<bool> BusyProperty
		{
			get { return _privateBusyProperty; }
		}

		public bool Busy
		{
			get { return BusyProperty.GetValue(); }
			set { BusyProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateHasSelectedProperty = new Property<bool>();

		public Property<bool> HasSelectedProperty
		{
			get { return _privateHasSelectedProperty; }
		}

		public bool HasSelected
		{
			get { return HasSelectedProperty.GetValue(); }
			set { HasSelectedProperty.SetValue(value); }
		}

		/// <summary>
		/// How many items are chosen.
		/// </summary>
		private readonly Property<int> _privateCountProperty = new Property<int>();

		public Property<int> CountProperty
		{
			get { return _privateCountProperty; }
		}

		public int Count
		{
			get { return CountProperty.GetValue(); }
			set { CountProperty.SetValue(value); }
		}

		/// <summary>
		/// Set once the server has priced the chosen items.
		/// </summary>
		private readonly Property<bool> _privateHasCostProperty = new Property<bool>();

		public Property<bool> HasCostProperty
		{
			get { return _privateHasCostProperty; }
		}

		public bool HasCost
		{
			get { return HasCostProperty.GetValue(); }
			set { HasCostProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateNeedMoneyProperty = new Property<bool>();

		public Property<bool> NeedMoneyProperty
		{
			get { return _privateNeedMoneyProperty; }
		}

		public bool NeedMoney
		{
			get { return NeedMoneyProperty.GetValue(); }
			set { NeedMoneyProperty.SetValue(value); }
		}

		/// <summary>
		/// True when items are chosen, priced and affordable.
		/// </summary>
		private readonly Property<bool> _privateCanSalvageProperty = new Property<bool>();

		public Property<bool> CanSalvageProperty
		{
			get { return _privateCanSalvageProperty; }
		}

		public bool CanSalvage
		{
			get { return CanSalvageProperty.GetValue(); }
			set { CanSalvageProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateSalvagingProperty = new Property<bool>();

		public Property<bool> SalvagingProperty
		{
			get { return _privateSalvagingProperty; }
		}

		public bool Salvaging
		{
			get { return SalvagingProperty.GetValue(); }
			set { SalvagingProperty.SetValue(value); }
		}

		/// <summary>
		/// True while the substances of the last salvage are shown.
		/// </summary>
		private readonly Property<bool> _privateHasResultProperty = new Property<bool>();

		public Property<bool> HasResultProperty
		{
			get { return _privateHasResultProperty; }
		}

		public bool HasResult
		{
			get { return HasResultProperty.GetValue(); }
			set { HasResultProperty.SetValue(value); }
		}

		/// <summary>
		/// The chosen items; Item is the last of them, or null.
		/// </summary>
		private readonly Collection<ItemContext> _privateItems = new Collection<ItemContext>();

		public Collection<ItemContext> Items
		{
			get { return _privateItems; }
		}

		public readonly VariableContext<ItemContext> ItemEzVariableContext =
			new VariableContext<ItemContext>(null);

		public ItemContext Item
		{
			get { return ItemEzVariableContext.Value; }
			set { ItemEzVariableContext.Value = value; }
		}

		/// <summary>
		/// Null until the server has priced the chosen items.
		/// </summary>
		public readonly VariableContext<PriceContext> PriceEzVariableContext =
			new VariableContext<PriceContext>(null);

		public PriceContext Price
		{
			get { return PriceEzVariableContext.Value; }
			set { PriceEzVariableContext.Value = value; }
		}

		/// <summary>
		/// What the last salvage gave.
		/// </summary>
		private readonly Collection<ItemModelQuantityContext> _privateSubstances = new Collection<ItemModelQuantityContext>();

		public Collection<ItemModelQuantityContext> Substances
		{
			get { return _privateSubstances; }
		}

		/// <summary>
		/// These methods forward view events to the model, which ignores them while busy.
		/// </summary>
		public void SelectItem()
		{
			Model.SelectItem();
		}

		/// <summary>
		/// Checks CanSalvage here. The model still checks the cost before it starts.
		/// </summary>
		public void Salvage()
		{
			if (CanSalvage)
				Model.Salvage();
		}

		public void Reset()
		{
			Model.Reset();
		}

		public void SelectUpgrade()
		{
			Model.SelectUpgrade();
		}

		public void Back()
		{
			Model.Back();
		}

		/// <summary>
		/// Press and release add and remove the model's swipe listener.
		/// </summary>
		public void Pressed()
		{
			Model.Pressed();
		}

		public void Released()
		{
			Model.Released();
		}

		public void GetMoreMoney()
		{
			Model.GetMoreMoney();
		}
	}
}
