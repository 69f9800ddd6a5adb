/*
 * Describes one equipment slot as a protobuf message: an integer id, the slot's position from the
 * nested Type enum, and the item slot types it accepts. The Type enum gives each position one wire
 * name and number, and many extra C# names map to the same numbers. Only the number is written, so
 * any alias used in code round-trips as its shared value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"Slot")]
    public class Slot : IExtensible
    {
        private int _id;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// This starts at NONE to match the DefaultValue. A NONE slot writes no tag 2, and a reader
        /// gets NONE from this initializer when the tag is missing.
        /// </summary>
        private Slot.Type _type = Slot.Type.NONE;

        [DefaultValue(Slot.Type.NONE)]
        [ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public Slot.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The list is not packed, so each accepted item slot type is written as its own tag-3
        /// varint. An empty list writes nothing and reads back empty.
        /// </summary>
        private readonly List<ItemSlotType> _itemTypes = new List<ItemSlotType>();

        [ProtoMember(3, Name = @"itemTypes", DataFormat = DataFormat.TwosComplement)]
        public List<ItemSlotType> itemTypes
        {
            get { return _itemTypes; }
        }

        [ProtoContract(Name = @"Type")]
        public enum Type
        {
            [ProtoEnum(Name = @"NONE", Value = 0)] NONE = 0,
            [ProtoEnum(Name = @"HEAD", Value = 1)] HEAD = 1,
            [ProtoEnum(Name = @"BODY", Value = 2)] BODY = 2,
            [ProtoEnum(Name = @"LEFT_HAND", Value = 3)] LEFT_HAND = 3,
            [ProtoEnum(Name = @"RIGHT_HAND", Value = 4)] RIGHT_HAND = 4,
            [ProtoEnum(Name = @"HANDS", Value = 5)] HANDS = 5,
            [ProtoEnum(Name = @"FEET", Value = 6)] FEET = 6,
            [ProtoEnum(Name = @"RING", Value = 7)] RING = 7,
            [ProtoEnum(Name = @"NECKLACE", Value = 8)] NECKLACE = 8,
            [ProtoEnum(Name = @"POTION_1", Value = 9)] POTION_1 = 9,
            [ProtoEnum(Name = @"POTION_2", Value = 10)] POTION_2 = 10,
            [ProtoEnum(Name = @"POTION_3", Value = 11)] POTION_3 = 11,
            [ProtoEnum(Name = @"POTION_4", Value = 12)] POTION_4 = 12,
            [ProtoEnum(Name = @"POTION_5", Value = 13)] POTION_5 = 13,
            [ProtoEnum(Name = @"POTION_6", Value = 14)] POTION_6 = 14,
            [ProtoEnum(Name = @"SKILL_1", Value = 15)] SKILL_1 = 15,
            [ProtoEnum(Name = @"SKILL_2", Value = 16)] SKILL_2 = 16,
            [ProtoEnum(Name = @"SKILL_3", Value = 17)] SKILL_3 = 17,
            [ProtoEnum(Name = @"SKILL_4", Value = 18)] SKILL_4 = 18,
            [ProtoEnum(Name = @"SKILL_5", Value = 19)] SKILL_5 = 19,
            /// <summary>
            /// PLAYER_HAT through PLAYER_ANIMATIONS, numbers 20 to 25, have no aliases below.
            /// </summary>
            [ProtoEnum(Name = @"PLAYER_HAT", Value = 20)] PLAYER_HAT = 20,
            [ProtoEnum(Name = @"PLAYER_MASK", Value = 21)] PLAYER_MASK = 21,
            [ProtoEnum(Name = @"PLAYER_WINGS", Value = 22)] PLAYER_WINGS = 22,
            [ProtoEnum(Name = @"PLAYER_SHIRT", Value = 23)] PLAYER_SHIRT = 23,
            [ProtoEnum(Name = @"PLAYER_PANTS", Value = 24)] PLAYER_PANTS = 24,
            [ProtoEnum(Name = @"PLAYER_ANIMATIONS", Value = 25)] PLAYER_ANIMATIONS = 25,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            SlotTypeHead = HEAD,
            Armor1HandedHead = HEAD,
            SlotTypeBody = BODY,
            Armor1HandedBody = BODY,
            SlotTypeHandLeft = LEFT_HAND,
            Weapon1HandedSecondary = LEFT_HAND,
            SlotTypeHandRight = RIGHT_HAND,
            Weapon1HandedPrimary = RIGHT_HAND,
            SlotTypeHands = HANDS,
            Armor1HandedHands = HANDS,
            SlotTypeFeet = FEET,
            Armor1HandedFeet = FEET,
            SlotTypeAccessory2 = RING,
            JewelryRing = RING,
            SlotTypeAccessory1 = NECKLACE,
            JewelryNecklace = NECKLACE,
            POTION1 = POTION_1,
            Potion1 = POTION_1,
            HEALTH_POTION = POTION_1,
            EQUIP_MED_POTION = POTION_1,
            Consumable1HandedPotionStandardHealth = POTION_1,
            POTION2 = POTION_2,
            Potion2 = POTION_2,
            ABILITY_POTION = POTION_2,
            EQUIP_LRG_POTION = POTION_2,
            Consumable1HandedPotionStandardPower = POTION_2,
            POTION3 = POTION_3,
            Potion3 = POTION_3,
            ABILITY_COOLDOWN_POTION = POTION_3,
            EQUIP_MEGA_POTION = POTION_3,
            Consumable1HandedPotionStandardMagicka = POTION_3,
            /// <summary>
            /// The exotic potion names take POTION_4 through POTION_6, which have no other aliases,
            /// while POTION_1 through POTION_3 carry the standard names.
            /// </summary>
            Consumable1HandedPotionExoticHealth = POTION_4,
            Consumable1HandedPotionExoticPower = POTION_5,
            Consumable1HandedPotionExoticMagicka = POTION_6,
            S_1 = SKILL_1,
            ACTIVE1 = SKILL_1,
            SlotTypeActiveSkillChoice1 = SKILL_1,
            SkillActive1 = SKILL_1,
            S_2 = SKILL_2,
            ACTIVE2 = SKILL_2,
            SlotTypeActiveSkillChoice2 = SKILL_2,
            SkillActive2 = SKILL_2,
            S_3 = SKILL_3,
            ACTIVE3 = SKILL_3,
            SlotTypeActiveSkillChoice3 = SKILL_3,
            SkillActive3 = SKILL_3,
            S_4 = SKILL_4,
            ACTIVE4 = SKILL_4,
            SlotTypeActiveSkillChoice4 = SKILL_4,
            /// <summary>
            /// SkillPassive1 and SkillPassive2 share 18 and 19 with SKILL_4, SKILL_5, ACTIVE4 and
            /// ACTIVE5. Code therefore cannot tell a passive from an active choice by value.
            /// </summary>
            SkillPassive1 = SKILL_4,
            S_5 = SKILL_5,
            ACTIVE5 = SKILL_5,
            SlotTypeActiveSkillChoice5 = SKILL_5,
            SkillPassive2 = SKILL_5
        }

        private IExtension extensionObject;

        /// <summary>
        /// Holds fields with tags other than 1, 2 and 3. The store is created on first use when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
