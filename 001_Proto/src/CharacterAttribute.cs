/*
 * Pairs one Attribute code with its current value and an optional cap, as one entry in
 * Character.attributes.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAttribute")]
  [global::System.Serializable]
  public class CharacterAttribute : global::ProtoBuf.IExtensible
  {
    public CharacterAttribute() {}
    
    /// <summary>
    /// STRENGTH is 0 and the default, so a strength entry is written without its type and decodes
    /// back to STRENGTH from the initializer.
    /// </summary>
    private Attribute _type = Attribute.STRENGTH;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Attribute.STRENGTH)]
    public Attribute type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Zero is omitted, so an attribute whose value is 0 may arrive with no value field and still
    /// reads 0.
    /// </summary>
    private double _value = default(double);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double value
    {
      get { return _value; }
      set { _value = value; }
    }
    /// <summary>
    /// A cap of 0 is not written, which fits the no-cap reading, while a negative cap is written.
    /// </summary>
    private double _maxValue = default(double);
    /// <summary>
    /// Zero or less means no cap.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double maxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
