/*
 * Holds one player's saved account and game state as a protobuf-net contract, so that it can be
 * written to and read from the protocol buffers wire format. Each property wraps one private
 * field, and the serializer identifies each member by its ProtoMember tag number rather than by
 * its C# name, so the tags alone fix the wire layout. Each single-valued member has a DefaultValue
 * that matches its field initializer. As a result, values still at their default are left out when
 * writing and come back from the initializer when reading. List members are created once and
 * exposed without setters, so data only enters them by being added. An extension object keeps any
 * tags that this contract does not declare.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The contract name only matters for schema text; encoded bytes carry tag numbers and never the
  /// class name, so renaming the class leaves stored data readable.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Player")]
  [global::System.Serializable]
  public class Player : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The serializer builds instances through this parameterless constructor before it reads any
    /// fields, so every field initializer below has already run and supplies the value for any tag
    /// that is absent from the input.
    /// </summary>
    public Player() {}
    
    /// <summary>
    /// Starts as the empty string, which equals its DefaultValue, so a player whose id was never
    /// set writes no tag 1 and reads back as "".
    /// </summary>
    private string _id = "";
    /// <summary>
    /// Tag 1 is this member's identity on the wire; giving it to another member, or changing it
    /// here, would make existing data load into the wrong property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _version = default(int);
    /// <summary>
    /// TwosComplement makes this a plain varint: small non-negative values take one or two bytes,
    /// but any negative value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Read-only and created with the instance, so it is never null; callers change its contents
    /// with Add or Clear and cannot swap in a new list. When data is merged into an existing
    /// Player, items read under tag 4 are appended to whatever the list already holds.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CurrencyAmount> _currencies = new global::System.Collections.Generic.List<CurrencyAmount>();
    [global::ProtoBuf.ProtoMember(4, Name=@"currencies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CurrencyAmount> currencies
    {
      get { return _currencies; }
    }
  
    /// <summary>
    /// Like every list here, an empty list writes nothing, and a reader that finds no tag 5 leaves
    /// it empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Character> _characters = new global::System.Collections.Generic.List<Character>();
    [global::ProtoBuf.ProtoMember(5, Name=@"characters", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Character> characters
    {
      get { return _characters; }
    }
  
    /// <summary>
    /// Kept as a stored number; nothing in this class compares it with the size of characters, so
    /// any limit is enforced by the code that sets it.
    /// </summary>
    private int _characterLimit = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"characterLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int characterLimit
    {
      get { return _characterLimit; }
      set { _characterLimit = value; }
    }
    /// <summary>
    /// The limits stored under tags 8 and 45 sit beside this list but are not checked against its
    /// length anywhere in this class.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Item> _inventory = new global::System.Collections.Generic.List<Item>();
    [global::ProtoBuf.ProtoMember(7, Name=@"inventory", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Item> inventory
    {
      get { return _inventory; }
    }
  
    private int _itemLimit = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"itemLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int itemLimit
    {
      get { return _itemLimit; }
      set { _itemLimit = value; }
    }
    /// <summary>
    /// The Obsolete attribute only makes the compiler warn wherever code touches this property; the
    /// ProtoMember attribute still maps tag 9, so stored data under it is still read and written
    /// back.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerDungeon> _completedDungeons = new global::System.Collections.Generic.List<PlayerDungeon>();
    [global::ProtoBuf.ProtoMember(9, Name=@"completedDungeons", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<PlayerDungeon> completedDungeons
    {
      get { return _completedDungeons; }
    }
  
    private readonly global::System.Collections.Generic.List<PlayerPack> _packs = new global::System.Collections.Generic.List<PlayerPack>();
    [global::ProtoBuf.ProtoMember(10, Name=@"packs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerPack> packs
    {
      get { return _packs; }
    }
  
    /// <summary>
    /// Initializer and DefaultValue are both 1. For example, a level-1 player writes no tag 11 and
    /// loads back as 1 from this initializer; if only one of the two were changed, say the
    /// initializer to 0, that same player would reload at level 0.
    /// </summary>
    private int _level = (int)1;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private int _xp = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int xp
    {
      get { return _xp; }
      set { _xp = value; }
    }
    private int _requiredXP = default(int);
    /// <summary>
    /// Tag 24 is declared between tags 12 and 13; declaration order has no effect on the wire, only
    /// the tag value does.
    /// </summary>
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"requiredXP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int requiredXP
    {
      get { return _requiredXP; }
      set { _requiredXP = value; }
    }
    /// <summary>
    /// Null by default, and null is not written, so a player with no dungeon loads with this still
    /// null; readers must check it before use.
    /// </summary>
    private DungeonState _dungeon = null;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"dungeon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DungeonState dungeon
    {
      get { return _dungeon; }
      set { _dungeon = value; }
    }
    private readonly global::System.Collections.Generic.List<PlayerItem> _equipped = new global::System.Collections.Generic.List<PlayerItem>();
    /// <summary>
    /// Tag 16 is declared ahead of tags 14, 15 and 18, again without any effect on encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, Name=@"equipped", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerItem> equipped
    {
      get { return _equipped; }
    }
  
    /// <summary>
    /// Unpacked, so each element goes out as its own tag-14 varint field; protobuf readers accept
    /// both packed and unpacked forms for repeated numbers, so switching the option later does not
    /// break reading old data.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _unlockedMapLocations = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(14, Name=@"unlockedMapLocations", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<int> unlockedMapLocations
    {
      get { return _unlockedMapLocations; }
    }
  
    private readonly global::System.Collections.Generic.List<CompletedMapLocation> _completedMapLocations = new global::System.Collections.Generic.List<CompletedMapLocation>();
    [global::ProtoBuf.ProtoMember(15, Name=@"completedMapLocations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<CompletedMapLocation> completedMapLocations
    {
      get { return _completedMapLocations; }
    }
  
    private readonly global::System.Collections.Generic.List<MapRegionLastLocation> _mapRegionLastLocations = new global::System.Collections.Generic.List<MapRegionLastLocation>();
    [global::ProtoBuf.ProtoMember(18, Name=@"mapRegionLastLocations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<MapRegionLastLocation> mapRegionLastLocations
    {
      get { return _mapRegionLastLocations; }
    }
  
    /// <summary>
    /// Holds plain id strings; nothing in this class checks that they match entries in characters
    /// or that they are unique.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _partyCharacterIds = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(19, Name=@"partyCharacterIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> partyCharacterIds
    {
      get { return _partyCharacterIds; }
    }
  
    /// <summary>
    /// The initializer and DefaultValue are both "English", so that value is never written, and a
    /// record without tag 20 loads as "English" rather than empty.
    /// </summary>
    private string _localeName = "English";
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"localeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("English")]
    public string localeName
    {
      get { return _localeName; }
      set { _localeName = value; }
    }
    /// <summary>
    /// This member and the one under tag 22 default to "", separately from localeName's "English"
    /// default.
    /// </summary>
    private string _itemsContentVersion = "";
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"itemsContentVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string itemsContentVersion
    {
      get { return _itemsContentVersion; }
      set { _itemsContentVersion = value; }
    }
    private string _itemsLocaleName = "";
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"itemsLocaleName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string itemsLocaleName
    {
      get { return _itemsLocaleName; }
      set { _itemsLocaleName = value; }
    }
    private readonly global::System.Collections.Generic.List<PlayerProduct> _products = new global::System.Collections.Generic.List<PlayerProduct>();
    [global::ProtoBuf.ProtoMember(23, Name=@"products", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerProduct> products
    {
      get { return _products; }
    }
  
    /// <summary>
    /// Starts at 1.0, matching its DefaultValue, so an unchanged difficulty is omitted and restored
    /// as 1.0 on load.
    /// </summary>
    private double _difficulty = (double)1;
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)1)]
    public double difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }
    /// <summary>
    /// Each id is written as its own unpacked varint field under tag 26, and a List keeps
    /// duplicates and insertion order exactly as read.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _storySectionIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(26, Name=@"storySectionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> storySectionIds
    {
      get { return _storySectionIds; }
    }
  
    /// <summary>
    /// Separate list under tag 27; this class does not tie its contents to storySectionIds.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _completeSectionIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(27, Name=@"completeSectionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> completeSectionIds
    {
      get { return _completeSectionIds; }
    }
  
    /// <summary>
    /// The enum is written as the varint of its numeric value: NORMAL (0) matches the default and
    /// is omitted, while HARD writes 1 under tag 28.
    /// </summary>
    private Player.DifficultyMode _difficultyMode = Player.DifficultyMode.NORMAL;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"difficultyMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Player.DifficultyMode.NORMAL)]
    public Player.DifficultyMode difficultyMode
    {
      get { return _difficultyMode; }
      set { _difficultyMode = value; }
    }
    /// <summary>
    /// Null unless assigned; an absent tag 29 leaves it null after loading.
    /// </summary>
    private EnergyFillRule _energyFillRule = null;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"energyFillRule", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public EnergyFillRule energyFillRule
    {
      get { return _energyFillRule; }
      set { _energyFillRule = value; }
    }
    /// <summary>
    /// Defaults to 0, and 0 is not written, so an unset time and an explicit 0 cannot be told apart
    /// after a round trip.
    /// </summary>
    private long _energyFillTime = default(long);
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"energyFillTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long energyFillTime
    {
      get { return _energyFillTime; }
      set { _energyFillTime = value; }
    }
    private int _compatibilityVersion = default(int);
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"compatibilityVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int compatibilityVersion
    {
      get { return _compatibilityVersion; }
      set { _compatibilityVersion = value; }
    }
    /// <summary>
    /// Stored independently of the unseen list below; nothing here increments it or relates it to
    /// that list's contents.
    /// </summary>
    private int _unseenAutoIncrement = default(int);
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"unseenAutoIncrement", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unseenAutoIncrement
    {
      get { return _unseenAutoIncrement; }
      set { _unseenAutoIncrement = value; }
    }
    private readonly global::System.Collections.Generic.List<PlayerUnseen> _unseen = new global::System.Collections.Generic.List<PlayerUnseen>();
    [global::ProtoBuf.ProtoMember(33, Name=@"unseen", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerUnseen> unseen
    {
      get { return _unseen; }
    }
  
    /// <summary>
    /// Defaults to 1 and is still serialized under tag 34 despite Obsolete; code reading it gets 1
    /// when the tag is absent.
    /// </summary>
    private int _currentPlaythrough = (int)1;
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"currentPlaythrough", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    [global::System.Obsolete]
    public int currentPlaythrough
    {
      get { return _currentPlaythrough; }
      set { _currentPlaythrough = value; }
    }
    private readonly global::System.Collections.Generic.List<int> _currentPlaythroughMapLocations = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(35, Name=@"currentPlaythroughMapLocations", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<int> currentPlaythroughMapLocations
    {
      get { return _currentPlaythroughMapLocations; }
    }
  
    /// <summary>
    /// This member and the obsolete lists before it keep their tags mapped, so older saved data
    /// still round-trips through them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _previousPlaythroughMapLocations = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(36, Name=@"previousPlaythroughMapLocations", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<int> previousPlaythroughMapLocations
    {
      get { return _previousPlaythroughMapLocations; }
    }
  
    private readonly global::System.Collections.Generic.List<PlayerMapLocation> _mapLocations = new global::System.Collections.Generic.List<PlayerMapLocation>();
    [global::ProtoBuf.ProtoMember(37, Name=@"mapLocations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Obsolete]
    public global::System.Collections.Generic.List<PlayerMapLocation> mapLocations
    {
      get { return _mapLocations; }
    }
  
    /// <summary>
    /// Holds Ally entries under tag 38; the timestamp under tag 39 is a separate field that this
    /// class never updates when the list changes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Ally> _allies = new global::System.Collections.Generic.List<Ally>();
    [global::ProtoBuf.ProtoMember(38, Name=@"allies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Ally> allies
    {
      get { return _allies; }
    }
  
    private long _alliesUpdatedTimestamp = default(long);
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name=@"alliesUpdatedTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long alliesUpdatedTimestamp
    {
      get { return _alliesUpdatedTimestamp; }
      set { _alliesUpdatedTimestamp = value; }
    }
    private long _lastActive = default(long);
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name=@"lastActive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long lastActive
    {
      get { return _lastActive; }
      set { _lastActive = value; }
    }
    /// <summary>
    /// This and the next two ids are independent strings, each empty by default and therefore left
    /// out until set.
    /// </summary>
    private string _facebookUserId = "";
    [global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"facebookUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string facebookUserId
    {
      get { return _facebookUserId; }
      set { _facebookUserId = value; }
    }
    private string _gameCenterUserId = "";
    [global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"gameCenterUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string gameCenterUserId
    {
      get { return _gameCenterUserId; }
      set { _gameCenterUserId = value; }
    }
    private string _googlePlayUserId = "";
    [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"googlePlayUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string googlePlayUserId
    {
      get { return _googlePlayUserId; }
      set { _googlePlayUserId = value; }
    }
    /// <summary>
    /// Read-only list like the others, appended to on merge, never null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerMessage> _messages = new global::System.Collections.Generic.List<PlayerMessage>();
    [global::ProtoBuf.ProtoMember(44, Name=@"messages", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerMessage> messages
    {
      get { return _messages; }
    }
  
    private int _inventoryLimit = default(int);
    [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"inventoryLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int inventoryLimit
    {
      get { return _inventoryLimit; }
      set { _inventoryLimit = value; }
    }
    /// <summary>
    /// A stored flag, not computed: this class never derives it from inventory size or
    /// inventoryLimit, so it only changes when assigned.
    /// </summary>
    private bool _inventoryFull = default(bool);
    [global::ProtoBuf.ProtoMember(46, IsRequired = false, Name=@"inventoryFull", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool inventoryFull
    {
      get { return _inventoryFull; }
      set { _inventoryFull = value; }
    }
    /// <summary>
    /// Defaults to 0 and is written under tag 47 only when it differs from 0.
    /// </summary>
    private int _testBin = default(int);
    [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"testBin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int testBin
    {
      get { return _testBin; }
      set { _testBin = value; }
    }
    /// <summary>
    /// Packed, so all elements go out as one length-delimited block under tag 48 instead of one tag
    /// per element, which is smaller for long lists.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _singleDropPackIds = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Unlike the unpacked int lists elsewhere in this class, this one is the only member marked
    /// Packed.
    /// </summary>
    [global::ProtoBuf.ProtoMember(48, Name=@"singleDropPackIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = MemberSerializationOptions.Packed)]
    public global::System.Collections.Generic.List<int> singleDropPackIds
    {
      get { return _singleDropPackIds; }
    }
  
    /// <summary>
    /// Stored under tag 49, empty by default.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerAchievement> _achievements = new global::System.Collections.Generic.List<PlayerAchievement>();
    [global::ProtoBuf.ProtoMember(49, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerAchievement> achievements
    {
      get { return _achievements; }
    }
  
    private int _inviteCount = default(int);
    [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"inviteCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int inviteCount
    {
      get { return _inviteCount; }
      set { _inviteCount = value; }
    }
    /// <summary>
    /// A plain stored int; nothing in this class compares it with version or compatibilityVersion.
    /// </summary>
    private int _clientVersion = default(int);
    [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name=@"clientVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int clientVersion
    {
      get { return _clientVersion; }
      set { _clientVersion = value; }
    }
    /// <summary>
    /// This and the other four ad settings share the PlayerAdConfig type and are told apart only by
    /// tag; each is null until set.
    /// </summary>
    private PlayerAdConfig _scrollsAd = null;
    [global::ProtoBuf.ProtoMember(52, IsRequired = false, Name=@"scrollsAd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerAdConfig scrollsAd
    {
      get { return _scrollsAd; }
      set { _scrollsAd = value; }
    }
    private PlayerAdConfig _emeraldsAd = null;
    [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name=@"emeraldsAd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerAdConfig emeraldsAd
    {
      get { return _emeraldsAd; }
      set { _emeraldsAd = value; }
    }
    private PlayerAdConfig _goldAd = null;
    [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name=@"goldAd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerAdConfig goldAd
    {
      get { return _goldAd; }
      set { _goldAd = value; }
    }
    private PlayerAdConfig _ticketsAd = null;
    /// <summary>
    /// Tag 87 is declared among tags 52 to 55, which leaves the encoding unchanged since only tag
    /// values matter.
    /// </summary>
    [global::ProtoBuf.ProtoMember(87, IsRequired = false, Name=@"ticketsAd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerAdConfig ticketsAd
    {
      get { return _ticketsAd; }
      set { _ticketsAd = value; }
    }
    private PlayerAdConfig _interstitial = null;
    [global::ProtoBuf.ProtoMember(55, IsRequired = false, Name=@"interstitial", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerAdConfig interstitial
    {
      get { return _interstitial; }
      set { _interstitial = value; }
    }
    /// <summary>
    /// This and the paid timestamp default to 0 and are omitted while 0.
    /// </summary>
    private long _createdTimestamp = default(long);
    [global::ProtoBuf.ProtoMember(56, IsRequired = false, Name=@"createdTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long createdTimestamp
    {
      get { return _createdTimestamp; }
      set { _createdTimestamp = value; }
    }
    private long _paidTimestamp = default(long);
    [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name=@"paidTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long paidTimestamp
    {
      get { return _paidTimestamp; }
      set { _paidTimestamp = value; }
    }
    /// <summary>
    /// A plain bool under tag 58; false is the default and is never written.
    /// </summary>
    private bool _remoteLogging = default(bool);
    [global::ProtoBuf.ProtoMember(58, IsRequired = false, Name=@"remoteLogging", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool remoteLogging
    {
      get { return _remoteLogging; }
      set { _remoteLogging = value; }
    }
    private string _currentDeviceId = "";
    [global::ProtoBuf.ProtoMember(69, IsRequired = false, Name=@"currentDeviceId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string currentDeviceId
    {
      get { return _currentDeviceId; }
      set { _currentDeviceId = value; }
    }
    /// <summary>
    /// Rewards list and its timestamp under tag 71 are separate fields; the class does not keep
    /// them in step.
    /// </summary>
    private readonly global::System.Collections.Generic.List<LoginReward> _loginRewards = new global::System.Collections.Generic.List<LoginReward>();
    [global::ProtoBuf.ProtoMember(70, Name=@"loginRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<LoginReward> loginRewards
    {
      get { return _loginRewards; }
    }
  
    private long _loginRewardsTimestamp = default(long);
    [global::ProtoBuf.ProtoMember(71, IsRequired = false, Name=@"loginRewardsTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long loginRewardsTimestamp
    {
      get { return _loginRewardsTimestamp; }
      set { _loginRewardsTimestamp = value; }
    }
    private string _loginRewardsReminderNotificationId = "";
    [global::ProtoBuf.ProtoMember(72, IsRequired = false, Name=@"loginRewardsReminderNotificationId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string loginRewardsReminderNotificationId
    {
      get { return _loginRewardsReminderNotificationId; }
      set { _loginRewardsReminderNotificationId = value; }
    }
    /// <summary>
    /// A List of strings, so checking whether an id is already present means a linear search, and
    /// the list itself does not prevent duplicates.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _processedLCDTransactionIds = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(73, Name=@"processedLCDTransactionIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> processedLCDTransactionIds
    {
      get { return _processedLCDTransactionIds; }
    }
  
    /// <summary>
    /// NONE (0) is the default and is omitted; EXPIRED writes 1 and COMPLETED writes 2 under tag
    /// 74.
    /// </summary>
    private Player.LoginRewardsResetReason _loginRewardsResetReason = Player.LoginRewardsResetReason.NONE;
    [global::ProtoBuf.ProtoMember(74, IsRequired = false, Name=@"loginRewardsResetReason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Player.LoginRewardsResetReason.NONE)]
    public Player.LoginRewardsResetReason loginRewardsResetReason
    {
      get { return _loginRewardsResetReason; }
      set { _loginRewardsResetReason = value; }
    }
    /// <summary>
    /// Unpacked, in contrast to the packed pack ids under tag 48; each product id is its own tag-75
    /// field.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _singlePurchaseProductIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(75, Name=@"singlePurchaseProductIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> singlePurchaseProductIds
    {
      get { return _singlePurchaseProductIds; }
    }
  
    /// <summary>
    /// Null by default, like every nested message member here, and must be checked before use.
    /// </summary>
    private PlayerPerformance _performance = null;
    [global::ProtoBuf.ProtoMember(76, IsRequired = false, Name=@"performance", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPerformance performance
    {
      get { return _performance; }
      set { _performance = value; }
    }
    private int _rating = default(int);
    [global::ProtoBuf.ProtoMember(77, IsRequired = false, Name=@"rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rating
    {
      get { return _rating; }
      set { _rating = value; }
    }
    /// <summary>
    /// The current league is a single nullable member, while earlier leagues live in the list under
    /// tag 80 of the same PlayerLeague type.
    /// </summary>
    private PlayerLeague _league = null;
    [global::ProtoBuf.ProtoMember(79, IsRequired = false, Name=@"league", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerLeague league
    {
      get { return _league; }
      set { _league = value; }
    }
    private readonly global::System.Collections.Generic.List<PlayerLeague> _previousLeagues = new global::System.Collections.Generic.List<PlayerLeague>();
    [global::ProtoBuf.ProtoMember(80, Name=@"previousLeagues", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerLeague> previousLeagues
    {
      get { return _previousLeagues; }
    }
  
    /// <summary>
    /// Casual and ranked results share the ArenaResult type and are kept apart only by tags 81 and
    /// 82.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ArenaResult> _casualArenaResults = new global::System.Collections.Generic.List<ArenaResult>();
    [global::ProtoBuf.ProtoMember(81, Name=@"casualArenaResults", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ArenaResult> casualArenaResults
    {
      get { return _casualArenaResults; }
    }
  
    private readonly global::System.Collections.Generic.List<ArenaResult> _rankedArenaResults = new global::System.Collections.Generic.List<ArenaResult>();
    [global::ProtoBuf.ProtoMember(82, Name=@"rankedArenaResults", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ArenaResult> rankedArenaResults
    {
      get { return _rankedArenaResults; }
    }
  
    /// <summary>
    /// Defaults to 0 and is not written while 0.
    /// </summary>
    private long _shieldExpires = default(long);
    [global::ProtoBuf.ProtoMember(83, IsRequired = false, Name=@"shieldExpires", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long shieldExpires
    {
      get { return _shieldExpires; }
      set { _shieldExpires = value; }
    }
    /// <summary>
    /// Starts at 10, matching its DefaultValue, so a player holding exactly 10 points writes no tag
    /// 84 and still loads with 10.
    /// </summary>
    private int _rankingPoints = (int)10;
    [global::ProtoBuf.ProtoMember(84, IsRequired = false, Name=@"rankingPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)10)]
    public int rankingPoints
    {
      get { return _rankingPoints; }
      set { _rankingPoints = value; }
    }
    /// <summary>
    /// Null until a quest is assigned; an absent tag 85 keeps it null.
    /// </summary>
    private PlayerQuest _quest = null;
    [global::ProtoBuf.ProtoMember(85, IsRequired = false, Name=@"quest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerQuest quest
    {
      get { return _quest; }
      set { _quest = value; }
    }
    private int _nameChanges = default(int);
    [global::ProtoBuf.ProtoMember(86, IsRequired = false, Name=@"nameChanges", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nameChanges
    {
      get { return _nameChanges; }
      set { _nameChanges = value; }
    }
    /// <summary>
    /// Nullable like the other nested messages; tag 90 is absent from the output while this is
    /// null.
    /// </summary>
    private PlayerMap _map = null;
    [global::ProtoBuf.ProtoMember(90, IsRequired = false, Name=@"map", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerMap map
    {
      get { return _map; }
      set { _map = value; }
    }
    private int _lastLeagueSeason = default(int);
    [global::ProtoBuf.ProtoMember(91, IsRequired = false, Name=@"lastLeagueSeason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int lastLeagueSeason
    {
      get { return _lastLeagueSeason; }
      set { _lastLeagueSeason = value; }
    }
    /// <summary>
    /// Separate from energyFillTime under tag 30; both default to 0 and neither is derived from the
    /// other here.
    /// </summary>
    private long _arenaEnergyFillTime = default(long);
    [global::ProtoBuf.ProtoMember(92, IsRequired = false, Name=@"arenaEnergyFillTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long arenaEnergyFillTime
    {
      get { return _arenaEnergyFillTime; }
      set { _arenaEnergyFillTime = value; }
    }
    /// <summary>
    /// Starts null; the serializer stores tags that it cannot match to a member here, so they are
    /// written back out unchanged and not lost on a save.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implements IExtensible by handing the field to protobuf-net by reference: with
    /// createIfMissing true the helper creates and stores an extension object on first use, while
    /// with false it returns whatever is already there.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// The ProtoEnum values fix the numbers on the wire, so renaming a member is harmless but
    /// changing its Value would make existing data decode as a different mode.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"DifficultyMode")]
    public enum DifficultyMode
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"NORMAL", Value=0)]
      NORMAL = 0,
            
      /// <summary>
      /// Hard below has the same value 1, so comparisons with either name are equal and a switch
      /// may use only one of them as a case label.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"HARD", Value=1)]
      HARD = 1,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Hard = HARD
    }
  
    /// <summary>
    /// Values 0 to 2 are pinned by ProtoEnum the same way; NONE doubles as the member's default.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"LoginRewardsResetReason")]
    public enum LoginRewardsResetReason
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
      NONE = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"EXPIRED", Value=1)]
      EXPIRED = 1,
            
      /// <summary>
      /// COMPLETED is 2 on the wire; Completed below shares that value, so it adds no new state and
      /// cannot appear beside COMPLETED in one switch.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"COMPLETED", Value=2)]
      COMPLETED = 2,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Expired = EXPIRED,
      Completed = COMPLETED
    }
  
  }
  
}
