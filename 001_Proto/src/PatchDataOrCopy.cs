/*
 * Holds one patch step as literal bytes in data, or, when data is null, as a copy of length bytes
 * starting at offset in the old data. offset is a 64-bit varint and length a 32-bit one. Both
 * default to 0 and are then omitted, so a copy from the very start of the old data carries no
 * offset field.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// One patch instruction.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PatchDataOrCopy")]
  [global::System.Serializable]
  public class PatchDataOrCopy : global::ProtoBuf.IExtensible
  {
    public PatchDataOrCopy() {}
    
    /// <summary>
    /// A non-null empty array differs from the default null, so protobuf-net writes it as a
    /// zero-length field. It then reads back as literal data of no bytes, not as a copy.
    /// </summary>
    private byte[] _data = null;
    /// <summary>
    /// Literal bytes; when null the instruction copies length bytes from offset
    /// of the old data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data
    {
      get { return _data; }
      set { _data = value; }
    }
    /// <summary>
    /// Being a long, the offset can exceed the int range, and a negative value would take ten
    /// varint bytes.
    /// </summary>
    private long _offset = default(long);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"offset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long offset
    {
      get { return _offset; }
      set { _offset = value; }
    }
    /// <summary>
    /// Meaningful for copy steps. For a literal step, the byte count comes from the data array
    /// itself.
    /// </summary>
    private int _length = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"length", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int length
    {
      get { return _length; }
      set { _length = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
