/*
 * Pairs an int id with a string as a two-field protobuf-net message. Content uses it for story
 * step event types.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A string keyed by id.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"IdValue")]
  [global::System.Serializable]
  public class IdValue : global::ProtoBuf.IExtensible
  {
    public IdValue() {}
    
    /// <summary>
    /// Both fields are omitted at their defaults, so an entry with id 0 and the default string
    /// serializes to nothing at all. A list of IdValue still keeps such an entry as an element.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _value = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string value
    {
      get { return _value; }
      set { _value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
