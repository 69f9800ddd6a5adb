/*
 * Maps a level to an item level as a pair of integers in a protobuf message.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"LevelMapping")]
    public class LevelMapping : IExtensible
    {
        /// <summary>
        /// Both fields default to zero and are omitted when zero. So a mapping from level 0 reads
        /// back the same whether or not tag 1 was sent.
        /// </summary>
        private int _level;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        private int _itemLevel;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"itemLevel", DataFormat = DataFormat.TwosComplement)]
        public int itemLevel
        {
            get { return _itemLevel; }
            set { _itemLevel = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
