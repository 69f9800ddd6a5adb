/*
 * Static helpers that turn game values into display text, using localization keys built from fixed
 * prefixes and suffixes. Currency names and amounts pick Singular or Plural keys. Prices dispatch
 * on their type to currency text, a bundle's display price or a key item's name. Time spans pick a
 * format by their largest non-zero unit. The attribute helpers choose a Better, Worse or Max key
 * variant from the sign of a delta and build a number format whose precision depends on the
 * value's size.
 */
using System;

namespace UI
{
    public class Localize
    {
        public static string Currency(Proto.Currency currency, bool plural = false)
        {
            // E.g. SOFT with plural true reads CurrencySoftPlural; a currency without a case
            // returns its enum name unlocalized.
            string suffix = plural ? "Plural" : "Singular";
            switch (currency)
            {
                case Proto.Currency.SOFT:
                    return Get("CurrencySoft" + suffix);
                case Proto.Currency.HARD:
                    return Get("CurrencyHard" + suffix);
                case Proto.Currency.ENERGY:
                    return Get("CurrencyEnergy" + suffix);
                case Proto.Currency.ARENA_ENERGY:
                    return Get("CurrencyArenaEnergy" + suffix);
                case Proto.Currency.ARENA_COIN:
                    return Get("CurrencyArenaCoin" + suffix);
                case Proto.Currency.SOCIAL:
                    return Get("CurrencySocial" + suffix);
                case Proto.Currency.SKILL_UNLOCK:
                    return Get("CurrencySpellUnlock" + suffix);
                case Proto.Currency.SKILL_UPGRADE:
                    return Get("CurrencySpellUpgrade" + suffix);
                default:
                    return currency.ToString();
            }
        }

        public static string CurrencyAmount(Proto.CurrencyAmount amount)
        {
            // Any value other than exactly 1 is plural, including 0: 0 and 5 use the Plural keys,
            // while 1 uses Singular. The format receives the number as {0} and the currency name
            // as {1}.
            bool plural = (amount.value != 1);
            string suffix = plural ? "Plural" : "Singular";
            string format = Get("CurrencyAmountFormat" + suffix);
            string name = Currency(amount.currency, plural);
            return string.Format (format, amount.value, name);
        }

