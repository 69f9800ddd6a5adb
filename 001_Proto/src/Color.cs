/*
 * Stores one colour as an integer id and four float components, r, g, b and a, in fields 1 to 5.
 * The components use the fixed-size format, so each one written costs four bytes whatever its
 * value. A component is written only when it differs from its default.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// An RGBA colour (components 0-1) with an id, as chosen for hair and skin or shown on products.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Color")]
  [global::System.Serializable]
  public class Color : global::ProtoBuf.IExtensible
  {
    public Color() {}
    
    /// <summary>
    /// An id of 0 is the default and is not written.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// r, g and b default to 0, so zero components are omitted and read back as 0.
    /// </summary>
    private float _r = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"r", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float r
    {
      get { return _r; }
      set { _r = value; }
    }
    private float _g = default(float);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"g", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float g
    {
      get { return _g; }
      set { _g = value; }
    }
    private float _b = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"b", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float b
    {
      get { return _b; }
      set { _b = value; }
    }
    /// <summary>
    /// For example, a=1 matches the default and is left out, while a=0.5 or a=0 is written as a
    /// four-byte float. The initializer and DefaultValue must both stay 1 for this to hold.
    /// </summary>
    private float _a = (float)1;
    /// <summary>
    /// Alpha defaults to 1, so an absent alpha reads back opaque.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"a", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue((float)1)]
    public float a
    {
      get { return _a; }
      set { _a = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
