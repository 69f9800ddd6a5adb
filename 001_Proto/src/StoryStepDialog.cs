/*
 * Describes the dialog shown for a story step as a protobuf message: a style, label and text
 * strings, an image asset id, a float position and delay, and a flag for clearing on completion.
 * Strings start as "", and the floats, int and bool start at zero, each matching its DefaultValue,
 * so only changed fields are written. A dialog left at all defaults encodes to an empty message.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepDialog")]
    public class StoryStepDialog : global::ProtoBuf.IExtensible
    {
        public StoryStepDialog() {}
        
        /// <summary>
        /// style defaults to LEFT (value 0), so a LEFT dialog writes nothing for this field, while
        /// RIGHT writes a key and the value 1.
        /// </summary>
        private StoryStepDialog.DialogStyle _style;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"style", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(StoryStepDialog.DialogStyle.LEFT)]
        public StoryStepDialog.DialogStyle style
        {
            get { return _style; }
            set { _style = value; }
        }
        /// <summary>
        /// A non-empty label is written as a length-delimited UTF-8 string; the empty string is the
        /// default and is not written.
        /// </summary>
        private string _label = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"label", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string label
        {
            get { return _label; }
            set { _label = value; }
        }
        private int _imageAssetId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"imageAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int imageAssetId
        {
            get { return _imageAssetId; }
            set { _imageAssetId = value; }
        }
        private string _text = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// position and delay are fixed32 floats, costing 4 bytes each plus a one-byte key whenever
        /// they differ from 0.
        /// </summary>
        private float _position;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float position
        {
            get { return _position; }
            set { _position = value; }
        }
        private bool _clearOnComplete;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"clearOnComplete", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool clearOnComplete
        {
            get { return _clearOnComplete; }
            set { _clearOnComplete = value; }
        }
        private float _delay;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"delay", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float delay
        {
            get { return _delay; }
            set { _delay = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        
        /// <summary>
        /// The numbers 0 to 2 are the values stored for style. A new member needs a new number,
        /// because renumbering would change what stored values mean.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"DialogStyle")]
        public enum DialogStyle
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"LEFT", Value=0)]
            LEFT = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"RIGHT", Value=1)]
            RIGHT = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"INFO", Value=2)]
            INFO = 2
        }
  
    }
}
