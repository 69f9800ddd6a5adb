/*
 * Records a double value for one attribute at one integer level as a protobuf message, keeping any
 * fields it does not declare in its extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"EquipmentAttributeLevel")]
    public class EquipmentAttributeLevel : IExtensible
    {
        /// <summary>
        /// There is no initializer, so a missing tag 1 leaves the enum's zero value.
        /// </summary>
        private Attribute _attribute;

        [DefaultValue(Attribute.STRENGTH)]
        [ProtoMember(1, IsRequired = false, Name = @"attribute", DataFormat = DataFormat.TwosComplement)]
        public Attribute attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        /// <summary>
        /// Level and value are omitted when zero, so a level-0 entry and one that never sent its
        /// level read back the same.
        /// </summary>
        private int _level;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        private double _value;

        [DefaultValue(default(double))]
        [ProtoMember(3, IsRequired = false, Name = @"value", DataFormat = DataFormat.TwosComplement)]
        public double value
        {
            get { return _value; }
            set { _value = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
