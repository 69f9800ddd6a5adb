/*
 * Presents one player store product as bindable UI state: name, description, price, frame colour,
 * pack, currency amounts, bonus and discount text, expiry, stock and availability. The constructor
 * runs SetProduct once, which builds child contexts (a PriceContext, a PackContext and
 * CurrencyAmountContexts), starts the icon and sticker asset loads, and then runs the update
 * steps. Later calls to UpdateProduct, UpdatePrice and UpdateTimes refresh only the text, price,
 * time and stock values, using the local player's data and server time. View and Purchase mark the
 * product seen with PlayerManager before raising the Viewed or Purchased event.
 */
namespace UI
{
    using EZData;
    using Foundation;
    using Proto;
    using Service;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets;
    using UnityEngine;
    using Player = Service.Player;
    using PlayerProduct = Service.PlayerProduct;
    using Color = UnityEngine.Color;

    public class ProductContext : Context
    {
        /// <summary>
        /// Signature of the Viewed and Purchased events; handlers receive the PlayerProduct
        /// currently shown.
        /// </summary>
        public delegate void ProductEvent(PlayerProduct product);

        public ProductEvent Viewed;
        public ProductEvent Purchased;

        /// <summary>
        /// Set by SetProduct and replaced by UpdateProduct; most update methods read it without a
        /// null check.
        /// </summary>
        private Property<PlayerProduct> _privateProductProperty = new Property<PlayerProduct>();
        public Property<PlayerProduct> ProductProperty => _privateProductProperty;
        public PlayerProduct Product { get => ProductProperty.GetValue(); set => ProductProperty.SetValue(value); }
        private Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty => _privateNameProperty;
        public string Name { get => NameProperty.GetValue(); set => NameProperty.SetValue(value); }
        private Property<string> _privateDescriptionProperty = new Property<string>();
        public Property<string> DescriptionProperty => _privateDescriptionProperty;
        public string Description { get => DescriptionProperty.GetValue(); set => DescriptionProperty.SetValue(value); }
        /// <summary>
        /// Null when the product has no prices, which is why UpdatePrice checks it first.
        /// </summary>
        private Property<PriceContext> _privatePriceProperty = new Property<PriceContext>();
        public Property<PriceContext> PriceProperty => _privatePriceProperty;
        public PriceContext Price { get => PriceProperty.GetValue(); set => PriceProperty.SetValue(value); }
        /// <summary>
        /// Filled when the product's asset load completes; stays null when AssetId is 0 or the load
        /// returns null.
        /// </summary>
        private Property<GameObject> _privateIconProperty = new Property<GameObject>();
        public Property<GameObject> IconProperty => _privateIconProperty;
        public GameObject Icon { get => IconProperty.GetValue(); set => IconProperty.SetValue(value); }
        private Property<bool> _privateIsGachaProperty = new Property<bool>();
        public Property<bool> IsGachaProperty => _privateIsGachaProperty;
        public bool IsGacha { get => IsGachaProperty.GetValue(); set => IsGachaProperty.SetValue(value); }
        private Property<bool> _privateIsPackageProperty = new Property<bool>();
        public Property<bool> IsPackageProperty => _privateIsPackageProperty;
        public bool IsPackage { get => IsPackageProperty.GetValue(); set => IsPackageProperty.SetValue(value); }
        private Property<GameObject> _privateStickerProperty = new Property<GameObject>();
        public Property<GameObject> StickerProperty => _privateStickerProperty;
        public GameObject Sticker { get => StickerProperty.GetValue(); set => StickerProperty.SetValue(value); }
        /// <summary>
        /// Starts true, but the constructor's SetProduct call sets it to false.
        /// </summary>
        private Property<bool> _privateSelectedProperty = new Property<bool>(true);
        public Property<bool> SelectedProperty => _privateSelectedProperty;
        public bool Selected { get => SelectedProperty.GetValue(); set => SelectedProperty.SetValue(value); }
        /// <summary>
        /// Holds a PackContext only when the product had a pack at construction; UpdateProduct and
        /// UpdateTimes skip pack work while it is null.
        /// </summary>
        public readonly VariableContext<PackContext> PackEzVariableContext = new VariableContext<PackContext>(null);
        public PackContext Pack { get => PackEzVariableContext.Value; set => PackEzVariableContext.Value = value; }
        private Property<bool> _privateHasCurrencyProperty = new Property<bool>();
        public Property<bool> HasCurrencyProperty => _privateHasCurrencyProperty;
        public bool HasCurrency { get => HasCurrencyProperty.GetValue(); set => HasCurrencyProperty.SetValue(value); }
        private Property<CurrencyAmountContext> _privateCurrencyProperty = new Property<CurrencyAmountContext>();
        public Property<CurrencyAmountContext> CurrencyProperty => _privateCurrencyProperty;
        public CurrencyAmountContext Currency { get => CurrencyProperty.GetValue(); set => CurrencyProperty.SetValue(value); }
        /// <summary>
        /// Built only when the product has a WasCurrency amount, and otherwise stays null.
        /// </summary>
        private Property<CurrencyAmountContext> _privateWasCurrencyProperty = new Property<CurrencyAmountContext>();
        public Property<CurrencyAmountContext> WasCurrencyProperty => _privateWasCurrencyProperty;
        public CurrencyAmountContext WasCurrency { get => WasCurrencyProperty.GetValue(); set => WasCurrencyProperty.SetValue(value); }
        private Property<CurrencyAmountContext> _privateBonusCurrencyProperty = new Property<CurrencyAmountContext>();
        public Property<CurrencyAmountContext> BonusCurrencyProperty => _privateBonusCurrencyProperty;
        public CurrencyAmountContext BonusCurrency { get => BonusCurrencyProperty.GetValue(); set => BonusCurrencyProperty.SetValue(value); }
        private Property<bool> _privateHasBonusProperty = new Property<bool>();
        public Property<bool> HasBonusProperty => _privateHasBonusProperty;
        public bool HasBonus { get => HasBonusProperty.GetValue(); set => HasBonusProperty.SetValue(value); }
        private Property<string> _privateBonusProperty = new Property<string>();
        public Property<string> BonusProperty => _privateBonusProperty;
        public string Bonus { get => BonusProperty.GetValue(); set => BonusProperty.SetValue(value); }
        private Property<bool> _privateHasDiscountProperty = new Property<bool>();
        public Property<bool> HasDiscountProperty => _privateHasDiscountProperty;
        public bool HasDiscount { get => HasDiscountProperty.GetValue(); set => HasDiscountProperty.SetValue(value); }
        private Property<string> _privateDiscountProperty = new Property<string>();
        public Property<string> DiscountProperty => _privateDiscountProperty;
        public string Discount { get => DiscountProperty.GetValue(); set => DiscountProperty.SetValue(value); }
        private Property<Color> _privateFrameColorProperty = new Property<Color>(Color.white);
        public Property<Color> FrameColorProperty => _privateFrameColorProperty;
        public Color FrameColor { get => FrameColorProperty.GetValue(); set => FrameColorProperty.SetValue(value); }
        private Property<bool> _privateAvailableProperty = new Property<bool>();
        public Property<bool> AvailableProperty => _privateAvailableProperty;
        public bool Available { get => AvailableProperty.GetValue(); set => AvailableProperty.SetValue(value); }
        private Property<bool> _privateExpiresProperty = new Property<bool>();
        public Property<bool> ExpiresProperty => _privateExpiresProperty;
        public bool Expires { get => ExpiresProperty.GetValue(); set => ExpiresProperty.SetValue(value); }
        private Property<bool> _privateExpiredProperty = new Property<bool>();
        public Property<bool> ExpiredProperty => _privateExpiredProperty;
        public bool Expired { get => ExpiredProperty.GetValue(); set => ExpiredProperty.SetValue(value); }
        /// <summary>
        /// Remaining-time text, taken from the product's end time, or from the pack when the
        /// product has no end time of its own.
        /// </summary>
        private Property<string> _privateExpiryProperty = new Property<string>();
        public Property<string> ExpiryProperty => _privateExpiryProperty;
        public string Expiry { get => ExpiryProperty.GetValue(); set => ExpiryProperty.SetValue(value); }
        private Property<bool> _privateIsUnseenProperty = new Property<bool>();
        public Property<bool> IsUnseenProperty => _privateIsUnseenProperty;
        public bool IsUnseen { get => IsUnseenProperty.GetValue(); set => IsUnseenProperty.SetValue(value); }
        /// <summary>
        /// Formed as "Product" plus the id, so product 42 gives "Product42".
        /// </summary>
        private Property<string> _privateUITargetNameProperty = new Property<string>();
        public Property<string> UITargetNameProperty => _privateUITargetNameProperty;
        public string UITargetName { get => UITargetNameProperty.GetValue(); set => UITargetNameProperty.SetValue(value); }
        private Property<bool> _privateHasStockLimitProperty = new Property<bool>();
        public Property<bool> HasStockLimitProperty => _privateHasStockLimitProperty;
        public bool HasStockLimit { get => HasStockLimitProperty.GetValue(); set => HasStockLimitProperty.SetValue(value); }
        private Property<bool> _privateSoldOutProperty = new Property<bool>();
        public Property<bool> SoldOutProperty => _privateSoldOutProperty;
        public bool SoldOut { get => SoldOutProperty.GetValue(); set => SoldOutProperty.SetValue(value); }
        /// <summary>
        /// Localized stock text, chosen and formatted by UpdateStockLimit.
        /// </summary>
        private Property<string> _privateStockLimitPromptProperty = new Property<string>();
        public Property<string> StockLimitPromptProperty => _privateStockLimitPromptProperty;
        public string StockLimitPrompt { get => StockLimitPromptProperty.GetValue(); set => StockLimitPromptProperty.SetValue(value); }
        private Property<bool> _privateHasDisplayQuantityProperty = new Property<bool>();
        public Property<bool> HasDisplayQuantityProperty => _privateHasDisplayQuantityProperty;
        public bool HasDisplayQuantity { get => HasDisplayQuantityProperty.GetValue(); set => HasDisplayQuantityProperty.SetValue(value); }
        private Property<string> _privateDisplayQuantityProperty = new Property<string>();
        public Property<string> DisplayQuantityProperty => _privateDisplayQuantityProperty;
        public string DisplayQuantity { get => DisplayQuantityProperty.GetValue(); set => DisplayQuantityProperty.SetValue(value); }
        /// <summary>
        /// Guaranteed currency amounts shown for package products; only UpdatePackage fills it.
        /// </summary>
        private readonly Collection<CurrencyAmountContext> _privateCurrencies = new Collection<CurrencyAmountContext>(false);
        public Collection<CurrencyAmountContext> Currencies => _privateCurrencies;

