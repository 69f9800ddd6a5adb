/*
 * Describes one map location as a protobuf-net message. The type field tells which of dungeonId
 * and regionId applies, as their comments state, but the class does not enforce this, so both can
 * hold values. Alongside its text and layout data, it carries a list of integer exits, an
 * elemental affinity, an energy cost, an arena kind, a time limit and a track flag. The nested
 * Type and ArenaType enums add alias members that share values with the wire-named members, so the
 * aliases add nothing to the wire.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A place on the map: a dungeon (or arena) or a way into another region.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MapLocation")]
  [global::System.Serializable]
  public class MapLocation : global::ProtoBuf.IExtensible
  {
    public MapLocation() {}
    
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// DUNGEON has the value 0, so a location whose type field is absent reads back as a dungeon,
    /// and a dungeon's type is not written because it equals the default.
    /// </summary>
    private MapLocation.Type _type = MapLocation.Type.DUNGEON;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(MapLocation.Type.DUNGEON)]
    public MapLocation.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// shortName is its own string and is not derived from name, so each has to be set separately
    /// and each reads back as "" when absent.
    /// </summary>
    private string _shortName = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"shortName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string shortName
    {
      get { return _shortName; }
      set { _shortName = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// Null unless it is set or sent, so a location read without tag 6 has no position object.
    /// </summary>
    private Point2 _position = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Point2 position
    {
      get { return _position; }
      set { _position = value; }
    }
    private int _imageId = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"imageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int imageId
    {
      get { return _imageId; }
      set { _imageId = value; }
    }
    private int _dungeonId = default(int);
    /// <summary>
    /// The dungeon, for DUNGEON locations.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"dungeonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dungeonId
    {
      get { return _dungeonId; }
      set { _dungeonId = value; }
    }
    private int _regionId = default(int);
    /// <summary>
    /// The region it leads to, for REGION locations.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"regionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int regionId
    {
      get { return _regionId; }
      set { _regionId = value; }
    }
    /// <summary>
    /// Readonly with only a getter, so callers change it with Add or Clear, and protobuf-net fills
    /// it by appending to the existing list. It is not marked packed, so each exit goes on the wire
    /// as its own tag-10 entry. An empty list writes nothing and reads back as an empty list, not
    /// null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _exits = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(10, Name=@"exits", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> exits
    {
      get { return _exits; }
    }
  
    /// <summary>
    /// Element.NONE is the initializer and the DefaultValue, so a location without an affinity
    /// omits this field on the wire.
    /// </summary>
    private Element _affinity = Element.NONE;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"affinity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Element.NONE)]
    public Element affinity
    {
      get { return _affinity; }
      set { _affinity = value; }
    }
    /// <summary>
    /// 0 is the default and is not written, so a cost of 0 and a missing field read back the same.
    /// </summary>
    private int _energyCost = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"energyCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int energyCost
    {
      get { return _energyCost; }
      set { _energyCost = value; }
    }
    /// <summary>
    /// NONE is the default and is not written. Only RANKED and UNRANKED put tag 13 on the wire.
    /// </summary>
    private MapLocation.ArenaType _arenaType = MapLocation.ArenaType.NONE;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"arenaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(MapLocation.ArenaType.NONE)]
    public MapLocation.ArenaType arenaType
    {
      get { return _arenaType; }
      set { _arenaType = value; }
    }
    private int _timeLimit = default(int);
    /// <summary>
    /// Seconds; 0 means no limit.
    /// </summary>
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"timeLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int timeLimit
    {
      get { return _timeLimit; }
      set { _timeLimit = value; }
    }
    /// <summary>
    /// False by default and then omitted, so only a true value costs bytes.
    /// </summary>
    private bool _track = default(bool);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"track", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool track
    {
      get { return _track; }
      set { _track = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// Only DUNGEON and REGION carry ProtoEnum attributes, under 0 and 1. Because Dungeon and
    /// Region share those values, ToString may return either spelling, so compare values rather
    /// than names.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"DUNGEON", Value=0)]
      DUNGEON = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"REGION", Value=1)]
      REGION = 1,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Dungeon = DUNGEON,
      Region = REGION
    }
  
    /// <summary>
    /// Several aliases share each value (None and Default with 0, Ranked, RankedPvp and
    /// ARENA_RANKED with 1, CasualPvp with 2). Enum.GetName or ToString can therefore return an
    /// alias instead of the wire name.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ArenaType")]
    public enum ArenaType
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
      NONE = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"RANKED", Value=1)]
      RANKED = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"UNRANKED", Value=2)]
      UNRANKED = 2,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      None = NONE,
      Default = NONE,
      Ranked = RANKED,
      RankedPvp = RANKED,
      ARENA_RANKED = RANKED,
      CasualPvp = UNRANKED
    }
  
  }
  
}
