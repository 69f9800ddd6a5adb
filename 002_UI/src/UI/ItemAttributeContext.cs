/*
 * Turns one item attribute into bindable display values: the localized name and short name, the
 * formatted value, a sprite name and, for comparisons, the earlier value and the signed change.
 * The constructor fills the plain state with a zero delta. DeltaToItem recomputes every text
 * against another item and picks Better or Worse localization keys by the sign of the delta.
 * Numbers are formatted in two passes: a localized template first receives a precision, and the
 * resulting string then formats the value and the delta.
 */
using System;
using EZData;
using Proto;
using Service;
using ItemAttribute = Service.ItemAttribute;

namespace UI
{
  public class ItemAttributeContext : Context
  {
    public Service.ItemAttribute Attribute;

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty { get { return _privateNameProperty; } }

    private readonly Property<string> _privateShortNameProperty = new Property<string>();
    public Property<string> ShortNameProperty { get { return _privateShortNameProperty; } }

    private readonly Property<int> _privateTypeProperty = new Property<int>();
    public Property<int> TypeProperty { get { return _privateTypeProperty; } }

    private readonly Property<string> _privateValueProperty = new Property<string>();
    public Property<string> ValueProperty { get { return _privateValueProperty; } }

    private readonly Property<bool> _privateHasValueProperty = new Property<bool>();
    public Property<bool> HasValueProperty { get { return _privateHasValueProperty; } }

    private readonly Property<string> _privatePreviousValueProperty = new Property<string>();
    public Property<string> PreviousValueProperty { get { return _privatePreviousValueProperty; } }

    private readonly Property<string> _privateDeltaProperty = new Property<string>();
    public Property<string> DeltaProperty { get { return _privateDeltaProperty; } }

    /// <summary>
    /// Holds -1, 0 or 1 from Math.Sign of the last delta, and stays at its default until
    /// DeltaToItem runs.
    /// </summary>
    private readonly Property<int> _privateDeltaSignProperty = new Property<int>();
    public Property<int> DeltaSignProperty { get { return _privateDeltaSignProperty; } }

    private readonly Property<string> _privateSpriteProperty = new Property<string>();
    public Property<string> SpriteProperty { get { return _privateSpriteProperty; } }

    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
    public string ShortName { get { return ShortNameProperty.GetValue(); } set { ShortNameProperty.SetValue(value); } }
    public int Type { get { return TypeProperty.GetValue(); } set { TypeProperty.SetValue(value); } }
    public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }
    public bool HasValue { get { return HasValueProperty.GetValue(); } set { HasValueProperty.SetValue(value); } }
    public string PreviousValue { get { return PreviousValueProperty.GetValue(); } set { PreviousValueProperty.SetValue(value); } }
    public string Delta { get { return DeltaProperty.GetValue(); } set { DeltaProperty.SetValue(value); } }
    public int DeltaSign { get { return DeltaSignProperty.GetValue(); } set { DeltaSignProperty.SetValue(value); } }
    public string Sprite { get { return SpriteProperty.GetValue(); } set { SpriteProperty.SetValue(value); } }

    /// <summary>
    /// PreviousValue starts equal to Value, so no change shows before any comparison. HasValue is
    /// true for any nonzero value, negatives included, and Delta and DeltaSign keep their defaults
    /// here.
    /// </summary>
    public ItemAttributeContext(ItemAttribute attribute)
    {
      Attribute = attribute;
      Type = (int)Attribute.Type;
      Name = FormatName(Attribute.Name, 0);
      ShortName = FormatName(Attribute.ShortName, 0);
      Value = FormatValue(Attribute.Value, 0);
      PreviousValue = Value;
      HasValue = (Math.Abs(attribute.Value) > 0);
      Sprite = GetSpriteName(Attribute.Type);
    }

    /// <summary>
    /// For example, if Value is 12 and the delta is 3, Value is formatted with a Better key,
    /// PreviousValue is formatted from 9 with the plain key, and DeltaSign is 1. HasValue and
    /// Sprite are not recomputed.
    /// </summary>
    public void DeltaToItem(Service.Item item)
    {
      var delta = Attribute.DeltaToItem(item);

      Name = FormatName(Attribute.Name, delta);
      ShortName = FormatName(Attribute.ShortName, delta);
      Value = FormatValue(Attribute.Value, delta);
      // The delta is passed as both arguments, so it is the number shown and also the value that
      // picks the Better or Worse key and the precision.
      Delta = FormatDelta(delta, delta);
      PreviousValue = FormatValue(Attribute.Value - delta, 0);

      DeltaSign = System.Math.Sign(delta);
    }

