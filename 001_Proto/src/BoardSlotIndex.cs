/*
 * Carries a board position as two optional signed integers, i and j; BoardSlotState uses it as its
 * index.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoardSlotIndex")]
  public partial class BoardSlotIndex : global::ProtoBuf.IExtensible
  {
    public BoardSlotIndex() {}
    
    /// <summary>
    /// Zero is not written. A negative value is sign-extended to 64 bits by TwosComplement, so i =
    /// -1 costs ten varint bytes against one byte for i = 1.
    /// </summary>
    private int _i = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"i", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int i
    {
      get { return _i; }
      set { _i = value; }
    }
    private int _j = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"j", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int j
    {
      get { return _j; }
      set { _j = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