        /// <summary>
        /// Returns an empty string when no text source applies: a currency price without an amount,
        /// a USD price when LCD is disabled or the SKU is not among its bundles, or a key price
        /// whose item model is unknown.
        /// </summary>
        public static string Price(Proto.Price price)
        {
            switch (price.type)
            {
                case Proto.Price.Type.CURRENCY:
                    if (price.currency != null)
                    {
                        return CurrencyAmount(price.currency);
                    }
                    break;

                case Proto.Price.Type.USD:
                    if (LCDManager.Enabled && PersistentSingleton<LCDManager>.Instance.Bundles.ContainsKey(price.sku))
                    {
                        LCD.Bank.VCBundle bundle = PersistentSingleton<LCDManager>.Instance.Bundles[price.sku];
                        return bundle.displayPrice;
                    }
                    break;

                case Proto.Price.Type.KEY:
                    if (PersistentSingleton<Service.ContentManager>.Instance.Content.ItemModels.ContainsKey(price.keyItemModelId))
                    {
                        return PersistentSingleton<Service.ContentManager>.Instance.Content.ItemModels[price.keyItemModelId].name;
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Chooses a format by the largest non-zero component: 1 day 3 hours uses the days format,
        /// and 45 seconds uses the seconds format. Every format is given all five components.
        /// </summary>
        public static string TimeSpan(System.TimeSpan t)
        {
            if (t.Days > 0)
            {
                return TimeSpan("TimeSpanDaysFormat", t);
            }

            if (t.Hours > 0)
            {
                return TimeSpan("TimeSpanHoursFormat", t);
            }

            if (t.Minutes > 0)
            {
                return TimeSpan("TimeSpanMinutesFormat", t);
            }

            return TimeSpan("TimeSpanSecondsFormat", t);
        }

        public static string TimeSpan(string formatKey, System.TimeSpan t)
        {
            // Falls back to the generic TimeSpanFormat key when the specific key is missing.
            string format = Localization.Exists(formatKey) ? Localization.Get (formatKey) : Localization.Get("TimeSpanFormat");
            return string.Format(format, t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
        }

        public static string TimeSince(long timestamp)
        {
            System.DateTime date = Service.Timestamp.GetDateTime(timestamp);
            System.DateTime now = PersistentSingleton<Service.UserManager>.Instance.GetServerTime();
            // A timestamp at or after the server's current time reads as just now, so the span
            // below is never negative.
            if (date >= now)
            {
                return Localization.Get("TimeSinceJustNow");
            }

            string span = TimeSpan(now - date);
            string format = Localization.Get("TimeSinceFormat");
            return string.Format(format, span);
        }

        private static string Get(string key)
        {
            return Localization.Get(key);
        }

        public static string AttributeFormatName(Service.CharacterAttribute attribute, string name, double delta)
        {
            string format = AttributeNameFormatString(attribute, delta);

            return string.Format(format, Localization.Get(name));
        }
        
        public static string AttributeFormatValue(Service.CharacterAttribute attribute, double value, double delta)
        {
            string format = AttributeValueFormatString(attribute, delta, "Value");
            int precision = AttributePrecision(value);
            // Two-stage formatting: the localized template is first formatted with the precision,
            // and the resulting string is the format that takes value as {0} and delta as {1}.
            string formatFormat = string.Format(format, precision);

            return string.Format(formatFormat, value, delta);
        }
        
        public static string AttributeFormatDelta(Service.CharacterAttribute attribute, double value, double delta)
        {
            string format = AttributeValueFormatString(attribute, delta, "Delta");
            int precision = AttributePrecision(value);
            string formatFormat = string.Format(format, precision);

            return string.Format(formatFormat, value, delta);
        }

        private static string AttributeNameFormatString(Service.CharacterAttribute attribute, double delta)
        {
            string key = "CharacterAttributeNameFormat";

            // The delta decides first: any non-zero delta gives Better or Worse, even for a maxed
            // attribute. Max is used only when the delta is zero and the attribute is at its
            // maximum; otherwise the plain key is used.
            if (delta > 0)
            {
                key += "Better";
            }
            else if (delta < 0)
            {
                key += "Worse";
            }
            else if (attribute != null && attribute.IsMax)
            {
                key += "Max";
            }

            return Localization.Get(key);
        }

        private static string AttributeValueFormatString(Service.CharacterAttribute attribute, double delta, string type)
        {
            string key;
            // Accuracy, critical chance, critical factor and area of effect use the Percent key
            // family, and every other attribute uses Amount. E.g. type Value, ACCURACY and delta
            // 0.5 read CharacterAttributeValueFormatPercentBetter.
            switch (attribute.Type)
            {
                case Proto.Attribute.ACCURACY:
                case Proto.Attribute.CRITICAL_CHANCE:
                case Proto.Attribute.CRITICAL_FACTOR:
                case Proto.Attribute.AREA_OF_EFFECT:
                    key = "CharacterAttribute" + type + "FormatPercent";
                    break;
                default:
                    key = "CharacterAttribute" + type + "FormatAmount";
                    break;
            }

            if (delta > 0)
            {
                key += "Better";
            }
            else if (delta < 0)
            {
                key += "Worse";
            }
            else if (attribute.IsMax)
            {
                key += "Max";
            }

            return Localization.Get(key);
        }

        /// <summary>
        /// Values within 0.0001 of a whole number get 0 decimals. Otherwise a magnitude of 10 or
        /// more gives 0, 1 up to 10 gives 1, 0.1 up to 1 gives 2, and anything smaller gives 3.
        /// E.g. 2.5 gives 1, 0.25 gives 2 and 0.05 gives 3.
        /// </summary>
        private static int AttributePrecision(double value, int bonus = 0)
        {
            bool isWhole = Math.Abs(value - Math.Round(value)) < 0.0001;
            if (isWhole)
            {
                return 0;
            }

            double val = Math.Abs(value);
            if (val >= 10 || val < 0.0001)
            {
                return 0 + bonus;
            }
            else if (val >= 1)
            {
                return 1 + bonus;
            }
            else if (val >= 0.1)
            {
                return 2 + bonus;
            }

            return 3;
        }
    }
}
