/*
 * Describes one unseen marker as a protobuf-net message: an int id, a kind taken from the nested
 * Type enum, and a targetId string. The enum goes on the wire as its integer value, so the extra
 * names declared at its end serialize exactly like the values they alias.
 */
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerUnseen")]
  public partial class PlayerUnseen : global::ProtoBuf.IExtensible
  {
    public PlayerUnseen() {}
    
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// ITEM is both the initializer and the DefaultValue, so a marker of type ITEM (0) is never
    /// written and a message without field 2 reads back as ITEM.
    /// </summary>
    private PlayerUnseen.Type _type = PlayerUnseen.Type.ITEM;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(PlayerUnseen.Type.ITEM)]
    public PlayerUnseen.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// An empty targetId is not written, and a null one is skipped as well, so either reads back as
    /// the empty string.
    /// </summary>
    private string _targetId = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"targetId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string targetId
    {
      get { return _targetId; }
      set { _targetId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"ITEM", Value=0)]
      ITEM = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MAP_LOCATION", Value=1)]
      MAP_LOCATION = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"PRODUCT", Value=2)]
      PRODUCT = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ALLY", Value=3)]
      ALLY = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ACHIEVEMENT", Value=4)]
      ACHIEVEMENT = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"MESSAGE", Value=5)]
      MESSAGE = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_REWARD", Value=6)]
      LOGIN_REWARD = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ARENA_RESULT", Value=7)]
      ARENA_RESULT = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CAMPAIGN", Value=8)]
      CAMPAIGN = 8,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Item = ITEM,
      MapLocation = MAP_LOCATION,
      MAP = MAP_LOCATION,
      LOCATION = MAP_LOCATION,
      Product = PRODUCT,
      Ally = ALLY,
      Achievement = ACHIEVEMENT,
      Message = MESSAGE,
      LoginReward = LOGIN_REWARD,
      Arena = ARENA_RESULT,
      Campaign = CAMPAIGN,
      /// <summary>
      /// Each alias shares its target's number; for example, PARTY_BOSS and Campaign are both 8.
      /// Enum.ToString on such a value may give any of its names, and two case labels for aliased
      /// names in one switch do not compile.
      /// </summary>
      PARTY_BOSS = CAMPAIGN
    }
  
  }
  
}
