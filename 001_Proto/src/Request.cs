/*
 * Declares the protobuf-net message contracts a client sends: the dungeon-completion request and
 * the simulation commands nested inside it. CompleteDungeonParams holds an ordered list of
 * CompleteDungeonRoom entries. Each room carries its own list of SimulationCommand, plus optional
 * board, party and performance sub-messages. A SimulationCommand pairs a Type value with optional
 * payload sub-messages (UseSkillCommand, QTECommand, MatchCommand, ConsumeItemCommand), and
 * PlayerTurn carries the same command list alongside per-turn timing data. The classes share no
 * state and impose no call order; each one keeps only its own field values and its own extension
 * store.
 */
namespace Proto {
  /// <summary>
  /// The wire format identifies each field by its ProtoMember number, not by the property name.
  /// Renaming a property is therefore harmless to serialized data, but changing or reusing a number
  /// breaks compatibility with data already written and with the other side of the connection.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompleteDungeonParams")]
  public class CompleteDungeonParams : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The list is readonly and exposed only through a getter, so it is never null. protobuf-net
    /// fills a repeated field by adding to the existing list. Each room is written as its own
    /// length-delimited entry under tag 1, and the list order is kept on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.CompleteDungeonRoom> _rooms = new global::System.Collections.Generic.List<Proto.CompleteDungeonRoom>();
    [global::ProtoBuf.ProtoMember(1, Name=@"rooms", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.CompleteDungeonRoom> rooms {
      get { return _rooms; }
    }

    /// <summary>
    /// Holds fields whose numbers this class does not declare. It is created lazily only when
    /// GetExtensionObject is called with createIfMissing true. Data written by a schema with extra
    /// fields is therefore carried along and written back on re-serialization instead of being
    /// dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompleteDungeonRoom")]
  public class CompleteDungeonRoom : global::ProtoBuf.IExtensible {

    /// <summary>
    /// The initializer and DefaultValue(0) must stay equal. protobuf-net skips writing a
    /// non-required value that equals its DefaultValue, and the reader then falls back to the
    /// initializer. For example, room id 0 is not sent at all and still reads back as 0.
    /// </summary>
    private int _dungeonRoomId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dungeonRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dungeonRoomId {
      get { return _dungeonRoomId; }
      set { _dungeonRoomId = value; }
    }
    /// <summary>
    /// Commands keep their list order through a round trip, so the reader sees them in the order
    /// they were added.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.SimulationCommand> _commands = new global::System.Collections.Generic.List<Proto.SimulationCommand>();
    [global::ProtoBuf.ProtoMember(2, Name=@"commands", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.SimulationCommand> commands {
      get { return _commands; }
    }

    /// <summary>
    /// Null is the default, and a null sub-message is not written. A room serialized without a
    /// board state comes back with boardState null, so readers must check for null before use.
    /// </summary>
    private Proto.BoardState _boardState = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"boardState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.BoardState boardState {
      get { return _boardState; }
      set { _boardState = value; }
    }
    private Proto.CharacterParty _partyState = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"partyState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.CharacterParty partyState {
      get { return _partyState; }
      set { _partyState = value; }
    }
    /// <summary>
    /// Zero is omitted on the wire, so an explicit 0 and an absent value read back the same.
    /// </summary>
    private int _nextRoom = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nextRoom", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nextRoom {
      get { return _nextRoom; }
      set { _nextRoom = value; }
    }
    /// <summary>
    /// False equals the default and is not written; only true adds bytes to the message.
    /// </summary>
    private bool _retreat = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"retreat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool retreat {
      get { return _retreat; }
      set { _retreat = value; }
    }
    /// <summary>
    /// Like boardState and partyState, this stays null after deserialization whenever the sender
    /// left it unset.
    /// </summary>
    private Proto.PlayerPerformance _performance = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"performance", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Proto.PlayerPerformance performance {
      get { return _performance; }
      set { _performance = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerTurn")]
  public class PlayerTurn : global::ProtoBuf.IExtensible {

      /// <summary>
      /// Both the initializer and DefaultValue are -1, so an unset turn index is not written and
      /// reads back as -1. Under TwosComplement a written negative int costs a ten-byte varint,
      /// while a value such as 3 costs one byte.
      /// </summary>
      private int _turnIndex = -1;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"turnIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(-1)]
      public int turnIndex {
        get { return _turnIndex; }
        set { _turnIndex = value; }
      }
      /// <summary>
      /// An empty string equals the default and is omitted, so an empty playerId and a missing one
      /// cannot be told apart after deserialization.
      /// </summary>
      private string _playerId = "";
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string playerId {
        get { return _playerId; }
        set { _playerId = value; }
      }
      /// <summary>
      /// Zero ping is omitted; positive values are varints, for example 150 takes two bytes after
      /// the tag.
      /// </summary>
      private int _playerPing = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerPing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int playerPing {
        get { return _playerPing; }
        set { _playerPing = value; }
      }
      /// <summary>
      /// Written only when non-empty. The string travels as-is, and nothing in this class computes
      /// or checks it.
      /// </summary>
      private string _gameStateChecksum = "";
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"gameStateChecksum", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue("")]
      public string gameStateChecksum {
        get { return _gameStateChecksum; }
        set { _gameStateChecksum = value; }
      }
      /// <summary>
      /// A long varint whose size grows with magnitude. Zero is skipped as the default, so a zero
      /// time and an absent time read back identically.
      /// </summary>
      private long _serverTime = default(long);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(long))]
      public long serverTime {
        get { return _serverTime; }
        set { _serverTime = value; }
      }
      private int _historicalTimeLag = default(int);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"historicalTimeLag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int historicalTimeLag {
        get { return _historicalTimeLag; }
        set { _historicalTimeLag = value; }
      }
      private int _playerFramerateLag = default(int);
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"playerFramerateLag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int playerFramerateLag {
        get { return _playerFramerateLag; }
        set { _playerFramerateLag = value; }
      }
      /// <summary>
      /// Uses tag 8 here while CompleteDungeonRoom uses tag 2 for its command list. The two
      /// containers are separate messages and their numbers are independent.
      /// </summary>
      private readonly global::System.Collections.Generic.List<Proto.SimulationCommand> _commands = new global::System.Collections.Generic.List<Proto.SimulationCommand>();
      [global::ProtoBuf.ProtoMember(8, Name=@"commands", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<Proto.SimulationCommand> commands {
        get { return _commands; }
      }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SimulationCommand")]
  public class SimulationCommand : global::ProtoBuf.IExtensible {

      /// <summary>
      /// The default is USE_SKILL, which is 0. A skill command therefore writes no type field at
      /// all, and the reader gets USE_SKILL from the initializer.
      /// </summary>
      private Proto.SimulationCommand.Type _type = Proto.SimulationCommand.Type.USE_SKILL;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(Proto.SimulationCommand.Type.USE_SKILL)]
      public Proto.SimulationCommand.Type type {
        get { return _type; }
        set { _type = value; }
      }
      private int _index = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int index {
        get { return _index; }
        set { _index = value; }
      }
      private int _turnIndex = default(int);
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"turnIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int turnIndex {
        get { return _turnIndex; }
        set { _turnIndex = value; }
      }
      /// <summary>
      /// The type field and the four payload fields are independent members. This class does not
      /// tie them together, so whichever payload matches type is up to the code that builds and
      /// reads the command, and several or none may be set.
      /// </summary>
      private Proto.UseSkillCommand _skill = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.UseSkillCommand skill {
        get { return _skill; }
        set { _skill = value; }
      }
      private Proto.QTECommand _qte = null;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"qte", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.QTECommand qte {
        get { return _qte; }
        set { _qte = value; }
      }
      private Proto.MatchCommand _match = null;
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"match", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.MatchCommand match {
        get { return _match; }
        set { _match = value; }
      }
      private Proto.ConsumeItemCommand _consumeItem = null;
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"consumeItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public Proto.ConsumeItemCommand consumeItem {
        get { return _consumeItem; }
        set { _consumeItem = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Each member is written as its numeric Value as a varint, so the numbers, not the names, must
    /// stay stable.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type {

      [global::ProtoBuf.ProtoEnum(Name=@"USE_SKILL", Value=0)]
      USE_SKILL = 0,

      [global::ProtoBuf.ProtoEnum(Name=@"QTE", Value=1)]
      QTE = 1,

      [global::ProtoBuf.ProtoEnum(Name=@"MATCH", Value=2)]
      MATCH = 2,

      [global::ProtoBuf.ProtoEnum(Name=@"CONSUME_ITEM", Value=3)]
      CONSUME_ITEM = 3,

      /// <summary>
      /// TAG and COLLECT_LOOT have no payload field in SimulationCommand; a command of these types
      /// carries only index and turnIndex.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"TAG", Value=4)]
      TAG = 4,

      [global::ProtoBuf.ProtoEnum(Name=@"COLLECT_LOOT", Value=5)]
      COLLECT_LOOT = 5,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Skill = USE_SKILL,
      /// <summary>
      /// Aliases share numbers with the wire names, so Type.Match == Type.MATCH is true.
      /// Enum.ToString or Enum.GetName on a shared value may return either spelling, so compare
      /// values rather than name strings.
      /// </summary>
      Match = MATCH,
      Potion = CONSUME_ITEM,
      Tag = TAG
    }
  
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseSkillCommand")]
  public class UseSkillCommand : global::ProtoBuf.IExtensible {

      /// <summary>
      /// A skill id of 0 equals the default and is not written.
      /// </summary>
      private int _skillId = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int skillId {
        get { return _skillId; }
        set { _skillId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QTECommand")]
  public class QTECommand : global::ProtoBuf.IExtensible {

      /// <summary>
      /// FixedSize writes the float as a four-byte fixed32 whenever it is written, regardless of
      /// value. 0.0f equals the default and is skipped.
      /// </summary>
      private float _result = default(float);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [global::System.ComponentModel.DefaultValue(default(float))]
      public float result {
        get { return _result; }
        set { _result = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MatchCommand")]
  public class MatchCommand : global::ProtoBuf.IExtensible {

    /// <summary>
    /// Each BoardSlotIndex is written as a separate length-delimited entry under tag 1, and list
    /// order is preserved.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Proto.BoardSlotIndex> _slotIndexes = new global::System.Collections.Generic.List<Proto.BoardSlotIndex>();
    [global::ProtoBuf.ProtoMember(1, Name=@"slotIndexes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Proto.BoardSlotIndex> slotIndexes {
      get { return _slotIndexes; }
    }

      /// <summary>
      /// The default is PLAYER, which is 0, so player-sourced matches omit the source field.
      /// </summary>
      private Proto.MatchCommand.MatchSource _source = Proto.MatchCommand.MatchSource.PLAYER;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(Proto.MatchCommand.MatchSource.PLAYER)]
      public Proto.MatchCommand.MatchSource source {
        get { return _source; }
        set { _source = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::ProtoBuf.ProtoContract(Name=@"MatchSource")]
    public enum MatchSource {
            
      [global::ProtoBuf.ProtoEnum(Name=@"PLAYER", Value=0)]
      PLAYER = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"CASCADE", Value=1)]
      CASCADE = 1,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Auto = CASCADE,
      /// <summary>
      /// AI has value 0, the same as PLAYER. A match marked AI is serialized exactly like a PLAYER
      /// match, and after a round trip the two cannot be distinguished.
      /// </summary>
      AI = PLAYER
    }
  
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ConsumeItemCommand")]
  public class ConsumeItemCommand : global::ProtoBuf.IExtensible {

      /// <summary>
      /// An item model id of 0 is not written and reads back as 0 from the initializer.
      /// </summary>
      private int _itemModelId = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemModelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int itemModelId {
        get { return _itemModelId; }
        set { _itemModelId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
