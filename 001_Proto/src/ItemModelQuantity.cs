/*
 * Pairs an item model id with a count as a protobuf message; ItemModelQuantityList carries a list
 * of these.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"ItemModelQuantity")]
    public class ItemModelQuantity : IExtensible
    {
        private int _modelId;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"modelId", DataFormat = DataFormat.TwosComplement)]
        public int modelId
        {
            get { return _modelId; }
            set { _modelId = value; }
        }

        /// <summary>
        /// Zero is the default and is not written, so a zero quantity cannot be told from an absent
        /// one. Under TwosComplement, a negative value goes out as a ten-byte varint.
        /// </summary>
        private int _quantity;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"quantity", DataFormat = DataFormat.TwosComplement)]
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
