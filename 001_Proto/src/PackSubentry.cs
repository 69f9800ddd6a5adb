/*
 * Describes one entry of a pack as a protobuf message: an id, name and weight, per-class bonus
 * weights, a reward type of EXPLICIT or TAGGED, explicit item ids, include and exclude tag lists,
 * and a duplicate flag. The class holds data only and checks no link between these values, such as
 * whether itemIds is filled for EXPLICIT. Tag 3 is not declared, so such fields go to the
 * extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"PackSubentry")]
    public class PackSubentry : IExtensible
    {
        private int _id;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name = "";

        [DefaultValue("")]
        [ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _weight;

        [DefaultValue(default(int))]
        [ProtoMember(4, IsRequired = false, Name = @"weight", DataFormat = DataFormat.TwosComplement)]
        public int weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// Each element is written as its own tag-5 CharacterBonusWeight sub-message, and two
        /// entries for the same class are kept as separate items.
        /// </summary>
        private readonly List<CharacterBonusWeight> _bonusWeights = new List<CharacterBonusWeight>();

        [ProtoMember(5, Name = @"bonusWeights", DataFormat = DataFormat.Default)]
        public List<CharacterBonusWeight> bonusWeights
        {
            get { return _bonusWeights; }
        }

        /// <summary>
        /// This starts at EXPLICIT to match the DefaultValue, so an EXPLICIT entry writes no tag 6
        /// and reads back as EXPLICIT.
        /// </summary>
        private PackSubentry.RewardType _rewardType = PackSubentry.RewardType.EXPLICIT;

        [DefaultValue(PackSubentry.RewardType.EXPLICIT)]
        [ProtoMember(6, IsRequired = false, Name = @"rewardType", DataFormat = DataFormat.TwosComplement)]
        public PackSubentry.RewardType rewardType
        {
            get { return _rewardType; }
            set { _rewardType = value; }
        }

        /// <summary>
        /// The list is packed: all ids go out as one length-prefixed block of varints under tag 7,
        /// not one tag per element. For example, [4, 9] becomes one tag, a length of 2, then the
        /// bytes 4 and 9.
        /// </summary>
        private readonly List<int> _itemIds = new List<int>();

        [ProtoMember(7, Name = @"itemIds", DataFormat = DataFormat.TwosComplement, Options = MemberSerializationOptions.Packed)]
        public List<int> itemIds
        {
            get { return _itemIds; }
        }

        /// <summary>
        /// Both tag lists are plain repeated strings, one entry per element, and empty lists write
        /// nothing.
        /// </summary>
        private readonly List<string> _includeTags = new List<string>();

        [ProtoMember(8, Name = @"includeTags", DataFormat = DataFormat.Default)]
        public List<string> includeTags
        {
            get { return _includeTags; }
        }

        private readonly List<string> _excludeTags = new List<string>();

        [ProtoMember(9, Name = @"excludeTags", DataFormat = DataFormat.Default)]
        public List<string> excludeTags
        {
            get { return _excludeTags; }
        }

        /// <summary>
        /// A false flag is omitted and reads back as false.
        /// </summary>
        private bool _allowDuplicates;

        [DefaultValue(default(bool))]
        [ProtoMember(10, IsRequired = false, Name = @"allowDuplicates", DataFormat = DataFormat.Default)]
        public bool allowDuplicates
        {
            get { return _allowDuplicates; }
            set { _allowDuplicates = value; }
        }

        [ProtoContract(Name = @"RewardType")]
        public enum RewardType
        {
            [ProtoEnum(Name = @"EXPLICIT", Value = 0)] EXPLICIT = 0,
            [ProtoEnum(Name = @"TAGGED", Value = 1)] TAGGED = 1,
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
