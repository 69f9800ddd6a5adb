/*
 * Turns a price, or a plain currency amount, into bindable UI values: a numeric cost, display
 * text, a sprite name, a colour, an icon and one flag per price kind and per currency. Each
 * constructor hands its argument to SetPrice or SetCurrencyAmount, which write every value through
 * its Property so bound views update. IAP prices read the store bundle table from LCDManager by
 * SKU. KEY prices start an asset load that fills Icon later, once the load completes.
 */
namespace UI
{
    using EZData;
    using Foundation;
    using LCD.Bank;
    using Proto;
    using Service;
    using UnityEngine;
    using Color = UnityEngine.Color;

    public class PriceContext : Context
    {
        /// <summary>
        /// Only SetPrice writes this, so it stays unset for a context built from a CurrencyAmount.
        /// </summary>
        public Price Price { get; private set; }
        /// <summary>
        /// Each value is kept as a private Property, exposed as that Property for binding, and
        /// wrapped by a plain get/set property that reads and writes through it.
        /// </summary>
        private Property<double> _privateCostProperty = new Property<double>();
        public Property<double> CostProperty => _privateCostProperty;
        /// <summary>
        /// Numeric amount, while Value holds the text shown to the player; for IAP prices both come
        /// from the bundle's price and displayPrice.
        /// </summary>
        public double Cost { get => CostProperty.GetValue(); set => CostProperty.SetValue(value); }
        private Property<string> _privateValueProperty = new Property<string>();
        public Property<string> ValueProperty => _privateValueProperty;
        public string Value { get => ValueProperty.GetValue(); set => ValueProperty.SetValue(value); }
        private Property<bool> _privateIsIapProperty = new Property<bool>();
        public Property<bool> IsIapProperty => _privateIsIapProperty;
        public bool IsIap { get => IsIapProperty.GetValue(); set => IsIapProperty.SetValue(value); }
        private Property<bool> _privateIsKeyProperty = new Property<bool>();
        public Property<bool> IsKeyProperty => _privateIsKeyProperty;
        public bool IsKey { get => IsKeyProperty.GetValue(); set => IsKeyProperty.SetValue(value); }
        private Property<bool> _privateIsCurrencyProperty = new Property<bool>();
        public Property<bool> IsCurrencyProperty => _privateIsCurrencyProperty;
        public bool IsCurrency { get => IsCurrencyProperty.GetValue(); set => IsCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsSoftCurrencyProperty = new Property<bool>();
        public Property<bool> IsSoftCurrencyProperty => _privateIsSoftCurrencyProperty;
        public bool IsSoftCurrency { get => IsSoftCurrencyProperty.GetValue(); set => IsSoftCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsHardCurrencyProperty = new Property<bool>();
        public Property<bool> IsHardCurrencyProperty => _privateIsHardCurrencyProperty;
        public bool IsHardCurrency { get => IsHardCurrencyProperty.GetValue(); set => IsHardCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsEnergyCurrencyProperty = new Property<bool>();
        public Property<bool> IsEnergyCurrencyProperty => _privateIsEnergyCurrencyProperty;
        public bool IsEnergyCurrency { get => IsEnergyCurrencyProperty.GetValue(); set => IsEnergyCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsArenaEnergyCurrencyProperty = new Property<bool>();
        public Property<bool> IsArenaEnergyCurrencyProperty => _privateIsArenaEnergyCurrencyProperty;
        public bool IsArenaEnergyCurrency { get => IsArenaEnergyCurrencyProperty.GetValue(); set => IsArenaEnergyCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsArenaCoinCurrencyProperty = new Property<bool>();
        public Property<bool> IsArenaCoinCurrencyProperty => _privateIsArenaCoinCurrencyProperty;
        public bool IsArenaCoinCurrency { get => IsArenaCoinCurrencyProperty.GetValue(); set => IsArenaCoinCurrencyProperty.SetValue(value); }
        private Property<bool> _privateIsSocialCurrencyProperty = new Property<bool>();
        public Property<bool> IsSocialCurrencyProperty => _privateIsSocialCurrencyProperty;
        public bool IsSocialCurrency { get => IsSocialCurrencyProperty.GetValue(); set => IsSocialCurrencyProperty.SetValue(value); }
        /// <summary>
        /// Filled only for KEY prices, by LoadKey once the item icon asset has loaded;
        /// SetCurrencyAmount sets it to null.
        /// </summary>
        private Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
        public Property<Texture2D> IconProperty => _privateIconProperty;
        public Texture2D Icon { get => IconProperty.GetValue(); set => IconProperty.SetValue(value); }
        private Property<Color> _privateCurrencyColorProperty = new Property<Color>();
        public Property<Color> CurrencyColorProperty => _privateCurrencyColorProperty;
        /// <summary>
        /// Bound through CurrencyColorProperty; white unless the price is in a currency.
        /// </summary>
        public Color Color { get => CurrencyColorProperty.GetValue(); set => CurrencyColorProperty.SetValue(value); }
        private Property<string> _privateCurrencySpriteProperty = new Property<string>();
        public Property<string> CurrencySpriteProperty => _privateCurrencySpriteProperty;
        public string CurrencySprite { get => CurrencySpriteProperty.GetValue(); set => CurrencySpriteProperty.SetValue(value); }

        /// <summary>
        /// Both constructors run the matching setter straight away, so a new context already
        /// reflects its input; a null amount leaves every value at its default.
        /// </summary>
        public PriceContext(Price price) { SetPrice(price); }
        public PriceContext(CurrencyAmount amount) { SetCurrencyAmount(amount); }

        /// <summary>
        /// Fills Cost, Value and CurrencySprite per price type, then derives the flags and colour
        /// for every type. Example: a CURRENCY price of 250 HARD gives Cost 250, Value "250",
        /// IsCurrency and IsHardCurrency true, the other flags false, and the HARD colour. KEY
        /// prices set no Cost or Value here.
        /// </summary>
        public void SetPrice(Price price)
        {
            Price = price;
            switch(price.type)
            {
                case Price.Type.CURRENCY:
                    Cost         = price.currency.value;
                    Value        = price.currency.value.ToString();
                    CurrencySprite = Sprites.GetCurrencySprite(price.currency.currency);
                    break;
                case Price.Type.IAP:
                    // With no bundle table, or no entry for the SKU, Cost and Value keep whatever
                    // they held before.
                    if (LCDManager.Instance.Bundles == null || !LCDManager.Instance.Bundles.ContainsKey(price.sku))
                        break;
                    VCBundle bundle = LCDManager.Instance.Bundles[price.sku];
                    Cost            = bundle.price;
                    Value           = bundle.displayPrice;
                    break;
            }
            // The currency flags test IsCurrency first, and && stops there, so price.currency is
            // only read for CURRENCY prices; the colour line below does the same with its ternary.
            IsIap            = price.type == Price.Type.IAP;
            IsKey            = price.type == Price.Type.KEY;
            IsCurrency       = price.type == Price.Type.CURRENCY;
            IsSoftCurrency   = IsCurrency && price.currency.currency == Currency.SOFT;
            IsHardCurrency   = IsCurrency && price.currency.currency == Currency.HARD;
            IsEnergyCurrency = IsCurrency && price.currency.currency == Currency.ENERGY;
            IsArenaEnergyCurrency   = IsCurrency && price.currency.currency == Currency.ARENA_ENERGY;
            IsArenaCoinCurrency     = IsCurrency && price.currency.currency == Currency.ARENA_COIN;
            IsSocialCurrency = IsCurrency && price.currency.currency == Currency.SOCIAL;
            Color = IsCurrency ? Colors.GetCurrencyColor(price.currency.currency) : Color.white;

            // LoadIAP reads the same bundle entry as the IAP case above, so when the entry exists
            // Value ends as that bundle's displayPrice.
            if(price.type == Price.Type.IAP)
                LoadIAP(price.sku);
            if(price.type == Price.Type.KEY)
                LoadKey(price.keyItemModelId);
        }

        /// <summary>
        /// Shows a bare amount as a currency price. IsCurrency is set and the currency flags come
        /// from amount.currency alone; IsIap, IsKey and Price are not touched.
        /// </summary>
        public void SetCurrencyAmount(CurrencyAmount amount)
        {
            if (amount == null)
                return;

            IsCurrency = true;

            Cost         = amount.value;
            Value        = amount.value.ToString();
            CurrencySprite = Sprites.GetCurrencySprite(amount.currency);
            IsSoftCurrency = amount.currency == Currency.SOFT;
            IsHardCurrency = amount.currency == Currency.HARD;
            IsEnergyCurrency = amount.currency == Currency.ENERGY;
            IsArenaEnergyCurrency =   amount.currency == Currency.ARENA_ENERGY;
            IsArenaCoinCurrency =   amount.currency == Currency.ARENA_COIN;
            IsSocialCurrency = amount.currency == Currency.SOCIAL;
            Color = Colors.GetCurrencyColor(amount.currency);
            Icon  = null;
        }

        /// <summary>
        /// Replaces Value with the store display text for the SKU, and returns without change when
        /// the bundle table is missing or lacks the SKU.
        /// </summary>
        private void LoadIAP(string sku)
        {
            if (LCDManager.Instance.Bundles == null || !LCDManager.Instance.Bundles.ContainsKey(sku))
                return;

            VCBundle bundle = LCDManager.Instance.Bundles[sku];
            Value           = bundle.displayPrice;
        }

        /// <summary>
        /// Looks up the key's item model by id in the loaded content and loads its icon asset as an
        /// ItemIcon. Icon is set in the continuation, so it keeps its old value until the load
        /// finishes, and it stays unchanged when the result is null.
        /// </summary>
        private void LoadKey(int modelId)
        {
            global::Service.Content content = ContentManager.Instance.Content;
            Proto.ItemModel itemModel = content.ItemModels[modelId];
            Assets.AssetManager.LoadIdAs<ItemIcon>(itemModel.iconAssetId).ContinueWith((Task<ItemIcon> t) =>
            {
                if (t.Result != null)
                {
                    Icon = t.Result.Icon;
                }
            });
        }
    }
}
