/*
 * Describes one dungeon participant by a player id string plus nested party, board, performance
 * and ally messages and a flag for automatic matching. DungeonState holds one as player, and
 * DungeonRoomEnemy holds one as enemy, so the same shape serves both sides. All fields are
 * optional and start at their declared defaults.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DungeonPlayer")]
  public partial class DungeonPlayer : global::ProtoBuf.IExtensible
  {
    public DungeonPlayer() {}
    
    /// <summary>
    /// An empty id is not written and reads back as "". Assigning null also leaves tag 1 unwritten,
    /// so a null id comes back as "" after a round trip.
    /// </summary>
    private string _playerId = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    /// <summary>
    /// Null nested messages here and in board, performance and ally are omitted and read back as
    /// null. Callers must check each one before use.
    /// </summary>
    private CharacterParty _party = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"party", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CharacterParty party
    {
      get { return _party; }
      set { _party = value; }
    }
    private BoardState _board = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"board", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BoardState board
    {
      get { return _board; }
      set { _board = value; }
    }
    private PlayerPerformance _performance = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"performance", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPerformance performance
    {
      get { return _performance; }
      set { _performance = value; }
    }
    /// <summary>
    /// Written as tag 5 only when true.
    /// </summary>
    private bool _autoMatchAvailable = default(bool);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"autoMatchAvailable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool autoMatchAvailable
    {
      get { return _autoMatchAvailable; }
      set { _autoMatchAvailable = value; }
    }
    private Ally _ally = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ally", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Ally ally
    {
      get { return _ally; }
      set { _ally = value; }
    }
    /// <summary>
    /// Keeps fields with undeclared tags across a read and rewrite, allocated only when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
