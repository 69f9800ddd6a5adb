/*
 * Carries one integer bonus weight tied to one integer character class as a protobuf message,
 * which PackSubentry keeps in a list.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"CharacterBonusWeight")]
    public class CharacterBonusWeight : IExtensible
    {
        private int _characterClass;

        /// <summary>
        /// Zero is the default and is never written, and a missing tag reads back as zero, so a
        /// class of 0 and an absent class look the same.
        /// </summary>
        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"characterClass", DataFormat = DataFormat.TwosComplement)]
        public int characterClass
        {
            get { return _characterClass; }
            set { _characterClass = value; }
        }

        private int _bonusWeight;

        [DefaultValue(default(int))]
        [ProtoMember(2, IsRequired = false, Name = @"bonusWeight", DataFormat = DataFormat.TwosComplement)]
        public int bonusWeight
        {
            get { return _bonusWeight; }
            set { _bonusWeight = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
