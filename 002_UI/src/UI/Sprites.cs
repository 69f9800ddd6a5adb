/*
 * Maps rarity, element, character class id and currency values to sprite names through static
 * switches that share no state and need no call order. Any value without a case returns
 * string.Empty instead of throwing, so a new enum member shows no sprite until a case is added
 * here.
 */
using Foundation;
using Service;
using Proto;

namespace UI
{
  public class Sprites
  {
    /// <summary>
    /// Covers the five listed rarities; any other rarity value yields string.Empty.
    /// </summary>
    public static string GetRaritySprite(ItemModelRarity.Type rarity)
    {
      switch (rarity)
      {
        case ItemModelRarity.Type.COMMON: return "InventorySymbolCommon";
        case ItemModelRarity.Type.UNCOMMON: return "InventorySymbolUncommon";
        case ItemModelRarity.Type.RARE: return "InventorySymbolRare";
        case ItemModelRarity.Type.EXOTIC: return "InventorySymbolExotic";
        case ItemModelRarity.Type.LEGENDARY: return "InventorySymbolLegendary";
      }

      return string.Empty;
    }

    /// <summary>
    /// GetRuneSprite switches on the same five elements, so adding an element means updating both
    /// methods.
    /// </summary>
    public static string GetAffinitySprite(Element affinity)
    {
      switch (affinity)
      {
        case Element.FIRE: return "AffinityFire";
        case Element.LIGHT: return "AffinityLight";
        case Element.METAL: return "AffinityMetal";
        case Element.NATURE: return "AffinityNature";
        case Element.WATER: return "AffinityWater";
      }

      return string.Empty;
    }

    public static string GetGenericAffinitySprite()
    {
      return "AffinityGeneric";
    }

    public static string GetRuneSprite(Element affinity)
    {
      switch (affinity)
      {
        case Element.FIRE: return "RuneSymbolFire";
        case Element.LIGHT: return "RuneSymbolLight";
        case Element.METAL: return "RuneSymbolMetal";
        case Element.NATURE: return "RuneSymbolNature";
        case Element.WATER: return "RuneSymbolWater";
      }

      return string.Empty;
    }

    /// <summary>
    /// Ids 1, 2 and 3 match the warrior, mage and rogue skill sets the skills screen creates; for
    /// example, 2 returns ClassMage and 4 returns string.Empty.
    /// </summary>
    public static string GetCharacterClassSprite(int classId)
    {
      switch (classId)
      {
        case 1: return "ClassWarrior";
        case 2: return "ClassMage";
        case 3: return "ClassRogue";
      }

      return string.Empty;
    }

    /// <summary>
    /// Names don't follow the enum names; ARENA_COINS gives ArenaCoin, so sprite names can't be
    /// built from the value.
    /// </summary>
    public static string GetCurrencySprite(Currency currency)
    {
      switch (currency)
      {
        case Currency.SCROLL: return "CurrencyIconScroll";
        case Currency.GEM: return "CurrencyIconGem";
        case Currency.COIN: return "CurrencyIconCoin";
        case Currency.UNLOCK_POINT: return "CurrencyIconUnlockSpells";
        case Currency.UPGRADE_POINT: return "CurrencyIconUpgradeSpells";
        case Currency.ARENA_SCROLL: return "CurrencyScrollArenaIcon";
        case Currency.ARENA_COINS: return "ArenaCoin";
        case Currency.ALLY_POINT: return "CurrencyAllyIcon";
      }

      return string.Empty;
    }

  }
}