        public ProductContext(PlayerProduct product) { SetProduct(product); }

        /// <summary>
        /// Re-reads the product with the same id from the local player's ProductsById and applies
        /// it. Nothing changes when no product is set or the id is no longer there.
        /// </summary>
        public void UpdateProduct()
        {
            if (Product == null)
                return;

            int id = Product.Id;
            Player player = PlayerManager.Instance.LocalPlayer;
            if (player.ProductsById.ContainsKey(id))
            {
                PlayerProduct product = player.ProductsById[id];
                UpdateProduct(product);
            }
        }

        /// <summary>
        /// Refreshes the pack, texts, price, times, stock and availability from the given product.
        /// Values set only in SetProduct keep their earlier values: frame colour, currency
        /// contexts, icon, sticker, bonus, discount and package currencies.
        /// </summary>
        public void UpdateProduct(PlayerProduct product)
        {
            Product = product;
            if (Pack != null)
            {
                Pack.SetPack(product.Pack);
            }
            UpdateLocalizations();
            UpdatePrice();
            UpdateTimes();
            UpdateStockLimit();
            UpdateAvailability();
        }

        /// <summary>
        /// Points the existing PriceContext at the product's PreferredPrice; no PriceContext is
        /// created here.
        /// </summary>
        public void UpdatePrice()
        {
            if (Price != null && Product != null)
            {
                Price.SetPrice(Product.PreferredPrice);
            }
        }

