/*
 * Describes a purchasable product, plus a small TestGroup message, as protobuf-net contracts. A
 * Product points to content through packId and carries current and previous CurrencyAmount values,
 * a prices list, a baseOpen count with additionalOpenPrices, a time window held as two longs, and
 * level, spender, stock and single-purchase restrictions. TestGroup is just an index and outOf
 * pair, which Product holds by reference in testGroup. Each property is a bare accessor, so no
 * window, price or restriction is checked here. Members equal to their DefaultValue are left off
 * the wire and read back from the field initializers.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Proto
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Product")]
    public class Product : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Only BANK, GACHA, ITEMS and PACKAGES carry ProtoEnum names; the aliases below share
        /// their numbers, so Enum.Parse of any alias returns the shared value, and ToString on that
        /// value may return any name attached to it.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"Category")]
        public enum Category
        {
            [global::ProtoBuf.ProtoEnum(Name = @"BANK", Value = 0)]
            BANK = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"GACHA", Value = 1)]
            GACHA = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"ITEMS", Value = 2)]
            ITEMS = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"PACKAGES", Value = 3)]
            PACKAGES = 3,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            CURRENCY = BANK,
            /// <summary>
            /// Example: Emeralds, CURRENCY and BANK are all 0, so a product whose category field is
            /// absent compares equal to each of them.
            /// </summary>
            Emeralds = BANK,
            /// <summary>
            /// Ingots is the only alias for value 1.
            /// </summary>
            Ingots = GACHA,
            Item = ITEMS,
            PACKAGE = PACKAGES,
            /// <summary>
            /// PACKAGE and Package differ only in case, and both resolve to 3, the same as
            /// PACKAGES.
            /// </summary>
            Package = PACKAGES
        }

        /// <summary>
        /// NONE is 0 and is the default of spenderTypeRestriction, so a product that never sets the
        /// field decodes as NONE.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"SpenderType")]
        public enum SpenderType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"NONE", Value = 0)]
            NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"NONPAYING", Value = 1)]
            NONPAYING = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"PAYING", Value = 2)]
            PAYING = 2
        }

        /// <summary>
        /// CURRENCY is 0, so a product whose type field is absent reads as CURRENCY and as its
        /// alias Currency.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"Type")]
        public enum Type
        {
            [global::ProtoBuf.ProtoEnum(Name = @"CURRENCY", Value = 0)]
            CURRENCY = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"PACK", Value = 1)]
            PACK = 1,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Currency = CURRENCY
        }

        private int _id;
        private Product.Type _type;
        private Product.Category _category;
        private int _packId;
        /// <summary>
        /// Both CurrencyAmount references start as null and stay null when their fields are absent
        /// from the wire.
        /// </summary>
        private CurrencyAmount _currency;
        private CurrencyAmount _wasCurrency;
        /// <summary>
        /// startTime and endTime are 64-bit and default to 0, which is omitted on write, so an
        /// explicit 0 and an unset time read back the same.
        /// </summary>
        private long _startTime;
        private long _endTime;
        private string _name = "";
        private string _description = "";
        private int _assetId;
        private int _stickerAssetId;
        /// <summary>
        /// Readonly and allocated here like the other list, so callers add Price items in place and
        /// decoding appends to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Price> _prices = new global::System.Collections.Generic.List<Price>();
        private Color _color;
        private TestGroup _testGroup;
        private int _discountPercent;
        private int _minLevelRestriction;
        private int _maxLevelRestriction;
        private Product.SpenderType _spenderTypeRestriction;
        private bool _singlePurchase;
        private int _stockLimit;
        /// <summary>
        /// Initialized to 1 to match DefaultValue(1); a baseOpen of 1 is not written, and an absent
        /// field then reads back as 1, not 0.
        /// </summary>
        private int _baseOpen = 1;
        private readonly global::System.Collections.Generic.List<Price> _additionalOpenPrices = new global::System.Collections.Generic.List<Price>();
        private int _unseenVersion;
        private string _displayQuantity = "";
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Product.Type.CURRENCY)]
        public Product.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Uses tag 14 although it is declared second; the tag number, not this position, decides
        /// which encoded field fills it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"category", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Product.Category.BANK)]
        public Product.Category category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// A plain int with 0 omitted; nothing here checks it against type or resolves it to a
        /// Pack.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"packId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int packId
        {
            get { return _packId; }
            set { _packId = value; }
        }

        /// <summary>
        /// Nested CurrencyAmount under field 4, written only when not null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"currency", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CurrencyAmount currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// Kept independently of currency and discountPercent; this class derives none of the three
        /// from the others.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"wasCurrency", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CurrencyAmount wasCurrency
        {
            get { return _wasCurrency; }
            set { _wasCurrency = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"stickerAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int stickerAssetId
        {
            get { return _stickerAssetId; }
            set { _stickerAssetId = value; }
        }

        /// <summary>
        /// Each Price is its own length-delimited message under field 12, written in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, Name = @"prices", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Price> prices
        {
            get { return _prices; }
        }

        /// <summary>
        /// Nested Color message; null is the DefaultValue and produces no bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"color", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// When set, its index and outOf are encoded inside field 15; when null, nothing is
        /// written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"testGroup", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public TestGroup testGroup
        {
            get { return _testGroup; }
            set { _testGroup = value; }
        }

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"discountPercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int discountPercent
        {
            get { return _discountPercent; }
            set { _discountPercent = value; }
        }

        /// <summary>
        /// 0 is omitted; the setter does not compare this value with maxLevelRestriction, so any
        /// pair can be stored.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"minLevelRestriction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minLevelRestriction
        {
            get { return _minLevelRestriction; }
            set { _minLevelRestriction = value; }
        }

        /// <summary>
        /// Same handling as minLevelRestriction: a plain varint, with 0 left off the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"maxLevelRestriction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxLevelRestriction
        {
            get { return _maxLevelRestriction; }
            set { _maxLevelRestriction = value; }
        }

        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"spenderTypeRestriction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Product.SpenderType.NONE)]
        public Product.SpenderType spenderTypeRestriction
        {
            // Written unless it is NONE (0).
            get { return _spenderTypeRestriction; }
            set { _spenderTypeRestriction = value; }
        }

        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"singlePurchase", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool singlePurchase
        {
            // Written only when true.
            get { return _singlePurchase; }
            set { _singlePurchase = value; }
        }

        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"stockLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int stockLimit
        {
            // A stock limit of 0 is omitted, so a reader sees an explicit 0 and a missing field as
            // the same value.
            get { return _stockLimit; }
            set { _stockLimit = value; }
        }

        /// <summary>
        /// Example: with baseOpen 1 nothing is written for field 22, while baseOpen 3 is written as
        /// a one-byte varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"baseOpen", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)1)]
        public int baseOpen
        {
            get { return _baseOpen; }
            set { _baseOpen = value; }
        }

        [global::ProtoBuf.ProtoMember(23, Name = @"additionalOpenPrices", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Price> additionalOpenPrices
        {
            // Separate from prices under field 23; nothing here links its length to baseOpen.
            get { return _additionalOpenPrices; }
        }

        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"unseenVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int unseenVersion
        {
            // Plain varint with 0 omitted.
            get { return _unseenVersion; }
            set { _unseenVersion = value; }
        }

        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"displayQuantity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string displayQuantity
        {
            // Kept as text rather than a number, and an empty string is not written.
            get { return _displayQuantity; }
            set { _displayQuantity = value; }
        }
        /// <summary>
        /// protobuf-net calls this explicit IExtensible member to read extensionObject, or to
        /// create it when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A two-int message that Product refers to through testGroup; it carries no logic of its own.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TestGroup")]
    public class TestGroup : global::ProtoBuf.IExtensible
    {
        private int _index;
        private int _outOf;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int index
        {
            // 0 is the DefaultValue and is omitted; nothing here compares index with outOf.
            get { return _index; }
            set { _index = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"outOf", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int outOf
        {
            // Also omitted at 0, so an unset TestGroup decodes with both members at 0.
            get { return _outOf; }
            set { _outOf = value; }
        }
        /// <summary>
        /// Same lazy extension store as the other contracts, keeping undeclared fields across a
        /// decode and re-encode.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
