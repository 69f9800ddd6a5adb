/*
 * Ties an integer level to an Int32Range quantity as a protobuf message, with the range sent as a
 * nested sub-message.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"LevelQuantity")]
    public class LevelQuantity : IExtensible
    {
        private int _level;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        /// <summary>
        /// The range is null by default and not written when null. A message without tag 2 leaves
        /// it null, so callers must check before using it.
        /// </summary>
        private Int32Range _quantity = null;

        [DefaultValue(null)]
        [ProtoMember(2, IsRequired = false, Name = @"quantity", DataFormat = DataFormat.Default)]
        public Int32Range quantity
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
