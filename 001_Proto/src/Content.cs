/*
 * Holds the whole content catalog as one protobuf-net message with twenty-three tagged fields.
 * Most are repeated lists of other contract types, alongside two optional sub-messages (map and
 * board) and one string (version). Each list is created by its field initializer and exposed
 * through a getter only, so the deserializer fills the existing list and callers add to it rather
 * than replace it. The two reference fields default to null and stay null when the message omits
 * them. Fields with tags this class does not declare are kept in the extension object, so they
 * survive a read and a re-write.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// All game content the server hands out: the client indexes it once (Service.Content).
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Content")]
  [global::System.Serializable]
  public class Content : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net needs this parameterless constructor to create the instance before filling it,
    /// and every list already exists by then.
    /// </summary>
    public Content() {}
    
    /// <summary>
    /// The initializer and DefaultValue name the same default, and protobuf-net writes the field
    /// only when the value differs, so a reader cannot tell an unset version from one set to that
    /// default.
    /// </summary>
    private string _version = "";
    /// <summary>
    /// Content version; the part before the first underscore is shown.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// Tag 2 is an unpacked repeated field: each element travels as its own entry and is appended
    /// to this list in wire order. Tag numbers, not property names, identify fields on the wire, so
    /// renumbering any member breaks reading of existing data.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Constant> _constants = new global::System.Collections.Generic.List<Constant>();
    [global::ProtoBuf.ProtoMember(2, Name=@"constants", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Constant> constants
    {
      get { return _constants; }
    }
  
    private readonly global::System.Collections.Generic.List<Asset> _assets = new global::System.Collections.Generic.List<Asset>();
    [global::ProtoBuf.ProtoMember(3, Name=@"assets", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Asset> assets
    {
      get { return _assets; }
    }
  
    private readonly global::System.Collections.Generic.List<Locale> _locales = new global::System.Collections.Generic.List<Locale>();
    [global::ProtoBuf.ProtoMember(4, Name=@"locales", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Locale> locales
    {
      get { return _locales; }
    }
  
    /// <summary>
    /// The property is named after the wire name, not the element type. Renaming it in C# leaves
    /// the format alone, because the format keys on tag 5.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterClass> _classes = new global::System.Collections.Generic.List<CharacterClass>();
    [global::ProtoBuf.ProtoMember(5, Name=@"classes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterClass> classes
    {
      get { return _classes; }
    }
  
    private readonly global::System.Collections.Generic.List<CharacterOptions> _characterOptions = new global::System.Collections.Generic.List<CharacterOptions>();
    [global::ProtoBuf.ProtoMember(6, Name=@"characterOptions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterOptions> characterOptions
    {
      get { return _characterOptions; }
    }
  
    private readonly global::System.Collections.Generic.List<ItemModel> _items = new global::System.Collections.Generic.List<ItemModel>();
    [global::ProtoBuf.ProtoMember(7, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ItemModel> items
    {
      get { return _items; }
    }
  
    private readonly global::System.Collections.Generic.List<Slot> _slots = new global::System.Collections.Generic.List<Slot>();
    [global::ProtoBuf.ProtoMember(8, Name=@"slots", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Slot> slots
    {
      get { return _slots; }
    }
  
    private readonly global::System.Collections.Generic.List<Craft> _crafts = new global::System.Collections.Generic.List<Craft>();
    [global::ProtoBuf.ProtoMember(9, Name=@"crafts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Craft> crafts
    {
      get { return _crafts; }
    }
  
    private readonly global::System.Collections.Generic.List<Pack> _packs = new global::System.Collections.Generic.List<Pack>();
    [global::ProtoBuf.ProtoMember(10, Name=@"packs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Pack> packs
    {
      get { return _packs; }
    }
  
    private readonly global::System.Collections.Generic.List<Product> _products = new global::System.Collections.Generic.List<Product>();
    [global::ProtoBuf.ProtoMember(11, Name=@"products", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Product> products
    {
      get { return _products; }
    }
  
    private readonly global::System.Collections.Generic.List<Character> _enemies = new global::System.Collections.Generic.List<Character>();
    [global::ProtoBuf.ProtoMember(12, Name=@"enemies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Character> enemies
    {
      get { return _enemies; }
    }
  
    private readonly global::System.Collections.Generic.List<Dungeon> _dungeons = new global::System.Collections.Generic.List<Dungeon>();
    [global::ProtoBuf.ProtoMember(13, Name=@"dungeons", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Dungeon> dungeons
    {
      get { return _dungeons; }
    }
  
    /// <summary>
    /// Null by default, and a message without tag 14 leaves it null, so readers must check before
    /// use. Setting it back to null drops the field from the next write.
    /// </summary>
    private Map _map = null;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"map", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Map map
    {
      get { return _map; }
      set { _map = value; }
    }
    private readonly global::System.Collections.Generic.List<StorySection> _storySections = new global::System.Collections.Generic.List<StorySection>();
    [global::ProtoBuf.ProtoMember(15, Name=@"storySections", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<StorySection> storySections
    {
      get { return _storySections; }
    }
  
    /// <summary>
    /// Event types are carried as id and string pairs, so the set of kinds is data in the message,
    /// not a compiled enum.
    /// </summary>
    private readonly global::System.Collections.Generic.List<IdValue> _storyStepEventTypes = new global::System.Collections.Generic.List<IdValue>();
    [global::ProtoBuf.ProtoMember(16, Name=@"storyStepEventTypes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<IdValue> storyStepEventTypes
    {
      get { return _storyStepEventTypes; }
    }
  
    private readonly global::System.Collections.Generic.List<StoryStepUIElement> _storyStepUIElements = new global::System.Collections.Generic.List<StoryStepUIElement>();
    [global::ProtoBuf.ProtoMember(17, Name=@"storyStepUIElements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<StoryStepUIElement> storyStepUIElements
    {
      get { return _storyStepUIElements; }
    }
  
    private readonly global::System.Collections.Generic.List<Achievement> _achievements = new global::System.Collections.Generic.List<Achievement>();
    [global::ProtoBuf.ProtoMember(18, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Achievement> achievements
    {
      get { return _achievements; }
    }
  
    /// <summary>
    /// Because order carries meaning here, sorting or filtering this list in place changes the
    /// ranking for every later reader of this instance.
    /// </summary>
    private readonly global::System.Collections.Generic.List<League> _leagues = new global::System.Collections.Generic.List<League>();
    /// <summary>
    /// In league order, lowest first.
    /// </summary>
    [global::ProtoBuf.ProtoMember(19, Name=@"leagues", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<League> leagues
    {
      get { return _leagues; }
    }
  
    private readonly global::System.Collections.Generic.List<SpellUnlockRequirement> _spellUnlockRequirements = new global::System.Collections.Generic.List<SpellUnlockRequirement>();
    [global::ProtoBuf.ProtoMember(20, Name=@"spellUnlockRequirements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SpellUnlockRequirement> spellUnlockRequirements
    {
      get { return _spellUnlockRequirements; }
    }
  
    /// <summary>
    /// Like map, this is null unless tag 21 is present, so callers must check for null.
    /// </summary>
    private Board _board = null;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"board", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Board board
    {
      get { return _board; }
      set { _board = value; }
    }
    /// <summary>
    /// Each id is a separate varint entry under tag 22. A negative id costs ten bytes on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _standardLootPackIds = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Loot packs used when a room names none.
    /// </summary>
    [global::ProtoBuf.ProtoMember(22, Name=@"standardLootPackIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> standardLootPackIds
    {
      get { return _standardLootPackIds; }
    }
  
    private readonly global::System.Collections.Generic.List<Platform> _platforms = new global::System.Collections.Generic.List<Platform>();
    /// <summary>
    /// The asset bundles of each platform.
    /// </summary>
    [global::ProtoBuf.ProtoMember(23, Name=@"platforms", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Platform> platforms
    {
      get { return _platforms; }
    }
  
    /// <summary>
    /// Holds fields whose tags this class does not declare. Extensible.GetExtensionObject creates
    /// it lazily, only when called with createIfMissing true, so it stays null for messages with no
    /// unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it is reachable only through an IExtensible reference.
    /// protobuf-net calls it when it meets an unknown tag and when it writes such tags back out.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
