/*
 * Ties a room id to the DungeonPlayer met in that room; DungeonState keeps a list of these as
 * enemies.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DungeonRoomEnemy")]
  public partial class DungeonRoomEnemy : global::ProtoBuf.IExtensible
  {
    public DungeonRoomEnemy() {}
    
    /// <summary>
    /// Room 0 is not written and is the value a reader sees when tag 1 is absent. A zero id cannot
    /// be told apart from an unset one.
    /// </summary>
    private int _roomId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int roomId
    {
      get { return _roomId; }
      set { _roomId = value; }
    }
    /// <summary>
    /// Omitted when null. An empty DungeonPlayer is still written, with length zero, and reads back
    /// as a new instance.
    /// </summary>
    private DungeonPlayer _enemy = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enemy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DungeonPlayer enemy
    {
      get { return _enemy; }
      set { _enemy = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
