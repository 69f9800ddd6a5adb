/*
 * Protobuf-net message holding an ordered list of PatchDataOrCopy instructions as field 1, and
 * keeping unknown fields in an extension object.
 */
namespace Proto {
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Patch")]
	public class Patch : global::ProtoBuf.IExtensible
	{
		private readonly global::System.Collections.Generic.List<PatchDataOrCopy> _instructions = new global::System.Collections.Generic.List<PatchDataOrCopy>();
		[global::ProtoBuf.ProtoMember(1, Name=@"instructions", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PatchDataOrCopy> instructions {
			get { return _instructions; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// The extension store is created only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

	}
}
