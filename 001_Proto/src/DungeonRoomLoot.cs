/*
 * Lists the PlayerReward entries for one room id; DungeonState holds these as roomLoot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DungeonRoomLoot")]
  public partial class DungeonRoomLoot : global::ProtoBuf.IExtensible
  {
    public DungeonRoomLoot() {}
    
    private int _roomId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int roomId
    {
      get { return _roomId; }
      set { _roomId = value; }
    }
    /// <summary>
    /// Read-only, so a reader appends each incoming tag 2 entry to this list. An empty list writes
    /// nothing, and deserializing into a reused instance adds to rewards already present.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerReward> _loot = new global::System.Collections.Generic.List<PlayerReward>();
    [global::ProtoBuf.ProtoMember(2, Name=@"loot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerReward> loot
    {
      get { return _loot; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
