/*
 * Describes an equipment item's kind and its list of attribute entries as a protobuf message,
 * which ItemModel embeds as its equipment field. The kind is written as its integer value, and
 * attributes writes one EquipmentAttribute sub-message per element. Fields whose tags this class
 * lacks are held in the extension object, so they survive a read and rewrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"Equipment")]
    public class Equipment : IExtensible
    {
        /// <summary>
        /// This initializer matches the DefaultValue below, so an ARMOR item writes no tag 1, and a
        /// reader gets ARMOR back from this starting value when the tag is absent.
        /// </summary>
        private Equipment.Type _type = Equipment.Type.ARMOR;

        [DefaultValue(Equipment.Type.ARMOR)]
        [ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public Equipment.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The list is get-only, so protobuf-net fills it by adding to this instance; reading into
        /// an object that already holds entries appends to them.
        /// </summary>
        private readonly List<EquipmentAttribute> _attributes = new List<EquipmentAttribute>();

        [ProtoMember(2, Name = @"attributes", DataFormat = DataFormat.Default)]
        public List<EquipmentAttribute> attributes
        {
            get { return _attributes; }
        }

        [ProtoContract(Name = @"Type")]
        public enum Type
        {
            [ProtoEnum(Name = @"ARMOR", Value = 0)] ARMOR = 0,
            [ProtoEnum(Name = @"BLADE_1H", Value = 1)] BLADE_1H = 1,
            [ProtoEnum(Name = @"BLADE_2H", Value = 2)] BLADE_2H = 2,
            [ProtoEnum(Name = @"AXE_1H", Value = 3)] AXE_1H = 3,
            [ProtoEnum(Name = @"AXE_2H", Value = 4)] AXE_2H = 4,
            [ProtoEnum(Name = @"SCEPTRE", Value = 7)] SCEPTRE = 7,
            [ProtoEnum(Name = @"HAMMER_1H", Value = 8)] HAMMER_1H = 8,
            [ProtoEnum(Name = @"HAMMER_2H", Value = 9)] HAMMER_2H = 9,
            [ProtoEnum(Name = @"SHIELD", Value = 10)] SHIELD = 10,
            [ProtoEnum(Name = @"RING", Value = 11)] RING = 11,
            [ProtoEnum(Name = @"NECKLACE", Value = 12)] NECKLACE = 12,
            [ProtoEnum(Name = @"STAFF", Value = 13)] STAFF = 13,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            MeleeWeapon = BLADE_1H,
            MeleeWeapon2H = BLADE_2H,
            RangedWeapon = AXE_1H,
            RangedWeapon2H = AXE_2H,
            MeleeOffHand = SHIELD,
            RangedOffHand = HAMMER_1H,
            SpellWeapon = STAFF,
            SpellOffHand = SCEPTRE
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
