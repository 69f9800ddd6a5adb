/*
 * Wraps a Proto.Attribute value with display data. Name gives a string key for each attribute,
 * ShortName derives a second key from it, and SortIndex gives a position for ordering. Shared
 * static instances exist for each of the 17 attributes the switches handle.
 */
using Proto;

namespace Service
{
    public class Attribute
    {
        public Attribute(Proto.Attribute type)
        {
            Type = type;
        }

        public Proto.Attribute Type { get; private set; }

        /// <summary>
        /// Each resist value maps to an Affinity key, so FIRE_RESIST gives AttributeFireAffinity.
        /// Any value not listed gives AttributeUnknown.
        /// </summary>
        public string Name
        {
            get
            {
                switch (Type)
                {
                    case Proto.Attribute.STRENGTH: return "AttributeStrength";
                    case Proto.Attribute.DEXTERITY: return "AttributeDexterity";
                    case Proto.Attribute.INTELLIGENCE: return "AttributeIntelligence";

                    case Proto.Attribute.ARMOR: return "AttributeArmor";
                    case Proto.Attribute.DEFENSE: return "AttributeDefense";

                    case Proto.Attribute.HIT_POINTS: return "AttributeHitPoints";
                    case Proto.Attribute.REGENERATION: return "AttributeRegeneration";

                    case Proto.Attribute.DAMAGE: return "AttributeDamage";
                    case Proto.Attribute.DODGE: return "AttributeDodge";
                    case Proto.Attribute.CRITICAL: return "AttributeCritical";
                    case Proto.Attribute.SPELL_DODGE: return "AttributeSpellDodge";
                    case Proto.Attribute.SPELL_CRITICAL: return "AttributeSpellCritical";

                    case Proto.Attribute.FIRE_RESIST: return "AttributeFireAffinity";
                    case Proto.Attribute.WATER_RESIST: return "AttributeWaterAffinity";
                    case Proto.Attribute.NATURE_RESIST: return "AttributeNatureAffinity";
                    case Proto.Attribute.METAL_RESIST: return "AttributeMetalAffinity";
                    case Proto.Attribute.LIGHT_RESIST: return "AttributeLightAffinity";
                }

                return "AttributeUnknown";
            }
        }

        /// <summary>
        /// Appends Short to the Name key, so DAMAGE gives AttributeDamageShort and an unlisted
        /// value gives AttributeUnknownShort.
        /// </summary>
        public string ShortName
        {
            get { return Name + "Short"; }
        }

        /// <summary>
        /// In ascending order, the combat stats come first, starting with damage, then strength,
        /// dexterity and intelligence, then the resists from metal to fire. Unlisted values get 0
        /// and so sort ahead of every listed one.
        /// </summary>
        public int SortIndex
        {
            get
            {
                switch (Type)
                {
                    case Proto.Attribute.DAMAGE: return 1;
                    case Proto.Attribute.ARMOR: return 2;
                    case Proto.Attribute.DEFENSE: return 3;
                    case Proto.Attribute.HIT_POINTS: return 4;
                    case Proto.Attribute.REGENERATION: return 5;
                    case Proto.Attribute.CRITICAL: return 6;
                    case Proto.Attribute.DODGE: return 7;
                    case Proto.Attribute.SPELL_CRITICAL: return 8;
                    case Proto.Attribute.SPELL_DODGE: return 9;

                    case Proto.Attribute.STRENGTH: return 10;
                    case Proto.Attribute.DEXTERITY: return 11;
                    case Proto.Attribute.INTELLIGENCE: return 12;

                    case Proto.Attribute.METAL_RESIST: return 13;
                    case Proto.Attribute.NATURE_RESIST: return 14;
                    case Proto.Attribute.LIGHT_RESIST: return 15;
                    case Proto.Attribute.WATER_RESIST: return 16;
                    case Proto.Attribute.FIRE_RESIST: return 17;
                }

                return 0;
            }
        }

        
        /// <summary>
        /// These instances are created once, when the class is initialized, and are shared by all
        /// users. Only the constructor sets Type, so each instance keeps its attribute for good.
        /// </summary>
        public static readonly Attribute Damage = new Attribute(Proto.Attribute.DAMAGE);
        public static readonly Attribute Armor = new Attribute(Proto.Attribute.ARMOR);
        public static readonly Attribute Defense = new Attribute(Proto.Attribute.DEFENSE);
        
        public static readonly Attribute HitPoints = new Attribute(Proto.Attribute.HIT_POINTS);
        public static readonly Attribute Regeneration = new Attribute(Proto.Attribute.REGENERATION);

        public static readonly Attribute Critical = new Attribute(Proto.Attribute.CRITICAL);
        public static readonly Attribute Dodge = new Attribute(Proto.Attribute.DODGE);
        public static readonly Attribute SpellCritical = new Attribute(Proto.Attribute.SPELL_CRITICAL);
        public static readonly Attribute SpellDodge = new Attribute(Proto.Attribute.SPELL_DODGE);

        public static readonly Attribute Strength = new Attribute(Proto.Attribute.STRENGTH);
        public static readonly Attribute Dexterity = new Attribute(Proto.Attribute.DEXTERITY);
        public static readonly Attribute Intelligence = new Attribute(Proto.Attribute.INTELLIGENCE);

        public static readonly Attribute MetalAffinity = new Attribute(Proto.Attribute.METAL_RESIST);
        public static readonly Attribute NatureAffinity = new Attribute(Proto.Attribute.NATURE_RESIST);
        public static readonly Attribute LightAffinity = new Attribute(Proto.Attribute.LIGHT_RESIST);
        public static readonly Attribute WaterAffinity = new Attribute(Proto.Attribute.WATER_RESIST);
        public static readonly Attribute FireAffinity = new Attribute(Proto.Attribute.FIRE_RESIST);
    }
}
