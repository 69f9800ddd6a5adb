/*
 * Describes one story step as a protobuf message. It holds the conditions that complete the step
 * and whether all or any of them must hold, an optional auto-complete duration, and optional
 * nested actions, dialog, page and state messages. It also holds UI element ids and the ids of
 * steps to terminate or to move to next. The nested messages start as null and are not written
 * while null, so after deserializing any of them may be null and must be checked before use. Wire
 * tags, not declaration order, identify the fields.
 */
using System.Collections.Generic;
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStep")]
    public class StoryStep : global::ProtoBuf.IExtensible
    {
        public StoryStep() {}
        
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Each condition is a nested message under tag 2, kept in wire order. The list is created
        /// with the object and deserialization only appends to it.
        /// </summary>
        private readonly List<StoryStepCondition> _completionConditions = new List<StoryStepCondition>();
        [global::ProtoBuf.ProtoMember(2, Name=@"completionConditions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<StoryStepCondition> completionConditions
        {
            get { return _completionConditions; }
        }
  
        /// <summary>
        /// The field starts at 0, which is ALL and matches the DefaultValue. An unset requirement
        /// and ALL are both left out on write and both read back as ALL.
        /// </summary>
        private StoryStep.ConditionRequirement _completeRequirement;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"completeRequirement", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(StoryStep.ConditionRequirement.ALL)]
        public StoryStep.ConditionRequirement completeRequirement
        {
            get { return _completeRequirement; }
            set { _completeRequirement = value; }
        }
        /// <summary>
        /// The initializer and the DefaultValue are both -1, and they must agree. A value equal to
        /// the DefaultValue is not written, and a reader that finds the field absent keeps the
        /// initializer, so -1 survives a round trip only because both say -1.
        /// </summary>
        private double _autoCompleteDuration = -1D;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"autoCompleteDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1D)]
        public double autoCompleteDuration
        {
            get { return _autoCompleteDuration; }
            set { _autoCompleteDuration = value; }
        }
        private StoryStepActions _actions = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"actions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StoryStepActions actions
        {
            get { return _actions; }
            set { _actions = value; }
        }
        /// <summary>
        /// uiElementIds is packed: all ids go in one length-delimited block under tag 13, so ids 1,
        /// 2 and 3 take five bytes (key, length and three values) instead of six. Changing the
        /// Packed option changes the bytes written.
        /// </summary>
        private readonly List<int> _uiElementIds = new List<int>();
        [global::ProtoBuf.ProtoMember(13, Name=@"uiElementIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
        public List<int> uiElementIds
        {
            get { return _uiElementIds; }
        }

        private StoryStepDialog _dialog = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dialog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StoryStepDialog dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        private StoryStepPage _page = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StoryStepPage page
        {
            get { return _page; }
            set { _page = value; }
        }
        private StoryStepState _state = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StoryStepState state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// completeTerminateStepIds and nextStepIds are plain, unpacked int lists, so each id costs
        /// a key byte plus its varint.
        /// </summary>
        private readonly List<int> _completeTerminateStepIds = new List<int>();
        [global::ProtoBuf.ProtoMember(10, Name=@"completeTerminateStepIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> completeTerminateStepIds
        {
            get { return _completeTerminateStepIds; }
        }
  
        private bool _completeSection;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"completeSection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool completeSection
        {
            get { return _completeSection; }
            set { _completeSection = value; }
        }
        private readonly List<int> _nextStepIds = new List<int>();
        [global::ProtoBuf.ProtoMember(12, Name=@"nextStepIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> nextStepIds
        {
            get { return _nextStepIds; }
        }
  
        private bool _track;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"track", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool track
        {
            get { return _track; }
            set { _track = value; }
        }
        private bool _hasTransition;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"hasTransition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool hasTransition
        {
            get { return _hasTransition; }
            set { _hasTransition = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        
        /// <summary>
        /// The wire values are 0 and 2. None and Any share those numbers with ALL and ANY, so
        /// comparisons and casts treat each pair as the same value, and ToString on such a value
        /// may return either name.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ConditionRequirement")]
        public enum ConditionRequirement
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"ALL", Value=0)]
            ALL = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ANY", Value=2)]
            ANY = 2,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            None = ALL,
            Any = ANY
        }
  
    }
}
