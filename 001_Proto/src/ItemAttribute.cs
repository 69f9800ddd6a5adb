/*
 * Pairs one Attribute with a double value as a two-field protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"ItemAttribute")]
  [global::System.Serializable]
  public class ItemAttribute : global::ProtoBuf.IExtensible
  {
    public ItemAttribute() {}
    
    /// <summary>
    /// The field starts as Attribute.STRENGTH, matching its DefaultValue, so that member is never
    /// written and an absent field reads as it.
    /// </summary>
    private Attribute _attribute = Attribute.STRENGTH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"attribute", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Attribute.STRENGTH)]
    public Attribute attribute
    {
      get { return _attribute; }
      set { _attribute = value; }
    }
    /// <summary>
    /// A value of 0 is omitted as well, so an ItemAttribute holding the default attribute and 0
    /// writes an empty message.
    /// </summary>
    private double _value = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double value
    {
      get { return _value; }
      set { _value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
