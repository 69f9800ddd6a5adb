/*
 * Describes one entry inside a Pack as a protobuf-net contract. Three nested enums select how the
 * entry is picked (Type), what it grants (RewardType) and how levels are assigned (LevelType).
 * Scalar settings such as weight, count, rarity, currency and shieldHours sit beside get-only
 * lists of level weights, bonus weights, item ids, tags, level mappings, level quantities and
 * nested PackSubentry records. Nothing in the class ties these fields to one another or checks
 * them against rewardType or levelType. Members equal to their DefaultValue are omitted on write
 * and fall back to the field initializers on read.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Proto
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PackEntry")]
    public class PackEntry : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// DELTA_MAPPING is 0, which is also the default of levelType, so an entry that never sets
        /// the field decodes as DELTA_MAPPING.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"LevelType")]
        public enum LevelType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"DELTA_MAPPING", Value = 0)]
            DELTA_MAPPING = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"EXPLICIT_MAPPING", Value = 1)]
            EXPLICIT_MAPPING = 1
        }

        /// <summary>
        /// The numbers 0 to 4 are what travel on the wire, so renumbering the named members would
        /// change how existing encoded entries decode.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"RewardType")]
        public enum RewardType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"EXPLICIT", Value = 0)]
            EXPLICIT = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"TAGGED", Value = 1)]
            TAGGED = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"CURRENCY", Value = 2)]
            CURRENCY = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"SUBENTRY", Value = 3)]
            SUBENTRY = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"SHIELD", Value = 4)]
            SHIELD = 4,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Currency = CURRENCY,
            /// <summary>
            /// Because Currency and Win share the value 2 with CURRENCY, comparisons cannot tell
            /// the three apart, a switch cannot list two of them as separate cases, and ToString on
            /// 2 may return any of the three names.
            /// </summary>
            Win = CURRENCY
        }

        /// <summary>
        /// GUARANTEED is 0, so it is the value of a new entry and of any encoded entry whose type
        /// field is absent.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"Type")]
        public enum Type
        {
            [global::ProtoBuf.ProtoEnum(Name = @"GUARANTEED", Value = 0)]
            GUARANTEED = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"WEIGHTED", Value = 1)]
            WEIGHTED = 1,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Currency = GUARANTEED
        }

        private int _id;
        private PackEntry.Type _type;
        /// <summary>
        /// Every list field here is readonly and allocated inline, so its getter does not return
        /// null and decoding appends to the existing instance.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LevelWeight> _levelWeights = new global::System.Collections.Generic.List<LevelWeight>();
        private int _weight;
        private readonly global::System.Collections.Generic.List<CharacterBonusWeight> _bonusWeight = new global::System.Collections.Generic.List<CharacterBonusWeight>();
        private int _count;
        private PackEntry.RewardType _rewardType;
        /// <summary>
        /// Encoded packed under field 8: the ids go out as one length-delimited run of varints
        /// instead of one tag per id.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _itemIds = new global::System.Collections.Generic.List<int>();
        private readonly global::System.Collections.Generic.List<string> _includeTags = new global::System.Collections.Generic.List<string>();
        private readonly global::System.Collections.Generic.List<string> _excludeTags = new global::System.Collections.Generic.List<string>();
        private bool _allowDuplicates;
        private ItemModelRarity.Type _rarity;
        private PackEntry.LevelType _levelType;
        private int _levelDelta;
        private int _levelDeltaCap;
        private readonly global::System.Collections.Generic.List<LevelMapping> _levels = new global::System.Collections.Generic.List<LevelMapping>();
        private Currency _currency;
        /// <summary>
        /// Reference type with no initializer: quantity stays null until it is set or decoded, and
        /// null is also its DefaultValue, so nothing is written for it.
        /// </summary>
        private Int32Range _quantity;
        private readonly global::System.Collections.Generic.List<LevelQuantity> _levelQuantities = new global::System.Collections.Generic.List<LevelQuantity>();
        private string _name = "";
        private int _iconId;
        private readonly global::System.Collections.Generic.List<PackSubentry> _subentries = new global::System.Collections.Generic.List<PackSubentry>();
        private int _capacity;
        private bool _ignoreClassFavouring;
        private string _description = "";
        private bool _specific;
        private int _previewIconId;
        private int _shieldHours;
        /// <summary>
        /// Store for fields with numbers this contract does not declare, created on demand by
        /// GetExtensionObject.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Written as a varint of the enum value, except that GUARANTEED (0) is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(PackEntry.Type.GUARANTEED)]
        public PackEntry.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"levelWeights", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LevelWeight> levelWeights
        {
            get { return _levelWeights; }
        }

        /// <summary>
        /// 0 is the DefaultValue and is not written, so a weight of 0 and a missing weight decode
        /// the same way.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        [global::ProtoBuf.ProtoMember(5, Name = @"bonusWeight", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<CharacterBonusWeight> bonusWeight
        {
            get { return _bonusWeight; }
        }

        /// <summary>
        /// 0 is omitted like the other int defaults, and nothing here bounds count against itemIds
        /// or capacity.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"rewardType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(PackEntry.RewardType.EXPLICIT)]
        public PackEntry.RewardType rewardType
        {
            get { return _rewardType; }
            set { _rewardType = value; }
        }

        /// <summary>
        /// TwosComplement on an int means a plain varint: ids from 0 to 127 take one byte, larger
        /// positive ids up to five, and a negative id takes ten because it is sign-extended to 64
        /// bits.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"itemIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
        public global::System.Collections.Generic.List<int> itemIds
        {
            get { return _itemIds; }
        }

        [global::ProtoBuf.ProtoMember(9, Name = @"includeTags", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> includeTags
        {
            get { return _includeTags; }
        }

        [global::ProtoBuf.ProtoMember(10, Name = @"excludeTags", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> excludeTags
        {
            get { return _excludeTags; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"allowDuplicates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool allowDuplicates
        {
            get { return _allowDuplicates; }
            set { _allowDuplicates = value; }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ItemModelRarity.Type.NONE)]
        public ItemModelRarity.Type rarity
        {
            get { return _rarity; }
            set { _rarity = value; }
        }

        /// <summary>
        /// Fields are identified on the wire by tag number, not by declaration order: this member
        /// is 25 although it is declared between 12 and 13, and changing any tag would make
        /// existing data decode into the wrong member.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"levelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(PackEntry.LevelType.DELTA_MAPPING)]
        public PackEntry.LevelType levelType
        {
            get { return _levelType; }
            set { _levelType = value; }
        }

        /// <summary>
        /// Plain varint, so a negative delta such as -1 costs ten bytes, while 0 is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"levelDelta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int levelDelta
        {
            get { return _levelDelta; }
            set { _levelDelta = value; }
        }

        /// <summary>
        /// A cap of 0 is the DefaultValue and is not written, so a reader cannot tell an explicit 0
        /// from an absent field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"levelDeltaCap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int levelDeltaCap
        {
            get { return _levelDeltaCap; }
            set { _levelDeltaCap = value; }
        }

        [global::ProtoBuf.ProtoMember(13, Name = @"levels", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LevelMapping> levels
        {
            get { return _levels; }
        }

        /// <summary>
        /// Written unless it equals Currency.STANDARD; when the field is absent, _currency keeps
        /// the enum's zero value from its implicit initializer.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Currency.STANDARD)]
        public Currency currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// A nested Int32Range message under field 15, written only when it is not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"quantity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Int32Range quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        [global::ProtoBuf.ProtoMember(16, Name = @"levelQuantities", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LevelQuantity> levelQuantities
        {
            // Holds LevelQuantity messages beside the single quantity range; the class does not
            // choose between them.
            get { return _levelQuantities; }
        }

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int iconId
        {
            get { return _iconId; }
            set { _iconId = value; }
        }

        /// <summary>
        /// Each element is a nested PackSubentry message written length-delimited under field 19.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, Name = @"subentries", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PackSubentry> subentries
        {
            get { return _subentries; }
        }

        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int capacity
        {
            get { return _capacity; }
            set { _capacity = value; }
        }

        /// <summary>
        /// Written only when true; false is the DefaultValue.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"ignoreClassFavouring", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool ignoreClassFavouring
        {
            get { return _ignoreClassFavouring; }
            set { _ignoreClassFavouring = value; }
        }

        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"specific", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool specific
        {
            get { return _specific; }
            set { _specific = value; }
        }

        /// <summary>
        /// DefaultValue((int)0) is the same value as default(int), so an icon id of 0 is omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"previewIconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)0)]
        public int previewIconId
        {
            get { return _previewIconId; }
            set { _previewIconId = value; }
        }

        /// <summary>
        /// Field numbers 1 through 28 are all taken in this message, so a new member needs 29 or
        /// higher.
        /// </summary>
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"shieldHours", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int shieldHours
        {
            get { return _shieldHours; }
            set { _shieldHours = value; }
        }
        /// <summary>
        /// Same explicit IExtensible pattern as in Pack: protobuf-net calls it to read or lazily
        /// create extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
