/*
 * Carries a request to enter a dungeon: the chosen character ids, the target location and campaign
 * ids, a difficulty mode and an optional ally player id. All scalar fields are optional and
 * omitted at their defaults. The id list is read-only and is filled by appending on read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerEnterDungeon")]
  public partial class PlayerEnterDungeon : global::ProtoBuf.IExtensible
  {
    public PlayerEnterDungeon() {}
    
    /// <summary>
    /// Each id is written as its own tag 1 string, in list order, and order and duplicates are
    /// kept. An empty list sends no characters at all.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _characterIds = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"characterIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> characterIds
    {
      get { return _characterIds; }
    }
  
    /// <summary>
    /// Zero is omitted, so a location of 0 reads the same as no location.
    /// </summary>
    private int _locationId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int locationId
    {
      get { return _locationId; }
      set { _locationId = value; }
    }
    /// <summary>
    /// NORMAL is both the initializer and the declared default, so a normal-mode request writes no
    /// tag 3, and a reader that finds none gets NORMAL.
    /// </summary>
    private Player.DifficultyMode _difficultyMode = Player.DifficultyMode.NORMAL;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"difficultyMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Player.DifficultyMode.NORMAL)]
    public Player.DifficultyMode difficultyMode
    {
      get { return _difficultyMode; }
      set { _difficultyMode = value; }
    }
    /// <summary>
    /// An empty string is not written and is what a reader sees when no ally is given. Null also
    /// sends nothing and reads back as "".
    /// </summary>
    private string _allyPlayerId = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"allyPlayerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string allyPlayerId
    {
      get { return _allyPlayerId; }
      set { _allyPlayerId = value; }
    }
    /// <summary>
    /// Omitted at 0 and read back as 0.
    /// </summary>
    private int _campaignId = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int campaignId
    {
      get { return _campaignId; }
      set { _campaignId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
