/*
 * Pairs a rarity and an attribute with a double factor as one protobuf message, which Equipment
 * holds in a list.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"EquipmentAttribute")]
    public class EquipmentAttribute : IExtensible
    {
        /// <summary>
        /// NONE is 0 and matches the DefaultValue, so it is not written, and a reader gets it back
        /// from this initializer when tag 1 is missing.
        /// </summary>
        private ItemModelRarity.Type _rarity = ItemModelRarity.Type.NONE;

        [DefaultValue(ItemModelRarity.Type.NONE)]
        [ProtoMember(1, IsRequired = false, Name = @"rarity", DataFormat = DataFormat.TwosComplement)]
        public ItemModelRarity.Type rarity
        {
            get { return _rarity; }
            set { _rarity = value; }
        }

        private Attribute _attribute;

        [DefaultValue(Attribute.STRENGTH)]
        [ProtoMember(2, IsRequired = false, Name = @"attribute", DataFormat = DataFormat.TwosComplement)]
        public Attribute attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        /// <summary>
        /// A factor of zero is left off the wire and reads back as zero.
        /// </summary>
        private double _factor;

        [DefaultValue(default(double))]
        [ProtoMember(3, IsRequired = false, Name = @"factor", DataFormat = DataFormat.TwosComplement)]
        public double factor
        {
            get { return _factor; }
            set { _factor = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Fields with tags other than 1 to 3 are kept in the extension object and written back on
        /// serialization. The object is created on first need only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
