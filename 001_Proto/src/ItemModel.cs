/*
 * Defines one item model as a protobuf message: an integer id, a kind, display strings, asset ids,
 * level and class limits, tags, optional skill and equipment sub-messages, a slot type, per-rarity
 * variants, and a few numeric traits. protobuf-net reads and writes each property by its tag
 * number, so the numbers, not the property names, must stay fixed for stored data to load. Tags 3
 * and 4 are not declared, so any such fields in incoming data land in the extension object and are
 * written back unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
    [Serializable, ProtoContract(Name = @"ItemModel")]
    public class ItemModel : IExtensible
    {
        /// <summary>
        /// A zero id is omitted on the wire, so an item sent with id 0 and one sent with no id both
        /// read back as 0.
        /// </summary>
        private int _id;

        [DefaultValue(default(int))]
        [ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// This starts at EQUIPMENT to match the DefaultValue. An EQUIPMENT item writes no tag 2,
        /// and the reader relies on this initializer to restore it.
        /// </summary>
        private ItemModel.Type _type = ItemModel.Type.EQUIPMENT;

        [DefaultValue(ItemModel.Type.EQUIPMENT)]
        [ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public ItemModel.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The three strings start empty, and an unchanged string is not written. An absent one
        /// reads back as this starting value rather than null.
        /// </summary>
        private string _name = "";

        [DefaultValue("")]
        [ProtoMember(5, IsRequired = false, Name = @"name", DataFormat = DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _description = "";

        [DefaultValue("")]
        [ProtoMember(6, IsRequired = false, Name = @"description", DataFormat = DataFormat.Default)]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _details = "";

        [DefaultValue("")]
        [ProtoMember(7, IsRequired = false, Name = @"details", DataFormat = DataFormat.Default)]
        public string details
        {
            get { return _details; }
            set { _details = value; }
        }

        private int _assetId;

        [DefaultValue(default(int))]
        [ProtoMember(8, IsRequired = false, Name = @"assetId", DataFormat = DataFormat.TwosComplement)]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }

        private int _iconAssetId;

        [DefaultValue(default(int))]
        [ProtoMember(9, IsRequired = false, Name = @"iconAssetId", DataFormat = DataFormat.TwosComplement)]
        public int iconAssetId
        {
            get { return _iconAssetId; }
            set { _iconAssetId = value; }
        }

        private int _minLevel;

        [DefaultValue(default(int))]
        [ProtoMember(10, IsRequired = false, Name = @"minLevel", DataFormat = DataFormat.TwosComplement)]
        public int minLevel
        {
            get { return _minLevel; }
            set { _minLevel = value; }
        }

        /// <summary>
        /// The list is not packed, so each element is its own tag-11 varint: classIds [2, 5] goes
        /// out as two separate entries. Reading appends to this existing list.
        /// </summary>
        private readonly List<int> _classIds = new List<int>();

        [ProtoMember(11, Name = @"classIds", DataFormat = DataFormat.TwosComplement)]
        public List<int> classIds
        {
            get { return _classIds; }
        }

        /// <summary>
        /// Each string is a separate tag-12 entry, and duplicates are kept as given; an empty list
        /// writes nothing.
        /// </summary>
        private readonly List<string> _tags = new List<string>();

        [ProtoMember(12, Name = @"tags", DataFormat = DataFormat.Default)]
        public List<string> tags
        {
            get { return _tags; }
        }

        /// <summary>
        /// Skill and equipment are independent nullable sub-messages, and null writes nothing.
        /// Neither is tied to the type field in this class, so both, one or none may be set.
        /// </summary>
        private Skill _skill = null;

        [DefaultValue(null)]
        [ProtoMember(13, IsRequired = false, Name = @"skill", DataFormat = DataFormat.Default)]
        public Skill skill
        {
            get { return _skill; }
            set { _skill = value; }
        }

        private Equipment _equipment = null;

        [DefaultValue(null)]
        [ProtoMember(14, IsRequired = false, Name = @"equipment", DataFormat = DataFormat.Default)]
        public Equipment equipment
        {
            get { return _equipment; }
            set { _equipment = value; }
        }

        private ItemSlotType _slotType;

        [DefaultValue(ItemSlotType.NONE_IST)]
        [ProtoMember(15, IsRequired = false, Name = @"slotType", DataFormat = DataFormat.TwosComplement)]
        public ItemSlotType slotType
        {
            get { return _slotType; }
            set { _slotType = value; }
        }

        private readonly List<ItemModelRarity> _rarities = new List<ItemModelRarity>();

        [ProtoMember(16, Name = @"rarities", DataFormat = DataFormat.Default)]
        public List<ItemModelRarity> rarities
        {
            get { return _rarities; }
        }

        private Element _affinity;

        [DefaultValue(Element.NONE)]
        [ProtoMember(17, IsRequired = false, Name = @"affinity", DataFormat = DataFormat.TwosComplement)]
        public Element affinity
        {
            get { return _affinity; }
            set { _affinity = value; }
        }

        private bool _stackable;

        [DefaultValue(default(bool))]
        [ProtoMember(18, IsRequired = false, Name = @"stackable", DataFormat = DataFormat.Default)]
        public bool stackable
        {
            get { return _stackable; }
            set { _stackable = value; }
        }

        private int _packWeight;

        [DefaultValue(default(int))]
        [ProtoMember(19, IsRequired = false, Name = @"packWeight", DataFormat = DataFormat.TwosComplement)]
        public int packWeight
        {
            get { return _packWeight; }
            set { _packWeight = value; }
        }

        /// <summary>
        /// A zero rating is left off the wire and reads back as zero.
        /// </summary>
        private double _baseRating;

        [DefaultValue(default(double))]
        [ProtoMember(20, IsRequired = false, Name = @"baseRating", DataFormat = DataFormat.TwosComplement)]
        public double baseRating
        {
            get { return _baseRating; }
            set { _baseRating = value; }
        }

        [ProtoContract(Name = @"Type")]
        public enum Type
        {
            [ProtoEnum(Name = @"EQUIPMENT", Value = 0)] EQUIPMENT = 0,
            [ProtoEnum(Name = @"SKILL", Value = 1)] SKILL = 1,
            [ProtoEnum(Name = @"SUBSTANCE", Value = 2)] SUBSTANCE = 2,
            [ProtoEnum(Name = @"KEY", Value = 3)] KEY = 3,
            [ProtoEnum(Name = @"POTION", Value = 4)] POTION = 4,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Equipment = EQUIPMENT,
            Skill = SKILL,
            Substance = SUBSTANCE,
            Key = KEY,
            Potion = POTION
        }

        private IExtension extensionObject;

        /// <summary>
        /// Returns the holder for fields with undeclared tags such as 3 and 4. With createIfMissing
        /// false, it hands back the current field, which stays null until something has been
        /// stored.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