    /// <summary>
    /// Attribute types not listed below map to an empty string.
    /// </summary>
    public static string GetSpriteName(Proto.Attribute type)
    {
      switch (type)
      {
        case Proto.Attribute.Armor:
          return "AttributeArmorFrame";
        case Proto.Attribute.CriticalChance:
          return "AttributeCriticalFrame";
        case Proto.Attribute.Damage:
          return "AttributeDamageFrame";
        case Proto.Attribute.Defense:
          return "AttributeDefenseFrame";
        case Proto.Attribute.Dexterity:
          return "AttributeDexterityFrame";
        case Proto.Attribute.MeleeDodgeChance:
          return "AttributeMeleeDodgeFrame";
        case Proto.Attribute.MaxHp:
          return "AttributeHPFrame";
        case Proto.Attribute.Intelligence:
          return "AttributeIntelligenceFrame";
        case Proto.Attribute.Regeneration:
          return "AttributeRegenerationFrame";
        case Proto.Attribute.SpellCriticalChance:
          return "AttributeSpellCriticalFrame";
        case Proto.Attribute.SpellDodgeChance:
          return "AttributeSpellDodgeFrame";
        case Proto.Attribute.Strength:
          return "AttributeStrengthFrame";
        case Proto.Attribute.FireResist:
          return "AttributeFireFrame";
        case Proto.Attribute.LightResist:
          return "AttributeLightFrame";
        case Proto.Attribute.MetalResist:
          return "AttributeMetalFrame";
        case Proto.Attribute.NatureResist:
          return "AttributeNatureFrame";
        case Proto.Attribute.WaterResist:
          return "AttributeWaterFrame";
      }

      return string.Empty;
    }

    /// <summary>
    /// The localized attribute name becomes argument 0 of a localized template chosen by the sign
    /// of the delta.
    /// </summary>
    private string FormatName(string name, double delta)
    {
      string formatStr = NameFormatString(delta);
      return string.Format(formatStr, Localization.Get(name));
    }

    /// <summary>
    /// The first Format puts the precision in as argument 0 of the localized template. The
    /// resulting string is then formatted with the value as argument 0 and the delta as argument 1.
    /// The precision depends only on the value.
    /// </summary>
    private string FormatValue(double value, double delta)
    {
      string formatStr = ValueFormatString(delta, "Value");
      int precision = Precision(value);
      string valueStr = string.Format(formatStr, precision);
      return string.Format(valueStr, value, delta);
    }

    /// <summary>
    /// Same two passes as FormatValue, but with Delta template keys; the precision comes from the
    /// value argument, which DeltaToItem sets to the delta itself.
    /// </summary>
    private string FormatDelta(double value, double delta)
    {
      string formatStr = ValueFormatString(delta, "Delta");
      int precision = Precision(value);
      string valueStr = string.Format(formatStr, precision);
      return string.Format(valueStr, value, delta);
    }

    private static string NameFormatString(double delta)
    {
      string key = "ItemAttributeNameFormat";

      if (delta > 0)
      {
        key += "Better";
      }
      else if (delta < 0)
      {
        key += "Worse";
      }

      return Localization.Get(key);
    }

    /// <summary>
    /// The four chance attributes use Percent keys and all others use Amount keys. For example,
    /// CriticalChance with type "Value" and a positive delta gives
    /// ItemAttributeValueFormatPercentBetter, while a zero delta leaves the key without a suffix.
    /// </summary>
    private string ValueFormatString(double delta, string type)
    {
      string key;

      switch (Attribute.Type)
      {
        case Proto.Attribute.MeleeDodgeChance:
        case Proto.Attribute.CriticalChance:
        case Proto.Attribute.SpellDodgeChance:
        case Proto.Attribute.SpellCriticalChance:
          {
            key = "ItemAttribute" + type + "FormatPercent";
            break;
          }

        default:
          {
            key = "ItemAttribute" + type + "FormatAmount";
            break;
          }
      }

      if (delta > 0)
      {
        key += "Better";
      }
      else if (delta < 0)
      {
        key += "Worse";
      }

      return Localization.Get(key);
    }

    /// <summary>
    /// Picks a number of decimals from the magnitude: 5.00001 counts as an integer and gets 0, 12.5
    /// gets 0, 2.5 gets 1, 0.25 gets 2 and 0.05 gets 3. The bonus is added only in the 0, 1 and 2
    /// cases.
    /// </summary>
    private static int Precision(double value, int bonus = 0)
    {
      const double tolerance = 0.0001;

      bool isInteger = System.Math.Abs(value - System.Math.Round(value)) < tolerance;

      if (isInteger)
      {
        return 0;
      }

      var num = System.Math.Abs(value);
      if (num >= 10 || num < tolerance)
      {
        return 0 + bonus;
      }

      if (num >= 1)
      {
        return 1 + bonus;
      }

      if (num >= 0.1)
      {
        return 2 + bonus;
      }

      return 3;
    }

    private string DeltaColor(int sign)
    {
      if (sign > 0)
      {
        return "[00FF00]";
      }

      if (sign < 0)
      {
        return "[FF0000]";
      }

      return "[FFFFFF]";
    }
  }
}
