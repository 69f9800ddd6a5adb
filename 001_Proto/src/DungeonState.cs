/*
 * Captures a whole dungeon run: dungeon, room, location and campaign ids, experience, the player,
 * and lists of completed rooms, consumed items, room seeds, enemies and loot, plus a long loot
 * seed. Scalars are optional and omitted at zero. Each list is a read-only collection that a
 * reader appends to, so deserializing into a reused instance accumulates entries rather than
 * replacing them. Tags skip 4, so a field 4 in incoming data lands in the extension object instead
 * of a property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DungeonState")]
  public partial class DungeonState : global::ProtoBuf.IExtensible
  {
    public DungeonState() {}
    
    /// <summary>
    /// Zero means unset as far as the wire is concerned.
    /// </summary>
    private int _dungeonId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dungeonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dungeonId
    {
      get { return _dungeonId; }
      set { _dungeonId = value; }
    }
    /// <summary>
    /// Both this and the room ids in completedRooms, roomSeeds, enemies and roomLoot are plain
    /// ints; nothing here checks that they agree.
    /// </summary>
    private int _roomId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int roomId
    {
      get { return _roomId; }
      set { _roomId = value; }
    }
    /// <summary>
    /// Not declared packed, so each room id goes out as its own tag 3 varint. Three ids take three
    /// keys plus three values.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _completedRooms = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"completedRooms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> completedRooms
    {
      get { return _completedRooms; }
    }
  
    /// <summary>
    /// Tag 5 follows tag 3 directly; no member uses tag 4.
    /// </summary>
    private int _xp = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int xp
    {
      get { return _xp; }
      set { _xp = value; }
    }
    /// <summary>
    /// Written like completedRooms, one tag 6 key per element. Duplicate values are kept as
    /// separate entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _consumedItems = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(6, Name=@"consumedItems", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> consumedItems
    {
      get { return _consumedItems; }
    }
  
    /// <summary>
    /// Omitted when null, and null again after a read without tag 7.
    /// </summary>
    private DungeonPlayer _player = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DungeonPlayer player
    {
      get { return _player; }
      set { _player = value; }
    }
    /// <summary>
    /// Room ids inside these entries are not checked for uniqueness, so two seeds for one room both
    /// survive a round trip.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DungeonRoomSeed> _roomSeeds = new global::System.Collections.Generic.List<DungeonRoomSeed>();
    [global::ProtoBuf.ProtoMember(8, Name=@"roomSeeds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DungeonRoomSeed> roomSeeds
    {
      get { return _roomSeeds; }
    }
  
    private readonly global::System.Collections.Generic.List<DungeonRoomEnemy> _enemies = new global::System.Collections.Generic.List<DungeonRoomEnemy>();
    [global::ProtoBuf.ProtoMember(9, Name=@"enemies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DungeonRoomEnemy> enemies
    {
      get { return _enemies; }
    }
  
    /// <summary>
    /// A long, so the full 64-bit range is kept. Zero is omitted, and a negative seed takes ten
    /// varint bytes.
    /// </summary>
    private long _lootSeed = default(long);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lootSeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long lootSeed
    {
      get { return _lootSeed; }
      set { _lootSeed = value; }
    }
    /// <summary>
    /// Run-wide reward list, separate from the per-room lists in roomLoot.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerReward> _loot = new global::System.Collections.Generic.List<PlayerReward>();
    [global::ProtoBuf.ProtoMember(11, Name=@"loot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerReward> loot
    {
      get { return _loot; }
    }
  
    /// <summary>
    /// Has no initializer, but its default 0 matches the declared DefaultValue, so omission reads
    /// back as 0.
    /// </summary>
    private int _locationId;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int locationId
    {
      get { return _locationId; }
      set { _locationId = value; }
    }
    private int _campaignId = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int campaignId
    {
      get { return _campaignId; }
      set { _campaignId = value; }
    }
    /// <summary>
    /// Each entry carries its own room id and reward list under tag 14.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DungeonRoomLoot> _roomLoot = new global::System.Collections.Generic.List<DungeonRoomLoot>();
    [global::ProtoBuf.ProtoMember(14, Name=@"roomLoot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DungeonRoomLoot> roomLoot
    {
      get { return _roomLoot; }
    }
  
    /// <summary>
    /// Keeps undeclared tags such as 4 so they are written back after a read.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
