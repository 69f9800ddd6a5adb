/*
 * Turns one item skill stat into bindable display fields: localized names, a formatted value, a
 * sprite name and a comparison sign. The public constructor formats the stat once. DeltaToItem
 * later compares the stat with another item, stores the sign and reformats both the current and
 * the previous value, so the sign picks a better, worse or neutral template. StrongAgainst builds
 * an entry with no stat for an element affinity through the private constructor. Formatting looks
 * up localized templates by unit and range, fills them first with decimal counts from Precision
 * and then with min and max, and appends a duration when one exists.
 */
using LCD;
using Proto;
using Service;
using System;
using Item = Service.Item;

namespace UI
{
    public class ItemSkillStatContext : EZData.Context
    {
        /// <summary>
        /// DeltaSign is still 0 here, so Value uses the neutral template and PreviousValue starts
        /// equal to it.
        /// </summary>
        public ItemSkillStatContext(ItemSkillStat stat)
        {
            Stat = stat;

            Name = Localization.Get(stat.Name);
            ShortName = Localization.Get(stat.ShortName);
            // Stored as the enum's integer value for binding.
            Type = (int)stat.Type;
            Value = Format(stat);
            HasValue = true;
            PreviousValue = Value;
            Sprite = GetSpriteName(stat.Type);
        }

        /// <summary>
        /// Used only by StrongAgainst, which leaves Stat null.
        /// </summary>
        ItemSkillStatContext()
        {
        }

        /// <summary>
        /// Null for StrongAgainst entries, which makes DeltaToItem return at once.
        /// </summary>
        public ItemSkillStat Stat;

        // Data.

        readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

        public EZData.Property<string> NameProperty {
            get {
                return _privateNameProperty;
            }
        }

        public string Name {
            get {
                return NameProperty.GetValue();
            }
            set {
                NameProperty.SetValue(value);
            }
        }

        readonly EZData.Property<string> _privateShortNameProperty = new EZData.Property<string>();

        public EZData.Property<string> ShortNameProperty {
            get {
                return _privateShortNameProperty;
            }
        }

        public string ShortName {
            get {
                return ShortNameProperty.GetValue();
            }
            set {
                ShortNameProperty.SetValue(value);
            }
        }

        readonly EZData.Property<int> _privateTypeProperty = new EZData.Property<int>();

        public EZData.Property<int> TypeProperty {
            get {
                return _privateTypeProperty;
            }
        }

        public int Type {
            get {
                return TypeProperty.GetValue();
            }
            set {
                TypeProperty.SetValue(value);
            }
        }

        readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

        public EZData.Property<string> ValueProperty {
            get {
                return _privateValueProperty;
            }
        }

