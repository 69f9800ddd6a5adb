/*
 * Describes a page shown by a story step as a protobuf message: a list of image asset ids, a list
 * of texts, one asset id and a step id to skip to. The two lists are never null and are filled by
 * appending during deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;
using Proto;
using System.ComponentModel;

namespace Proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoryStepPage")]
    public class StoryStepPage : global::ProtoBuf.IExtensible
    {
        public StoryStepPage() {}
        
        /// <summary>
        /// imageAssetIds is packed into one length-delimited block under tag 1. texts cannot be
        /// packed, because strings are themselves length-delimited, so each text gets its own key.
        /// </summary>
        private readonly List<int> _imageAssetIds = new List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"imageAssetIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
        public List<int> imageAssetIds
        {
            get { return _imageAssetIds; }
        }
  
        private readonly List<string> _texts = new List<string>();
        [global::ProtoBuf.ProtoMember(2, Name=@"texts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> texts
        {
            get { return _texts; }
        }
  
        private int _assetId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int assetId
        {
            get { return _assetId; }
            set { _assetId = value; }
        }
        /// <summary>
        /// A skipToStepId of 0 equals the default, so it is not written and reads back as 0.
        /// </summary>
        private int _skipToStepId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skipToStepId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skipToStepId
        {
            get { return _skipToStepId; }
            set { _skipToStepId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
