/*
 * Records the last location id visited in a region along with a long timestamp. All three fields
 * are optional and omitted when zero.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MapRegionLastLocation")]
  public partial class MapRegionLastLocation : global::ProtoBuf.IExtensible
  {
    public MapRegionLastLocation() {}
    
    /// <summary>
    /// A region id of 0 cannot be told apart from an unset one on the wire.
    /// </summary>
    private int _regionId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"regionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int regionId
    {
      get { return _regionId; }
      set { _regionId = value; }
    }
    private int _locationId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int locationId
    {
      get { return _locationId; }
      set { _locationId = value; }
    }
    /// <summary>
    /// Uses tag 5; no member here uses 3 or 4. It is a long, so values beyond the int range
    /// survive. No initializer is needed, because 0 matches the declared default. Zero is omitted
    /// and reads back as 0.
    /// </summary>
    private long _timestamp;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }
    /// <summary>
    /// Holds any fields with undeclared tags, such as 3 or 4, so they survive a rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