        public string Value {
            get {
                return ValueProperty.GetValue();
            }
            set {
                ValueProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateHasValueProperty = new EZData.Property<bool>();

        public EZData.Property<bool> HasValueProperty {
            get {
                return _privateHasValueProperty;
            }
        }

        public bool HasValue {
            get {
                return HasValueProperty.GetValue();
            }
            set {
                HasValueProperty.SetValue(value);
            }
        }

        readonly EZData.Property<string> _privatePreviousValueProperty = new EZData.Property<string>();

        public EZData.Property<string> PreviousValueProperty {
            get {
                return _privatePreviousValueProperty;
            }
        }

        public string PreviousValue {
            get {
                return PreviousValueProperty.GetValue();
            }
            set {
                PreviousValueProperty.SetValue(value);
            }
        }

        readonly EZData.Property<int> _privateDeltaSignProperty = new EZData.Property<int>();

        public EZData.Property<int> DeltaSignProperty {
            get {
                return _privateDeltaSignProperty;
            }
        }

        /// <summary>
        /// Holds -1, 0 or 1 from Math.Sign of the delta; DeltaFormatString reads it whenever a
        /// value is formatted.
        /// </summary>
        public int DeltaSign {
            get {
                return DeltaSignProperty.GetValue();
            }
            set {
                DeltaSignProperty.SetValue(value);
            }
        }

        readonly EZData.Property<string> _privateSpriteProperty = new EZData.Property<string>();

        public EZData.Property<string> SpriteProperty {
            get {
                return _privateSpriteProperty;
            }
        }

        public string Sprite {
            get {
                return SpriteProperty.GetValue();
            }
            set {
                SpriteProperty.SetValue(value);
            }
        }

        /// <summary>
        /// DeltaSign must be set before either Format call, since both read it. PreviousValue is
        /// the other item's matching stat formatted with this entry's sign, or the current value
        /// when there is no match. Example: a positive delta makes both strings use the better
        /// template.
        /// </summary>
        public void DeltaToItem(Item item)
        {
            if (Stat == null) {
                return;
            }

            var delta = Stat.DeltaToItem(item);

            DeltaSign = Math.Sign(delta);
            Value = Format(Stat);

            var other = Stat.FindMatchingStat(item);

            PreviousValue = other != null ? Format(other) : Value;
        }

        // Helpers.

        public static string GetSpriteName(SkillStat.Type type)
        {
            // Unlisted types get an empty sprite name; both critical-hit types share one sprite.
            switch (type) {
                case SkillStat.Type.ArmorPenetration: return "AttributeArmorFrame";
                case SkillStat.Type.AttackPower: return "AttributeDamageFrame";
                case SkillStat.Type.EnemyDefensePenalty: return "AttributeDefenseFrame";
                case SkillStat.Type.DefensePenalty: return "AttributeDefenseRuneFrame";
                case SkillStat.Type.FireAffinity: return "AttributeFireFrame";
                case SkillStat.Type.LightAffinity: return "AttributeLightFrame";
                case SkillStat.Type.MetalAffinity: return "AttributeMetalFrame";
                case SkillStat.Type.NatureAffinity: return "AttributeNatureFrame";
                case SkillStat.Type.WaterAffinity: return "AttributeWaterFrame";
                case SkillStat.Type.MeleeRuneFireCost: return "AttributeFireCostFrame";
                case SkillStat.Type.MeleeRuneLightCost: return "AttributeLightCostFrame";
                case SkillStat.Type.MeleeRuneMetalCost: return "AttributeMetalCostFrame";
                case SkillStat.Type.MeleeRuneNatureCost: return "AttributeNatureCostFrame";
                case SkillStat.Type.MeleeRuneWaterCost: return "AttributeWaterCostFrame";
                case SkillStat.Type.Health: return "AttributeHPFrame";
                case SkillStat.Type.MeleeCriticalHit: return "AttributeCriticalFrame";
                case SkillStat.Type.MeleeDamage: return "AttributeMeleeDamageFrame";
                case SkillStat.Type.MeleeDodge: return "AttributeMeleeDodgeFrame";
                case SkillStat.Type.MeleeMiss: return "AttributeMeleeMissFrame";
                case SkillStat.Type.MeleeReflectDamage: return "AttributeMeleeReflectDamageFrame";
                case SkillStat.Type.MeleeReflectHeal: return "AttributeMeleeReflectHealFrame";
                case SkillStat.Type.MeleeRune: return "AttributeMeleeRuneFrame";
                case SkillStat.Type.Regeneration: return "AttributeRegenerationFrame";
                case SkillStat.Type.Shield: return "AttributeShieldFrame";
                case SkillStat.Type.Speed: return "AttributeSpeedFrame";
                case SkillStat.Type.SpellCriticalHit: return "AttributeCriticalFrame";
                case SkillStat.Type.SpellDamage: return "AttributeSpellDamageFrame";
                case SkillStat.Type.SpellDodge: return "AttributeSpellDodgeFrame";
                case SkillStat.Type.SpellMiss: return "AttributeSpellMissFrame";
                case SkillStat.Type.SpellReflectDamage: return "AttributeSpellReflectDamageFrame";
                case SkillStat.Type.SpellReflectHeal: return "AttributeSpellReflectHealFrame";
                case SkillStat.Type.SpellRune: return "AttributeSpellRuneFrame";
                case SkillStat.Type.Stunned: return "AttributeStunFrame";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Value and PreviousValue are the same localized text, so the entry shows no change. Type
        /// and DeltaSign are never set here.
        /// </summary>
        public static ItemSkillStatContext StrongAgainst(Element affinity)
        {
            var context = new ItemSkillStatContext()
            {
                Name = Localization.Get("SkillStatStrongAgainst"),
                ShortName = Localization.Get("SkillStatStrongAgainstShort"),
                Value = Localization.Get(GetStrongAgainstShortName(affinity)),
                PreviousValue = Localization.Get(GetStrongAgainstShortName(affinity)),
                HasValue = true,
                Sprite = GetSpriteName(affinity)
            };

            return context;
        }

        /// <summary>
        /// Uses the same sprite names as the matching affinity stat types; other elements get an
        /// empty name.
        /// </summary>
        static string GetSpriteName(Element affinity)
        {
            switch (affinity) {
                case Element.Fire: return "AttributeFireFrame";
                case Element.Light: return "AttributeLightFrame";
                case Element.Metal: return "AttributeMetalFrame";
                case Element.Nature: return "AttributeNatureFrame";
                case Element.Water: return "AttributeWaterFrame";
                default: return string.Empty;
            }
        }

        static string GetStrongAgainstName(Element affinity)
        {
            switch (affinity) {
                case Element.Fire: return "SkillStatFireAffinity";
                case Element.Water: return "SkillStatWaterAffinity";
                case Element.Nature: return "SkillStatNatureAffinity";
                case Element.Metal: return "SkillStatMetalAffinity";
                case Element.Light: return "SkillStatLightAffinity";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Appends Short to the full key; for example, Fire gives SkillStatFireAffinityShort.
        /// </summary>
        static string GetStrongAgainstShortName(Element affinity)
        {
            return GetStrongAgainstName(affinity) + "Short";
        }

        /// <summary>
        /// Returns an empty string when the stat has no value. The localized template is itself a
        /// format string whose arguments 0 and 1 are the decimal counts for min and max. Filling it
        /// yields a second format string, which is then applied to min and max.
        /// </summary>
        string Format(ItemSkillStat stat)
        {
            var value = stat.Value;

            if (value == null) {
                return string.Empty;
            }

            var delta = DeltaFormatString();
            var format = ValueFormatString(stat);
            var precisionMin = Precision(value.min);
            var precisionMax = Precision(value.max);
            var newFormat = string.Format(format, precisionMin, precisionMax);
            var result = string.Format(newFormat, value.min, value.max);

            var duration = stat.Duration;

            // With no duration, or with both bounds at or below zero, only the value goes into the
            // delta template.
            if (duration == null || (duration.min <= 0.0 && duration.max <= 0.0)) {
                return string.Format(delta, result);
            }

            var durationFormat = DurationFormatString(stat);
            // Duration templates always get zero decimals for both bounds.
            var newDurationFormat = string.Format(durationFormat, 0, 0);
            var durationResult = string.Format(newDurationFormat, duration.min, duration.max);

            // A stun shows only its duration; other stats show the value followed by the duration.
            if (stat.Type == SkillStat.Type.Stunned) {
                return string.Format(delta, durationResult);
            }

            return string.Format(delta, result + durationResult);
        }

        /// <summary>
        /// Returns the neutral template when DeltaSign is 0, which covers every entry before
        /// DeltaToItem runs.
        /// </summary>
        string DeltaFormatString()
        {
            if (DeltaSign > 0) {
                return Localization.Get("ItemSkillStatValueFormatBetter");
            }

            if (DeltaSign < 0) {
                return Localization.Get("ItemSkillStatValueFormatWorse");
            }

            return Localization.Get("ItemSkillStatValueFormat");
        }

        /// <summary>
        /// Example: a Percent stat with min 5 and max 10 looks up SkillStatFormatPercentRange; with
        /// bounds within 0.0001 of each other it looks up SkillStatFormatPercent. An unlisted unit
        /// falls back to SkillStatFormatUnknown and still gains Range when the bounds differ.
        /// </summary>
        string ValueFormatString(ItemSkillStat stat)
        {
            var format = "SkillStatFormatUnknown";

            switch (stat.Unit) {
                case SkillStat.Unit.Amount: format = "SkillStatFormatAmount"; break;
                case SkillStat.Unit.Chance: format = "SkillStatFormatChance"; break;
                case SkillStat.Unit.Multiplier: format = "SkillStatFormatMultiplier"; break;
                case SkillStat.Unit.Percent: format = "SkillStatFormatPercent"; break;
                case SkillStat.Unit.Rate: format = "SkillStatFormatRate"; break;
                case SkillStat.Unit.Quantity: format = "SkillStatFormatQuantity"; break;
            }

            if (Math.Abs(stat.Value.max - stat.Value.min) > 0.0001) {
                format += "Range";
            }

            return Localization.Get(format);
        }

        /// <summary>
        /// Stunned uses the duration-only key. Like the value key, it gains Range when the bounds
        /// differ by more than 0.0001. Format calls this only after confirming that a duration
        /// exists.
        /// </summary>
        string DurationFormatString(ItemSkillStat stat)
        {
            var format = "SkillStatFormatDuration";

            if (stat.Type == SkillStat.Type.Stunned) {
                format = "SkillStatFormatDurationOnly";
            }

            if (Math.Abs(stat.Duration.max - stat.Duration.min) > 0.0001) {
                format += "Range";
            }

            return Localization.Get(format);
        }

        /// <summary>
        /// Returns decimal places for one number. Values within 0.0001 of a whole number get 0.
        /// Otherwise, magnitudes from 1 to under 10 get 1, from 0.1 to under 1 get 2, and smaller
        /// ones get 3. Examples: 2.5 gives 1, 0.25 gives 2 and 0.05 gives 3.
        /// </summary>
        static int Precision(double value, int bonus = 0)
        {
            var integer = Math.Abs(value - Math.Round(value)) < 0.0001;

            if (integer) {
                return 0;
            }

            var test = Math.Abs(value);

            // Beyond some high point, just always show return zero, because sometimes the low order bits have gotten chopped
            // off already; for instance, showing (1.48E-05 * 10000) gives repr of 0.14999999, though (1.48E-05 * 1000) gives 0.015.
            if (test >= 10 || test < 0.0001) {
                return 0 + bonus;
            }

            if (test >= 1) {
                return 1 + bonus;
            }

            if (test >= 0.1) {
                return 2 + bonus;
            }

            return 3;
        }
    }
}
