/*
 * Protobuf-net message holding a list of PackEntry items under field number 2, keeping
 * unrecognised fields in an extension object.
 */
namespace Proto {

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CustomReward")]
  public class CustomReward : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Has no setter, so deserialization adds items to this same list instead of replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PackEntry> _entries = new global::System.Collections.Generic.List<PackEntry>();
        [global::ProtoBuf.ProtoMember(2, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PackEntry> entries
        {
            get { return _entries; }
        }

    
        /// <summary>
        /// Passing the field by ref lets the helper create the extension store lazily when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
