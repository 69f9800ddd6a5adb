/*
 * Pairs a rarity with an integer count as a protobuf message. Both fields are written as varints,
 * and each is left out when it equals its DefaultValue. A reader that finds a field missing keeps
 * the value the object already holds.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SpellUnlockRequirement")]
    public class SpellUnlockRequirement : global::ProtoBuf.IExtensible
    {
        public SpellUnlockRequirement() {}
        
        private ItemModelRarity.Type _rarity;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ItemModelRarity.Type.NONE)]
        public ItemModelRarity.Type rarity
        {
            get { return _rarity; }
            set { _rarity = value; }
        }
        /// <summary>
        /// requiredSpells is a plain varint, not zigzag, so 3 takes one byte while any negative
        /// count takes ten.
        /// </summary>
        private int _requiredSpells;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"requiredSpells", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int requiredSpells
        {
            get { return _requiredSpells; }
            set { _requiredSpells = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
