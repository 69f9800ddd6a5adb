/*
 * Bindable state for the product shop dialog, read by the bound view: visibility, the revealed
 * product list, blank placeholder cells, the selected product, the active category name and index,
 * busy and blocked flags, and the player's key and currency balances. Button handlers forward
 * straight to the ProductDialogModel given to the constructor, which holds all the logic and
 * writes these values back. Each value pairs a private Property, Collection or VariableContext
 * with a plain accessor, so bindings and code read and write the same store.
 */
using EZData;

namespace UI
{
    public class ProductDialogContext : Context
    {
        /// <summary>
        /// Every button handler forwards to this model without a check, so it must be set before
        /// any of them run.
        /// </summary>
        public ProductDialogContext(ProductDialogModel model)
        {
            Model = model;
        }

        private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

        public Property<bool> VisibleProperty
        {
            get { return _privateVisibleProperty; }
        }

        /// <summary>
        /// Backs ProductDialogModel.Visible, so showing or hiding the dialog goes through this
        /// flag.
        /// </summary>
        public bool Visible
        {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }

        /// <summary>
        /// Filled one item at a time by the model's reveal coroutine, so its count keeps growing
        /// for a while after each filter change.
        /// </summary>
        private readonly Collection<ProductContext> _privateProducts = new Collection<ProductContext>(false);

        public Collection<ProductContext> Products
        {
            get { return _privateProducts; }
        }

        /// <summary>
        /// Blank cells drawn behind the products; the model sizes this list to whole rows of three,
        /// with at least three rows.
        /// </summary>
        private readonly Collection<ProductPlaceholder> _privatePlaceholders = new Collection<ProductPlaceholder>(false);

        public Collection<ProductPlaceholder> Placeholders
        {
            get { return _privatePlaceholders; }
        }

        public readonly VariableContext<ProductContext> ProductEzVariableContext = new VariableContext<ProductContext>(null);

        /// <summary>
        /// Keeps its last value when the selection is cleared, so HasSelected is the flag that
        /// tells whether it applies.
        /// </summary>
        public ProductContext Product
        {
            get { return ProductEzVariableContext.Value; }
            set { ProductEzVariableContext.Value = value; }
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

        private readonly Property<string> _privateTypeFilterNameProperty = new Property<string>();

        public Property<string> TypeFilterNameProperty
        {
            get { return _privateTypeFilterNameProperty; }
        }

        /// <summary>
        /// Localized name of the active category filter, written together with TypeIndex.
        /// </summary>
        public string TypeFilterName
        {
            get { return TypeFilterNameProperty.GetValue(); }
            set { TypeFilterNameProperty.SetValue(value); }
        }

        private readonly Property<int> _privateTypeIndexProperty = new Property<int>();

        public Property<int> TypeIndexProperty
        {
            get { return _privateTypeIndexProperty; }
        }

        /// <summary>
        /// Index of the active category: 0 gacha, 1 currency, 2 items, 3 packages, matching the
        /// model's tab checks.
        /// </summary>
        public int TypeIndex
        {
            get { return TypeIndexProperty.GetValue(); }
            set { TypeIndexProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateBusyProperty = new Property<bool>();

        public Property<bool> BusyProperty
        {
            get { return _privateBusyProperty; }
        }

        /// <summary>
        /// Busy and Blocked are set and cleared together by the model while a purchase request is
        /// in flight.
        /// </summary>
        public bool Busy
        {
            get { return BusyProperty.GetValue(); }
            set { BusyProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateQuantitiesVisibleProperty = new Property<bool>();

        public Property<bool> QuantitiesVisibleProperty
        {
            get { return _privateQuantitiesVisibleProperty; }
        }

        /// <summary>
        /// True only in the gacha and items tabs, the two tabs where the model shows the quantity
        /// widgets.
        /// </summary>
        public bool QuantitiesVisible
        {
            get { return QuantitiesVisibleProperty.GetValue(); }
            set { QuantitiesVisibleProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateBlockedProperty = new Property<bool>();

        public Property<bool> BlockedProperty
        {
            get { return _privateBlockedProperty; }
        }

        public bool Blocked
        {
            get { return BlockedProperty.GetValue(); }
            set { BlockedProperty.SetValue(value); }
        }

        public readonly VariableContext<ItemModelQuantityContext> CommonKeysEzVariableContext = new VariableContext<ItemModelQuantityContext>(null);

        /// <summary>
        /// Rebuilt on each player update from key model ids read from content constants, so it is
        /// replaced rather than changed in place.
        /// </summary>
        public ItemModelQuantityContext CommonKeys
        {
            get { return CommonKeysEzVariableContext.Value; }
            set { CommonKeysEzVariableContext.Value = value; }
        }

        public readonly VariableContext<ItemModelQuantityContext> StandardKeysEzVariableContext = new VariableContext<ItemModelQuantityContext>(null);

        public ItemModelQuantityContext StandardKeys
        {
            get { return StandardKeysEzVariableContext.Value; }
            set { StandardKeysEzVariableContext.Value = value; }
        }

        public readonly VariableContext<ItemModelQuantityContext> BestKeysEzVariableContext = new VariableContext<ItemModelQuantityContext>(null);

        public ItemModelQuantityContext BestKeys
        {
            get { return BestKeysEzVariableContext.Value; }
            set { BestKeysEzVariableContext.Value = value; }
        }

        public readonly VariableContext<CurrencyAmountContext> SocialCurrencyEzVariableContext = new VariableContext<CurrencyAmountContext>(null);

        public CurrencyAmountContext SocialCurrency
        {
            get { return SocialCurrencyEzVariableContext.Value; }
            set { SocialCurrencyEzVariableContext.Value = value; }
        }

        public readonly VariableContext<CurrencyAmountContext> ArenaCurrencyEzVariableContext = new VariableContext<CurrencyAmountContext>(null);

        public CurrencyAmountContext ArenaCurrency
        {
            get { return ArenaCurrencyEzVariableContext.Value; }
            set { ArenaCurrencyEzVariableContext.Value = value; }
        }

        public ProductDialogModel Model { get; private set; }

        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        public void Back()
        {
            Model.Back();
        }

        /// <summary>
        /// Moves to the next category and wraps from packages back to gacha, without scrolling to
        /// the top.
        /// </summary>
        public void CycleTypeFilter()
        {
            Model.CycleTypeFilter();
        }

        public void SelectGachaProducts()
        {
            Model.SelectGachaProducts();
        }

        public void SelectCurrencyProducts()
        {
            Model.SelectCurrencyProducts();
        }

        public void SelectItemProducts()
        {
            Model.SelectItemProducts();
        }

        public void SelectPackageProducts()
        {
            Model.SelectPackageProducts();
        }
    }

}
