/*
 * Carries one locale name as a single optional string field under tag 1. "" is the default and is
 * not written, so a message without the field reads back as "" rather than null.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A language the content is offered in.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Locale")]
  [global::System.Serializable]
  public class Locale : global::ProtoBuf.IExtensible
  {
    public Locale() {}
    
    private string _name = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Holds fields this schema does not know, so they survive a read-then-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
