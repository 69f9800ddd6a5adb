/*
 * Describes one rarity variant of an item model as a protobuf message, with its own icon and asset
 * ids, name and description. ItemModel keeps a list of these, and EquipmentAttribute reuses the
 * nested Type enum. Tag 5 is not declared, so such data is kept in the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"ItemModelRarity")]
    public class ItemModelRarity : IExtensible
    {
        /// <summary>
        /// There is no initializer, but NONE is 0, so the language default matches the DefaultValue
        /// and a missing tag 1 reads as NONE.
        /// </summary>
        private ItemModelRarity.Type _rarity;

        [DefaultValue(ItemModelRarity.Type.NONE)]
        [ProtoMember(1, IsRequired = false, Name = @"rarity", DataFormat = DataFormat.TwosComplement)]
        public ItemModelRarity.Type rarity
        {
            get { return _rarity; }
            set { _rarity = value; }
        }

        private int _iconAssetId;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"iconAssetId", DataFormat = DataFormat.TwosComplement)]
        public int iconAssetId
        {
            get { return _iconAssetId; }
            set { _iconAssetId = value; }
        }

        private int _assetId;

        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, Name = @"assetId", DataFormat = DataFormat.TwosComplement)]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }

        /// <summary>
        /// Both strings start empty and are not written while they stay unchanged.
        /// </summary>
        private string _name = "";

        [DefaultValue("")]
        [ProtoMember(4, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _description = "";

        [DefaultValue("")]
        [ProtoMember(6, IsRequired = false, Name = @"description", DataFormat = DataFormat.Default)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [ProtoContract(Name = @"Type")]
        public enum Type
        {
            [ProtoEnum(Name = @"NONE", Value = 0)] NONE = 0,
            [ProtoEnum(Name = @"COMMON", Value = 1)] COMMON = 1,
            [ProtoEnum(Name = @"UNCOMMON", Value = 2)] UNCOMMON = 2,
            [ProtoEnum(Name = @"RARE", Value = 3)] RARE = 3,
            [ProtoEnum(Name = @"EXOTIC", Value = 4)] EXOTIC = 4,
            [ProtoEnum(Name = @"LEGENDARY", Value = 5)] LEGENDARY = 5,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Model = NONE,
            Common = COMMON,
            Uncommon = UNCOMMON,
            Rare = RARE,
            Exotic = EXOTIC,
            Legendary = LEGENDARY,
            One = COMMON,
            Two = UNCOMMON,
            Three = RARE,
            Four = EXOTIC,
            Five = LEGENDARY
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
