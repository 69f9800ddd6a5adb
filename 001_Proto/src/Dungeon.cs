/*
 * Describes one dungeon as a protobuf-net message: its id, an asset id, a minimap asset id, the
 * starting room's id, and the list of rooms. The entry value names a room by id, found by matching
 * DungeonRoom.id rather than by position in rooms. The deserializer fills the room list in place.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"Dungeon")]
  [global::System.Serializable]
  public class Dungeon : global::ProtoBuf.IExtensible
  {
    public Dungeon() {}
    
    /// <summary>
    /// Every int here defaults to 0 and is omitted at 0, so a dungeon with id 0 writes no id field.
    /// </summary>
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
    private int _mapId = default(int);
    /// <summary>
    /// Asset id of the minimap.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mapId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mapId
    {
      get { return _mapId; }
      set { _mapId = value; }
    }
    /// <summary>
    /// Because 0 is also the default, a dungeon whose first room has id 0 carries no entry field,
    /// and readers still see 0.
    /// </summary>
    private int _entry = default(int);
    /// <summary>
    /// Id of the first room.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int entry
    {
      get { return _entry; }
      set { _entry = value; }
    }
    /// <summary>
    /// Rooms keep wire order, and no index is built here, so finding a room by id means searching
    /// the list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DungeonRoom> _rooms = new global::System.Collections.Generic.List<DungeonRoom>();
    [global::ProtoBuf.ProtoMember(5, Name=@"rooms", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DungeonRoom> rooms
    {
      get { return _rooms; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
