/*
 * Describes a map as one protobuf message. It holds an id and asset id, a list of MapRegion
 * entries, a root integer, the older MapChapter list and a list of MapCampaign entries. Regions
 * hold the locations, and the map and chapters refer to them by integer ids.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"Map")]
  [global::System.Serializable]
  public class Map : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Declared first but carries tag 3. The tag, not the order of declaration, names the field on
    /// the wire, so moving members around is harmless, while changing a tag number breaks stored
    /// data.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapRegion> _regions = new global::System.Collections.Generic.List<MapRegion>();
    [global::ProtoBuf.ProtoMember(3, Name=@"regions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapRegion> regions
    {
      get { return _regions; }
    }
  
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _assetId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int assetId
    {
      get { return _assetId; }
      set { _assetId = value; }
    }
    /// <summary>
    /// An int whose default of 0 is not written, and nothing here checks that it matches any region
    /// id.
    /// </summary>
    private int _root = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"root", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int root
    {
      get { return _root; }
      set { _root = value; }
    }
    /// <summary>
    /// Marked Obsolete, so any use of the property draws a compiler warning. It still reads and
    /// writes tag 5, and data that holds chapters keeps them through a round trip.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapChapter> _chapters = new global::System.Collections.Generic.List<MapChapter>();
    [global::System.Obsolete]
    [global::ProtoBuf.ProtoMember(5, Name=@"chapters", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapChapter> chapters
    {
      get { return _chapters; }
    }

    /// <summary>
    /// The map's tag 6 campaign list. MapRegion has its own campaign list under tag 9, and nothing
    /// here keeps the two in step.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapCampaign> _campaigns = new global::System.Collections.Generic.List<MapCampaign>();
    [global::ProtoBuf.ProtoMember(6, Name=@"campaigns", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapCampaign> campaigns
    {
      get { return _campaigns; }
    }
  
    /// <summary>
    /// Keeps unknown fields met while reading so they are written back on save.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
