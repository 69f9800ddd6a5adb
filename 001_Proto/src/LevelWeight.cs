/*
 * Pairs an integer level with an integer weight as a protobuf message.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"LevelWeight")]
    public class LevelWeight : IExtensible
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
        /// A zero weight is omitted and reads back as zero, just like an entry where tag 2 never
        /// arrived.
        /// </summary>
        private int _weight;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"weight", DataFormat = DataFormat.TwosComplement)]
        public int weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private IExtension extensionObject;

        /// <summary>
        /// Fields with tags other than 1 and 2 are kept here and written back, so they survive a
        /// read and rewrite.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
