/*
 * Describes a UI element entry as a protobuf message: an int id, element and target strings, and
 * an optional Point2 offset. The int id is the kind of value StoryStep lists in uiElementIds, and
 * this class holds no reference back to any step. The strings default to "" and are written only
 * when non-empty.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepUIElement")]
    public class StoryStepUIElement : global::ProtoBuf.IExtensible
    {
        public StoryStepUIElement() {}
        
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _element = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"element", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string element
        {
            get { return _element; }
            set { _element = value; }
        }
        private string _target = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string target
        {
            get { return _target; }
            set { _target = value; }
        }
        /// <summary>
        /// offset stays null unless it is set or read from the stream, and null is not written, so
        /// users must check it for null. A Point2 of (0, 0) set here is still written as an empty
        /// nested message, costing two bytes for key and length.
        /// </summary>
        private Point2 _offset = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"offset", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Point2 offset
        {
            get { return _offset; }
            set { _offset = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