        /// <summary>
        /// The pack's expiry is refreshed first because UpdateExpiry copies Pack.Expires and
        /// Pack.Expiry when the product has no end time of its own.
        /// </summary>
        public void UpdateTimes()
        {
            if (Pack != null)
            {
                Pack.UpdateExpiry();
            }
            UpdateExpiry();
            UpdateAvailability();
        }

        /// <summary>
        /// Seen runs before the event, so Viewed handlers run after the unseen state has been
        /// cleared; Purchase follows the same order.
        /// </summary>
        public void View()
        {
            Seen();
            if (Viewed != null)
            {
                Viewed(Product);
            }
        }

        public void Purchase()
        {
            Seen();
            if (Purchased != null)
            {
                Purchased(Product);
            }
        }

        /// <summary>
        /// Acts only when the local player lists the product as unseen. It collects the player's
        /// PRODUCT unseen entries whose targetId equals the id as text (id 42 matches "42") and
        /// hands them to PlayerManager.Seen. object.Equals makes a null targetId simply not match.
        /// </summary>
        public void Seen()
        {
            Player player = PlayerManager.Instance.LocalPlayer;
            if (!player.UnseenProductsById.ContainsKey(Product.Id))
                return;

            var targetId = Product.Id.ToString();
            var seen = player.Unseen.Where(u => u.type == PlayerUnseen.Type.PRODUCT).Where(u => object.Equals(u.targetId, targetId));
            PlayerManager.Instance.Seen(seen);
            IsUnseen = false;
        }

