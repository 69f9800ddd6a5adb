/*
 * Holds the fixed UI colors for item rarity, element affinity, currency and item info text, with
 * lookups that map game enums and items to them and converters from numeric arrays and proto
 * colors. Each enum lookup falls back to white for a value it does not list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Proto;
using Service;
using Color = UnityEngine.Color;
using Item = Service.Item;

namespace UI {
    public class Colors {
        public static readonly Color CommonColor = Color.white;
        /// <summary>
        /// Components are floats on the 0 to 1 scale that Unity's Color uses; with three arguments
        /// alpha is 1.
        /// </summary>
        public static readonly Color UncommonColor = new Color(0.329f, 0.992f, 0.345f);
        public static readonly Color RareColor = new Color(1.0f, 0.694f, 0.102f);
        public static readonly Color ExoticColor = new Color(0.329f, 0.675f, 0.992f);
        public static readonly Color LegendaryColor = new Color(0.843f, 0.329f, 0.992f);
        
        public static readonly Color AffinityColorFire = new Color(1.0f, 0.427f, 0.0f);
        public static readonly Color AffinityColorLight = new Color(1.0f, 0.973f, 0.122f);
        public static readonly Color AffinityColorMetal = new Color(0.659f, 0.714f, 1.0f);
        public static readonly Color AffinityColorNature = new Color(0.612f, 0.925f, 0.224f);
        public static readonly Color AffinityColorWater = new Color(0.349f, 0.788f, 1.0f);

        public static readonly Color CurrencyColorSoft = new Color(1.0f, 0.973f, 0.122f);
        public static readonly Color CurrencyColorHard = new Color(0.612f, 0.925f, 0.224f);
        public static readonly Color CurrencyColorEnergy = new Color(0.349f, 0.788f, 1.0f);
        public static readonly Color CurrencyColorArenaEnergy = new Color(0.89f, 0.576f, 0.067f);
        public static readonly Color CurrencyColorArenaCoin = new Color(0.824f, 0.651f, 0.518f);
        public static readonly Color CurrencyColorSocial = new Color(0.718f, 0.075f, 0.043f);
        public static readonly Color CurrencyColorSpellUnlock = new Color(1.0f, 0.216f, 0.18f);
        public static readonly Color CurrencyColorSpellUpgrade = new Color(1.0f, 0.873f, 0.122f);

        public static readonly Color InfoColorSkill = Color.white;
        public static readonly Color InfoColorSkillMaxed = new Color(0.349f, 0.788f, 1.0f);
        public static readonly Color InfoColorEquipment = Color.white;
        public static readonly Color InfoColorEquipmentMaxed = new Color(0.349f, 0.788f, 1.0f);
        public static readonly Color InfoColorSubstance = Color.white;
        public static readonly Color InfoColorPotion = Color.white;
        public static readonly Color InfoColorKey = Color.white;
        public static readonly Color InfoColor =  Color.white;
        
        /// <summary>
        /// Returns the color of each of the five rarity tiers, white for any other value.
        /// </summary>
        public static Color GetRarityColor(ItemModelRarity.Type rarity) {
            switch(rarity) {
                case ItemModelRarity.Type.COMMON:
                    return CommonColor;
                case ItemModelRarity.Type.UNCOMMON:
                    return UncommonColor;
                case ItemModelRarity.Type.RARE:
                    return RareColor;
                case ItemModelRarity.Type.EXOTIC:
                    return ExoticColor;
                case ItemModelRarity.Type.LEGENDARY:
                    return LegendaryColor;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Returns the color of each of the five listed elements, white for any other value.
        /// </summary>
        public static Color GetAffinityColor(Element affinity) {
            switch(affinity) {
                case Element.FIRE:
                    return AffinityColorFire;
                case Element.LIGHT:
                    return AffinityColorLight;
                case Element.METAL:
                    return AffinityColorMetal;
                case Element.NATURE:
                    return AffinityColorNature;
                case Element.WATER:
                    return AffinityColorWater;
                default:
                    return Color.white;
            }
        }
        
        /// <summary>
        /// Covers eight currencies; any other currency value gets white.
        /// </summary>
        public static Color GetCurrencyColor(Currency currency) {
            switch(currency){
                case Currency.ENERGY:
                    return CurrencyColorEnergy;
                case Currency.HARD:
                    return CurrencyColorHard;
                case Currency.SOFT:
                    return CurrencyColorSoft;
                case Currency.ARENA_ENERGY:
                    return CurrencyColorArenaEnergy;
                case Currency.ARENA_COIN:
                    return CurrencyColorArenaCoin;
                case Currency.SOCIAL:
                    return CurrencyColorSocial;
                case Currency.SPELL_UNLOCK:
                    return CurrencyColorSpellUnlock;
                case Currency.SPELL_UPGRADE:
                    return CurrencyColorSpellUpgrade;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Checks item kinds in a fixed order, so an item flagged as more than one kind takes the
        /// first matching color. For skills, reaching MaxCraftCount switches to the maxed color:
        /// CraftCount 5 with MaxCraftCount 5 gives InfoColorSkillMaxed, while 4 gives
        /// InfoColorSkill.
        /// </summary>
        public static Color GetInfoColor(Item item) {
            if(item.IsSkill) {
                return (item.CraftCount >= item.MaxCraftCount) ? InfoColorSkillMaxed : InfoColorSkill;
            }
            
            if(item.IsEquipment) {
                return (item.CraftCount >= item.MaxCraftCount) ? InfoColorSkillMaxed : InfoColorSkill;
            }

            if(item.IsPotion) {
                return InfoColorPotion;
            }
            
            if(item.IsSubstance) {
                return InfoColorSubstance;
            }
            
            if(item.IsKey) {
                return InfoColorKey;
            }
            
            return InfoColor;
        }
                
        /// <summary>
        /// Reads components on a 0 to 255 scale and divides each by 255; a fourth entry sets alpha,
        /// otherwise alpha is 1. Null or fewer than three entries give white. Example: [255, 51, 0]
        /// gives (1, 0.2, 0, 1).
        /// </summary>
        public static Color FromArray(List<double> rgb) {
            if(rgb == null || rgb.Count < 3) {
                return Color.white;
            }
            
            return new Color((float)(rgb[0] / 255.0), (float)(rgb[1] / 255.0), (float)(rgb[2] / 255.0), rgb.Count > 3 ? (float)(rgb[3] / 255.0) : 1.0f);
        }

        /// <summary>
        /// Copies the proto fields straight into a Unity color with no scaling, unlike FromArray.
        /// </summary>
        public static Color FromProto(Proto.Color c) {
            return new Color(c.r, c.g, c.b, c.a);
        }
    }
}
