using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The empty message, for calls that carry or answer nothing.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Void")]
  [global::System.Serializable]
  public class Void : global::ProtoBuf.IExtensible
  {
    public Void() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