        /// <summary>
        /// Builds the full state once, ordering steps so each reads values already set: Pack is
        /// created before UpdateTimes reads it, and IsPackage is set before the UpdatePackage
        /// check.
        /// </summary>
        private void SetProduct(PlayerProduct product)
        {
            Product    = product;
            Selected   = false;
            IsGacha    = product.Category == Proto.Product.Category.GACHA;
            IsPackage  = product.Category == Proto.Product.Category.PACKAGE;
            var colorProto = product.Color;
            // A missing colour, or one whose channels sum to below float.Epsilon (such as 0,0,0),
            // falls back to white, while (0.2, 0, 0) is kept. The three-channel Color constructor
            // gives full alpha.
            if (colorProto == null || colorProto.r + colorProto.g + colorProto.b < float.Epsilon)
            {
                FrameColor = Color.white;
            }
            else
            {
                FrameColor = new Color(colorProto.r, colorProto.g, colorProto.b);
            }
            Price      = GetPrice(product);
            if (product.Pack != null)
                Pack = new PackContext(product.Pack);
            HasCurrency = product.HasCurrency;
            HasBonus    = product.HasBonusCurrency;
            if (product.Currency != null)
                Currency = new CurrencyAmountContext(product.Currency);
            if (product.WasCurrency != null)
                WasCurrency = new CurrencyAmountContext(product.WasCurrency);
            if (product.HasBonusCurrency)
            {
                // The localized format receives the bonus amount as {0}; the discount format below
                // receives product.Discount the same way.
                string format = Localization.Get("ProductBonusFormat");
                Bonus = string.Format(format, product.BonusCurrency.value);
            }
            HasDiscount = product.HasDiscount;
            if (product.HasDiscount)
            {
                string format = Localization.Get("ProductDiscountFormat");
                Discount = string.Format(format, product.Discount);
            }

            // HasDisplayQuantity decides whether DisplayQuantity is shown; the lookup below still
            // runs when the key is empty.
            HasDisplayQuantity = !string.IsNullOrEmpty(product.DisplayQuantity);
            DisplayQuantity = Localization.Get(product.DisplayQuantity);

            // An AssetId of 0 means there is no icon to load, and StickerAssetId below works the
            // same way.
            if (product.AssetId != 0)
            {
                AssetManager.LoadId(product.AssetId).ContinueWith(t =>
                {
                    if (t.Result != null)
                    {
                        Icon = t.Result;
                    }
                });
            }
            if (product.StickerAssetId != 0)
            {
                AssetManager.LoadId(product.StickerAssetId).ContinueWith(t =>
                {
                    if (t.Result != null)
                    {
                        Sticker = t.Result;
                    }
                });
            }
            if (IsPackage)
            {
                UpdatePackage();
            }

            UITargetName = "Product" + product.Id;

            UpdateLocalizations();
            UpdateTimes();
            UpdateUnseen();
            UpdateStockLimit();
            UpdateAvailability();
        }

        private void UpdateLocalizations()
        {
            Name        = Localization.Get(Product.Name);
            Description = Localization.Get(Product.Description);
        }

        /// <summary>
        /// Limited products report no expiry and return before Expired and Expiry are written.
        /// Otherwise, with an end time two hours after server time, Expired is false and Expiry
        /// shows two hours. Once server time reaches the end, Expired is true and the span is
        /// clamped to zero rather than going negative.
        /// </summary>
        private void UpdateExpiry()
        {
            // ignore persistent expiry if the product is limited
            if ( Product.IsLimited )
            {
                Expires = false;
                return;
            }

            Expires = Product.HasEndTime;
            if (!Expires && Pack != null)
            {
                Expires = Pack.Expires;
                Expiry  = Pack.Expiry;
            }
            else if(Expires)
            {
                DateTime end    = Product.EndTime;
                DateTime serverTime = UserManager.Instance.GetServerTime();
                Expired         = end <= serverTime;
                TimeSpan expiry = Expired ? TimeSpan.Zero : end - serverTime;
                Expiry          = Localize.TimeSpan(expiry);
            }
        }

