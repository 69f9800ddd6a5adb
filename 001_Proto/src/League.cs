/*
 * Describes one arena league as a protobuf-net message with five optional fields: an integer id, a
 * display name, an asset id, a nested Color message and placementPoints. A field missing from the
 * wire keeps its initializer value. protobuf-net skips writing any field equal to its
 * DefaultValue, so 0, "" and null cost no bytes. Fields from a newer schema that this class does
 * not know are held in the extension object and written back on reserialization.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// An arena league.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"League")]
  [global::System.Serializable]
  public class League : global::ProtoBuf.IExtensible
  {
    public League() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private int _assetId = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int assetId
    {
      get { return _assetId; }
      set { _assetId = value; }
    }
    /// <summary>
    /// Null until it is set or read from the wire, so a reader must check it before using the
    /// colour.
    /// </summary>
    private Color _color = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Color color
    {
      get { return _color; }
      set { _color = value; }
    }
    /// <summary>
    /// Written as a plain varint (TwosComplement), so a small positive value takes one or two bytes
    /// while a negative one takes ten.
    /// </summary>
    private int _placementPoints = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"placementPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int placementPoints
    {
      get { return _placementPoints; }
      set { _placementPoints = value; }
    }
    /// <summary>
    /// protobuf-net's Extensible helper creates this lazily on the first call with createIfMissing
    /// true. It stays null for a message with no unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
