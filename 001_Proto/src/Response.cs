/*
 * Declares the protobuf-net contracts for results returned to the client. Most results pair an
 * optional PlayerOrPatch with data specific to that operation, such as salvaged substances, pack
 * rewards, character ids, a validity or changed flag, or dungeon XP and rewards. PlayerReward is
 * shared by pack openings and dungeon results and uses a Type value alongside optional item,
 * currency and shield fields. PlayerCharacterResult nests whole PlayerPackOpenResult messages, and
 * PlayerDungeonResult nests an ArenaDungeonResult that holds two ArenaResult values. The classes
 * are plain data holders with no shared state; besides property accessors, their only member is
 * the extension hook.
 */
namespace Proto {
  /// <summary>
  /// As in the request contracts, field numbers are the wire identity of each member. Properties
  /// can be renamed freely, but numbers must not change or be reused.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SalvageResult")]
  public class SalvageResult : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Null by default and not written when null. Readers must handle a result that carries no
    /// PlayerOrPatch.
    /// </summary>
    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    /// <summary>
    /// The getter-only readonly list is never null. protobuf-net adds each decoded entry to it in
    /// stream order, so an empty list means no entries were sent.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.ItemModelQuantity> _substances = new global::System.Collections.Generic.List<Proto.ItemModelQuantity>();
    [global::ProtoBuf.ProtoMember(2, Name=@"substances", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.ItemModelQuantity> substances {
      get { return _substances; }
    }

    /// <summary>
    /// Stores fields with undeclared numbers so they survive re-serialization. It is created only
    /// when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerPackOpenResult")]
  public class PlayerPackOpenResult : global::ProtoBuf.IExtensible {

    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    /// <summary>
    /// Each PlayerReward in the list is an independent sub-message, and list order is preserved.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.PlayerReward> _rewards = new global::System.Collections.Generic.List<Proto.PlayerReward>();
    [global::ProtoBuf.ProtoMember(2, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.PlayerReward> rewards {
      get { return _rewards; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerReward")]
  public class PlayerReward : global::ProtoBuf.IExtensible {
      /// <summary>
      /// CURRENCY is 0 and the default, so currency rewards write no type field. Like
      /// SimulationCommand, type and the item and currency fields are separate members, and nothing
      /// here keeps them consistent with each other.
      /// </summary>
      private Proto.PlayerReward.Type _type = Proto.PlayerReward.Type.CURRENCY;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(Proto.PlayerReward.Type.CURRENCY)]
      public Proto.PlayerReward.Type type {
        get { return _type; }
        set { _type = value; }
      }
      /// <summary>
      /// packId and packEntryId are 0 when unset and omitted on the wire. A reward with id 0
      /// therefore reads back the same as one without ids.
      /// </summary>
      private int _packId = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"packId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int packId {
        get { return _packId; }
        set { _packId = value; }
      }
      private int _packEntryId = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"packEntryId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int packEntryId {
        get { return _packEntryId; }
        set { _packEntryId = value; }
      }
      /// <summary>
      /// Null unless the sender set it; readers must check for null even when type is ITEM, since
      /// this class does not enforce the pairing.
      /// </summary>
      private Proto.Item _item = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.Item item {
        get { return _item; }
        set { _item = value; }
      }
      private Proto.CurrencyAmount _currency = null;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.CurrencyAmount currency {
        get { return _currency; }
        set { _currency = value; }
      }
      /// <summary>
      /// Written only when true; false and absent read back the same.
      /// </summary>
      private bool _isUpgrade = default(bool);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"isUpgrade", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool isUpgrade {
        get { return _isUpgrade; }
        set { _isUpgrade = value; }
      }
      /// <summary>
      /// A plain int, not a sub-message. Of the three type values, only ITEM and CURRENCY have a
      /// matching sub-message field.
      /// </summary>
      private int _shieldHours = default(int);
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"shieldHours", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int shieldHours {
        get { return _shieldHours; }
        set { _shieldHours = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        
    /// <summary>
    /// Written as the numeric value; SHIELD has no alias, while Currency and Item share values 0
    /// and 1 with CURRENCY and ITEM.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type {
            
      [global::ProtoBuf.ProtoEnum(Name=@"CURRENCY", Value=0)]
      CURRENCY = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ITEM", Value=1)]
      ITEM = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SHIELD", Value=2)]
      SHIELD = 2,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Currency = CURRENCY,
      Item = ITEM
    }
  
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerCharacterResult")]
  public class PlayerCharacterResult : global::ProtoBuf.IExtensible {

    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    /// <summary>
    /// Each id is written as its own string entry under tag 2, and order is kept.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _characterIds = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"characterIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> characterIds {
      get { return _characterIds; }
    }

    /// <summary>
    /// Holds complete PlayerPackOpenResult messages, each with its own playerOrPatch and reward
    /// list, nested inside this result's playerOrPatch.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.PlayerPackOpenResult> _rewards = new global::System.Collections.Generic.List<Proto.PlayerPackOpenResult>();
    [global::ProtoBuf.ProtoMember(3, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.PlayerPackOpenResult> rewards {
      get { return _rewards; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestAllyWithCodeResult")]
  public class RequestAllyWithCodeResult : global::ProtoBuf.IExtensible {

    /// <summary>
    /// False is the default and is not written, so a response lacking this field reads as an
    /// invalid code.
    /// </summary>
    private bool _validCode = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"validCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool validCode {
      get { return _validCode; }
      set { _validCode = value; }
    }
    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerPollResult")]
  public class PlayerPollResult : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Omitted when false; a missing field and an explicit false are indistinguishable to the
    /// reader.
    /// </summary>
    private bool _changed = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"changed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool changed {
      get { return _changed; }
      set { _changed = value; }
    }
    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerDungeonResult")]
  public class PlayerDungeonResult : global::ProtoBuf.IExtensible {

    private Proto.PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerOrPatch playerOrPatch {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    /// <summary>
    /// Zero XP is omitted and reads back as 0.
    /// </summary>
    private int _xp = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int xp {
      get { return _xp; }
      set { _xp = value; }
    }
    /// <summary>
    /// Tags go 1, 2, 4: number 3 is not declared in this class. Any value arriving under 3 lands in
    /// the extension store instead of a property.
    /// </summary>
    private int _newLevel = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"newLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int newLevel {
      get { return _newLevel; }
      set { _newLevel = value; }
    }
    /// <summary>
    /// Shares the PlayerReward contract with PlayerPackOpenResult, so reward handling code can
    /// serve both.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.PlayerReward> _rewards = new global::System.Collections.Generic.List<Proto.PlayerReward>();
    [global::ProtoBuf.ProtoMember(5, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.PlayerReward> rewards {
      get { return _rewards; }
    }

    /// <summary>
    /// Declared after rewards but numbered 6. Member order in the class does not set the field
    /// numbers; only the ProtoMember number does.
    /// </summary>
    private int _requiredXp = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"requiredXp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int requiredXp {
      get { return _requiredXp; }
      set { _requiredXp = value; }
    }
    private Proto.PlayerDungeon _dungeon = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dungeon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerDungeon dungeon {
      get { return _dungeon; }
      set { _dungeon = value; }
    }
    /// <summary>
    /// Null unless the sender attached it. The nested result is reached as arenaResult.arenaResult
    /// or arenaResult.opponentArenaResult.
    /// </summary>
    private Proto.ArenaDungeonResult _arenaResult = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"arenaResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.ArenaDungeonResult arenaResult {
      get { return _arenaResult; }
      set { _arenaResult = value; }
    }
    /// <summary>
    /// bonusGold and bonusXP are separate fields from xp and rewards, and nothing in this class
    /// adds them together.
    /// </summary>
    private int _bonusGold = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"bonusGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int bonusGold {
      get { return _bonusGold; }
      set { _bonusGold = value; }
    }
    private int _bonusXP = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"bonusXP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int bonusXP {
      get { return _bonusXP; }
      set { _bonusXP = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaDungeonResult")]
  public class ArenaDungeonResult : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Both properties use the same ArenaResult type, distinguished on the wire only by numbers 1
    /// and 2. Swapping the numbers would swap the player's and the opponent's results for existing
    /// data.
    /// </summary>
    private Proto.ArenaResult _arenaResult = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"arenaResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.ArenaResult arenaResult {
      get { return _arenaResult; }
      set { _arenaResult = value; }
    }
    private Proto.ArenaResult _opponentArenaResult = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"opponentArenaResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.ArenaResult opponentArenaResult {
      get { return _opponentArenaResult; }
      set { _opponentArenaResult = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