        /// <summary>
        /// Uses server time from UserManager rather than the device clock, and leaves the
        /// availability rule to PlayerProduct.IsAvailableAt.
        /// </summary>
        private void UpdateAvailability()
        {
            DateTime serverTime = UserManager.Instance.GetServerTime();
            Available           = Product.IsAvailableAt(serverTime);
        }

        /// <summary>
        /// Logs a warning and returns null for a product with no prices; otherwise wraps
        /// PreferredPrice, which is read only once Prices has at least one entry.
        /// </summary>
        private static PriceContext GetPrice(PlayerProduct product)
        {
            if (product.Prices == null || product.Prices.Count == 0)
            {
                UnityEngine.Debug.LogWarning("No price specified for product: " + product);
                return null;
            }

            return new PriceContext(product.PreferredPrice);
        }

        /// <summary>
        /// True when the local player's unseen products include this id; afterwards only Seen sets
        /// it back to false.
        /// </summary>
        private void UpdateUnseen()
        {
            Player player = PlayerManager.Instance.LocalPlayer;
            IsUnseen = player.UnseenProductsById.ContainsKey(Product.Id);
        }

        /// <summary>
        /// Example with a limit of 10 and 3 left: 3 / 10 * 100 = 30, which is at or under the
        /// default threshold of 50, so the low-stock text is chosen unless the product is
        /// single-purchase or sold out. Text priority is single purchase, then sold out, then low
        /// stock, then the general format, and each format gets limit, available and purchased as
        /// {0}, {1} and {2}.
        /// </summary>
        private void UpdateStockLimit()
        {
            // tally up stock limit data

            HasStockLimit = Product.IsLimited;

            // if there is no limit, no need to lookup anything

            if (!HasStockLimit)
                return;

            // get the data

            int stockAvailable = Product.StockAvailable;
            int stockLimit = Product.StockLimit;
            int stockPurchased = Product.StockPurchased;

            double stockLowPercent = ContentManager.GetNumericConstant("StockLowPercent", 50.0); // 50% if not defined in the content
            // This is float division, so a limit of 0 gives infinity or NaN instead of an
            // exception, and neither compares as <= the threshold.
            float stockAvailablePercent = ((float)stockAvailable / (float)stockLimit) * 100f;

            bool showStockLow = stockAvailablePercent <= stockLowPercent;

            // Sold out needs both the product's stock-limit flag and no stock left; a count of 0
            // or below counts as none left.
            bool showStockSoldOut = Product.HasStockLimit && (stockAvailable <= 0);

            bool singlePurchase = Product.SinglePurchase;

            SoldOut = showStockSoldOut == true;

            // pick a text

            string textIndex = "ProductStockLimitFormat";

            if (singlePurchase)
                textIndex = "ProductStockOneTimeFormat";
            else if (showStockSoldOut)
                textIndex = "ProductStockSoldOutFormat";
            else if (showStockLow)
                textIndex = "ProductStockLowFormat";

            string format = Localization.Get(textIndex);
            StockLimitPrompt = string.Format(format, stockLimit, stockAvailable, stockPurchased);
        }

        /// <summary>
        /// Asks the product for its guaranteed amount in each currency and keeps the positive ones.
        /// It takes the first three in Enum.GetValues order, which sorts by underlying value, and
        /// only then sorts those three largest first. With four positive amounts, the one whose
        /// currency comes last in that order is left out even if it is the largest.
        /// </summary>
        private void UpdatePackage()
        {
            // Each value once: the enum's other spellings (Gold, Standard, ...) share their values.
            IEnumerable<Currency> currencies = Enum.GetValues(typeof(Currency)).Cast<Currency>().Distinct();
            var ccs = currencies
                .Select(currency => Product.GetGuaranteedAmount(currency))
                .Where(amount => amount.value > 0)
                .Take(3)
                .OrderByDescending(amount => amount.value)
                .Select(amount => new CurrencyAmountContext(amount));
            Currencies.Set(ccs);
        }
    }
}
