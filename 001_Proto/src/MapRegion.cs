/*
 * Describes one map region as a protobuf message. It holds an id and asset id, MapLocation
 * entries, an entry integer, a name and description, an optional RegionCompletionRule, a
 * difficulty and MapCampaign entries. Map holds these in its regions list, and MapChapter refers
 * to them by id.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"MapRegion")]
  [global::System.Serializable]
  public class MapRegion : global::ProtoBuf.IExtensible
  {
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
    /// A readonly list filled in place when reading, so a region with no locations reads back as an
    /// empty list rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapLocation> _locations = new global::System.Collections.Generic.List<MapLocation>();
    [global::ProtoBuf.ProtoMember(3, Name=@"locations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapLocation> locations
    {
      get { return _locations; }
    }
  
    /// <summary>
    /// Kept as a plain int, and nothing here checks it against the ids in locations.
    /// </summary>
    private int _entry = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int entry
    {
      get { return _entry; }
      set { _entry = value; }
    }
    /// <summary>
    /// Starts as an empty string rather than null, and an empty name is not written. A region
    /// without a name therefore reads back as empty, though the setter still accepts null.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// Null when absent. RegionCompletionRule's default type ALL_LOCATIONS only applies once an
    /// instance exists, so code reading this must handle null itself.
    /// </summary>
    private RegionCompletionRule _completionRule = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"completionRule", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RegionCompletionRule completionRule
    {
      get { return _completionRule; }
      set { _completionRule = value; }
    }
    /// <summary>
    /// Defaults to 1.0 rather than 0. A region with no tag 8 reads back as 1.0, and a difficulty of
    /// exactly 1.0 is left out when writing, so 1.0 and absent look the same on the wire.
    /// </summary>
    private double _difficulty = (double)1D;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)1D)]
    public double difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }
    /// <summary>
    /// Repeated tag 9. The name is singular but this is a list, read and filled in place like the
    /// other lists.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MapCampaign> _campaign = new global::System.Collections.Generic.List<MapCampaign>();
    [global::ProtoBuf.ProtoMember(9, Name=@"campaign", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapCampaign> campaign
    {
      get { return _campaign; }
    }
  
    /// <summary>
    /// Holds unknown fields from the wire and writes them back on save.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
