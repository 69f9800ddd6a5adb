/*
 * Holds a min and a max as two optional varint fields in one protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Inclusive range of whole numbers.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Int32Range")]
  [global::System.Serializable]
  public class Int32Range : global::ProtoBuf.IExtensible
  {
    public Int32Range() {}
    
    /// <summary>
    /// Example: min 1 and max 3 cover 1, 2 and 3, a count of max - min + 1. With both at the
    /// default 0, the range holds the single value 0.
    /// </summary>
    private int _min = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int min
    {
      get { return _min; }
      set { _min = value; }
    }
    /// <summary>
    /// The type keeps no order between the bounds. A max below min gives a count of zero or less by
    /// the same formula.
    /// </summary>
    private int _max = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int max
    {
      get { return _max; }
      set { _max = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
