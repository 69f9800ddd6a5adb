/*
 * Describes one room as a protobuf-net message: its id, an asset id, and two int lists, exits and
 * loot, all written as varints.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"DungeonRoom")]
  [global::System.Serializable]
  public class DungeonRoom : global::ProtoBuf.IExtensible
  {
    public DungeonRoom() {}
    
    /// <summary>
    /// This is the value Dungeon.entry matches against. Id 0 is allowed but, as the default, is
    /// never written.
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
    /// <summary>
    /// Unpacked, so each element is its own tag-3 entry. A room with no exits writes nothing here
    /// and reads back an empty list, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _exits = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"exits", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> exits
    {
      get { return _exits; }
    }
  
    /// <summary>
    /// An empty list is the case in which Content.standardLootPackIds takes over. Order matters, so
    /// appending or sorting changes which pack comes first.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _loot = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Loot pack ids, tried in order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name=@"loot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> loot
    {
      get { return _loot; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
