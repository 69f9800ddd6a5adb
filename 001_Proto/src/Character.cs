/*
 * Describes one combatant, whether an enemy, a player hero or another player's avatar, as a
 * protobuf message with nineteen numbered fields. Scalar fields get their defaults twice, once in
 * the field initializer and once in DefaultValue. protobuf-net leaves a field off the wire when it
 * equals that default, so the two must stay equal or an omitted value would read back as the other
 * one. Stats and equipped gear are repeated CharacterAttribute and CharacterItem messages held in
 * read-only lists that the deserializer fills in place. An optional CharacterAI is attached for
 * characters the computer plays.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A hero, an enemy, or another player's hero (avatar), with its attributes and equipped items.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Character")]
  [global::System.Serializable]
  public class Character : global::ProtoBuf.IExtensible
  {
    public Character() {}
    
    /// <summary>
    /// An empty id is the default, so it is omitted when written and reads back as empty when
    /// absent.
    /// </summary>
    private string _id = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// ENEMY is 0 and the default, so an enemy's type is not written, and a message with no type
    /// field decodes as ENEMY.
    /// </summary>
    private Character.Type _type = Character.Type.ENEMY;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Character.Type.ENEMY)]
    public Character.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _playerId = "";
    /// <summary>
    /// The owning player; empty for enemies.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// A plain int, and nothing in this class checks it against any list of classes.
    /// </summary>
    private int _classId = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"classId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int classId
    {
      get { return _classId; }
      set { _classId = value; }
    }
    private int _level = (int)1;
    /// <summary>
    /// The default is 1, as for Player.level.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private int _rating = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rating
    {
      get { return _rating; }
      set { _rating = value; }
    }
    private int _assetId = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int assetId
    {
      get { return _assetId; }
      set { _assetId = value; }
    }
    /// <summary>
    /// Both affinity and gender below are omitted when they hold their default member, Element.NONE
    /// or Gender.MALE, so a missing field reads back as that member.
    /// </summary>
    private Element _affinity = Element.NONE;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"affinity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Element.NONE)]
    public Element affinity
    {
      get { return _affinity; }
      set { _affinity = value; }
    }
    private Gender _gender = Gender.MALE;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"gender", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Gender.MALE)]
    public Gender gender
    {
      get { return _gender; }
      set { _gender = value; }
    }
    /// <summary>
    /// Zero is the default and is left out, so an absent radius reads as 0.0.
    /// </summary>
    private double _radius = default(double);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"radius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double radius
    {
      get { return _radius; }
      set { _radius = value; }
    }
    /// <summary>
    /// The count starts at 0, and 0 is not written.
    /// </summary>
    private int _nameChanges = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"nameChanges", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int nameChanges
    {
      get { return _nameChanges; }
      set { _nameChanges = value; }
    }
    /// <summary>
    /// The list is read-only and has no setter, so callers add and remove entries themselves.
    /// Deserializing into an existing instance appends to whatever the list already holds instead
    /// of replacing it. An empty list writes nothing, and duplicate attribute types are kept as
    /// separate entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterAttribute> _attributes = new global::System.Collections.Generic.List<CharacterAttribute>();
    [global::ProtoBuf.ProtoMember(13, Name=@"attributes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterAttribute> attributes
    {
      get { return _attributes; }
    }
  
    /// <summary>
    /// The same list rules as for attributes apply, and each entry pairs an item with its slot.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterItem> _items = new global::System.Collections.Generic.List<CharacterItem>();
    [global::ProtoBuf.ProtoMember(14, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterItem> items
    {
      get { return _items; }
    }
  
    /// <summary>
    /// Left null when the field is absent, and a null ai is not written.
    /// </summary>
    private CharacterAI _ai = null;
    /// <summary>
    /// Set for characters the computer plays; null otherwise.
    /// </summary>
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"ai", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CharacterAI ai
    {
      get { return _ai; }
      set { _ai = value; }
    }
    /// <summary>
    /// The appearance fields 16 to 19 each default to 0, which is not written, so a character with
    /// none of them set carries no appearance data on the wire.
    /// </summary>
    private int _faceAssetId = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"faceAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int faceAssetId
    {
      get { return _faceAssetId; }
      set { _faceAssetId = value; }
    }
    private int _hairAssetId = default(int);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"hairAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hairAssetId
    {
      get { return _hairAssetId; }
      set { _hairAssetId = value; }
    }
    private int _skinColorId = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"skinColorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int skinColorId
    {
      get { return _skinColorId; }
      set { _skinColorId = value; }
    }
    private int _hairColorId = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"hairColorId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hairColorId
    {
      get { return _hairColorId; }
      set { _hairColorId = value; }
    }
    /// <summary>
    /// Holds fields this class does not know, so they survive a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// Inside Character this nested enum hides System.Type, so reflection code here must write
    /// System.Type in full.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"ENEMY", Value=0)]
      ENEMY = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"PLAYER_CHARACTER", Value=1)]
      PLAYER_CHARACTER = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"AVATAR", Value=2)]
      AVATAR = 2,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      PlayerCharacter = PLAYER_CHARACTER,
      Avatar = AVATAR
    }
  
  }
  
}
