/*
 * Holds optional effects of a story step as a protobuf message: three int settings and one bool.
 * Each int starts at -1, the same as its DefaultValue, so -1 is never written and an absent field
 * reads back as -1. A value of 0 is therefore a real setting and costs two bytes on the wire.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepActions")]
    public class StoryStepActions : global::ProtoBuf.IExtensible
    {
        public StoryStepActions() {}
        
        /// <summary>
        /// Values are plain varints, not zigzag, so a negative other than -1, such as -5, is
        /// written as a one-byte key plus a ten-byte varint.
        /// </summary>
        private int _reshuffleBoardSeed = -1;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reshuffleBoardSeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int reshuffleBoardSeed
        {
            get { return _reshuffleBoardSeed; }
            set { _reshuffleBoardSeed = value; }
        }
        private int _addPlayerDefensePercent = -1;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addPlayerDefensePercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int addPlayerDefensePercent
        {
            get { return _addPlayerDefensePercent; }
            set { _addPlayerDefensePercent = value; }
        }
        private int _addPlayerSpellPoints = -1;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"addPlayerSpellPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)-1)]
        public int addPlayerSpellPoints
        {
            get { return _addPlayerSpellPoints; }
            set { _addPlayerSpellPoints = value; }
        }
        /// <summary>
        /// createCharacter is written, as varint 1, only when true; false is the default and is
        /// left out.
        /// </summary>
        private bool _createCharacter;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"createCharacter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool createCharacter
        {
            get { return _createCharacter; }
            set { _createCharacter = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
