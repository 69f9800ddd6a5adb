/*
 * Wraps one repeated int field so that a list of ids can travel as a whole message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A bare list of ids, sent as a request body.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Int32List")]
  [global::System.Serializable]
  public class Int32List : global::ProtoBuf.IExtensible
  {
    public Int32List() {}
    
    /// <summary>
    /// Each id is written as its own tag-1 varint, not packed. Reading appends to the existing
    /// list, and an empty list writes no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _list = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> list
    {
      get { return _list; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
