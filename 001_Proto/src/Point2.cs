/*
 * Holds a pair of floats as a protobuf message, with x as tag 1 and y as tag 2. Each is written as
 * a 4-byte fixed32 after a one-byte key, and only when it differs from 0, so (0, 0) encodes to no
 * bytes and (1.5, 0) encodes to five.
 */
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Point2")]
    public class Point2 : global::ProtoBuf.IExtensible
    {
        public Point2() {}
        
        private float _x;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float x
        {
            get { return _x; }
            set { _x = value; }
        }
        private float _y;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float y
        {
            get { return _y; }
            set { _y = value; }
        }
        /// <summary>
        /// Keeps any tags read from the stream that match no member here, so a later write can
        /// carry them out again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
