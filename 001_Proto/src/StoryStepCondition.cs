/*
 * Describes one completion condition for a story step as a protobuf message: an event id, a
 * comparator and a double to compare against. Each field is left out when it matches its default
 * (0, NONE, 0.0), so a condition with event 0, comparator NONE and value 0 encodes to no bytes.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepCondition")]
    public class StoryStepCondition : global::ProtoBuf.IExtensible
    {
        public StoryStepCondition() {}
        
        private int _eventId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eventId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int eventId
        {
            get { return _eventId; }
            set { _eventId = value; }
        }
        /// <summary>
        /// The wire tags are 1, 3 and 4. A reader matches fields by tag, so these numbers must stay
        /// fixed for stored data to load into the same properties.
        /// </summary>
        private StoryStepCondition.ConditionComparator _comparator;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"comparator", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(StoryStepCondition.ConditionComparator.NONE)]
        public StoryStepCondition.ConditionComparator comparator
        {
            get { return _comparator; }
            set { _comparator = value; }
        }
        private double _value;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double value
        {
            get { return _value; }
            set { _value = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        
        /// <summary>
        /// The PascalCase names are aliases carrying the same numbers as the wire names, so Equal
        /// == EQUAL_TO and a value read as 1 matches either name. ToString on such a value may
        /// yield either spelling, and the default NONE (value 0) also goes by Any.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ConditionComparator")]
        public enum ConditionComparator
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
            NONE = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EQUAL_TO", Value=1)]
            EQUAL_TO = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GREATER_THAN", Value=2)]
            GREATER_THAN = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GREATER_THAN_OR_EQUAL_TO", Value=3)]
            GREATER_THAN_OR_EQUAL_TO = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LESS_THAN", Value=4)]
            LESS_THAN = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LESS_THAN_OR_EQUAL_TO", Value=5)]
            LESS_THAN_OR_EQUAL_TO = 5,
            // Other spellings the client uses for the same values; they have no wire names of their own.
            Any = NONE,
            Equal = EQUAL_TO,
            GreaterThan = GREATER_THAN,
            GreaterThanOrEqual = GREATER_THAN_OR_EQUAL_TO,
            LessThan = LESS_THAN,
            LessThanOrEqual = LESS_THAN_OR_EQUAL_TO
        }
  
    }
}
