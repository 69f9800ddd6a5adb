/*
 * Describes one story section as a protobuf message: scalar settings such as the asset, the
 * location and several flags, plus repeated fields for the following section ids, the characters
 * and the section's steps. Sections and steps refer to one another only through int ids
 * (nextSectionIds, firstStepId and each step's own ids), never through object references, so
 * turning an id into its object needs a lookup by id. Every scalar is left out on write when it
 * equals its DefaultValue, so after a round trip a 0 or false cannot be told apart from a field
 * that was never set.
 */
using System.Collections.Generic;
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StorySection")]
    public class StorySection : global::ProtoBuf.IExtensible
    {
        public StorySection() {}
        
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _assetId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }
        /// <summary>
        /// The list properties have only getters and are created with the object, so they are never
        /// null. Deserializing fills them by adding items, so reading into an object that already
        /// holds items appends to them rather than replacing them.
        /// </summary>
        private readonly List<int> _nextSectionIds = new List<int>();
        /// <summary>
        /// nextSectionIds is repeated but not packed, so each id gets its own key byte: ids 4 and 7
        /// take four bytes in all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"nextSectionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> nextSectionIds
        {
            get { return _nextSectionIds; }
        }
  
        private int _locationId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int locationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }
        /// <summary>
        /// Each Character is written as a nested length-delimited message under tag 5, in list
        /// order.
        /// </summary>
        private readonly List<Character> _dungeonCharacters = new List<Character>();
        [global::ProtoBuf.ProtoMember(5, Name=@"dungeonCharacters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Character> dungeonCharacters
        {
            get { return _dungeonCharacters; }
        }
  
        private int _addPlayerCharacters;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"addPlayerCharacters", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int addPlayerCharacters
        {
            get { return _addPlayerCharacters; }
            set { _addPlayerCharacters = value; }
        }
        private bool _autoLoadLocation;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"autoLoadLocation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool autoLoadLocation
        {
            get { return _autoLoadLocation; }
            set { _autoLoadLocation = value; }
        }
        private bool _blockXP;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"blockXP", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool blockXP
        {
            get { return _blockXP; }
            set { _blockXP = value; }
        }
        /// <summary>
        /// Steps go out under tag 9 in list order. firstStepId below is kept as its own field, so
        /// the start is not implied by a step's position in this list.
        /// </summary>
        private readonly List<StoryStep> _steps = new List<StoryStep>();
        [global::ProtoBuf.ProtoMember(9, Name=@"steps", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StoryStep> steps
        {
            get { return _steps; }
        }
  
        private int _firstStepId;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"firstStepId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int firstStepId
        {
            get { return _firstStepId; }
            set { _firstStepId = value; }
        }
        private bool _track;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"track", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool track
        {
            get { return _track; }
            set { _track = value; }
        }
        private bool _repeatable;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"repeatable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool repeatable
        {
            get { return _repeatable; }
            set { _repeatable = value; }
        }
        /// <summary>
        /// Unknown tags met while reading are stored here, so data from fields this class does not
        /// declare survives a read followed by a write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
