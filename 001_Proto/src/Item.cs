/*
 * Describes one item as a protobuf message: string id, model id, quantity, level, craft values,
 * rarity, display strings, asset ids, rating and lists of rarity levels, attributes and skill
 * stats. Quantity and level start at 1 rather than 0, and their DefaultValue attributes say the
 * same, so a one-off level-1 item writes neither field. Tags run 1 to 17 but skip 6 and 12, and
 * craftCount is declared out of tag order. Only the tag matters to the format, not the position in
 * the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Item")]
  public partial class Item : global::ProtoBuf.IExtensible
  {
    public Item() {}
    
    /// <summary>
    /// An empty id is not written, and a null id also writes nothing and reads back as "".
    /// </summary>
    private string _id = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _modelId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"modelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int modelId
    {
      get { return _modelId; }
      set { _modelId = value; }
    }
    /// <summary>
    /// Initializer and DefaultValue must stay equal. For example, quantity 1 writes nothing and
    /// reads back as 1 from this initializer; quantity 2 writes the key byte 24 and the value 2. If
    /// only the initializer changed, an omitted 1 would read back as the new value.
    /// </summary>
    private int _quantity = 1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"quantity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int quantity
    {
      get { return _quantity; }
      set { _quantity = value; }
    }
    /// <summary>
    /// Follows the same rule as quantity: level 1 is omitted and restored by the initializer.
    /// </summary>
    private int _level = 1;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private int _craftLevel = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"craftLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int craftLevel
    {
      get { return _craftLevel; }
      set { _craftLevel = value; }
    }
    /// <summary>
    /// Tag 7 follows tag 5; no member here uses tag 6. NONE is omitted.
    /// </summary>
    private ItemModelRarity.Type _rarity = ItemModelRarity.Type.NONE;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ItemModelRarity.Type.NONE)]
    public ItemModelRarity.Type rarity
    {
      get { return _rarity; }
      set { _rarity = value; }
    }
    /// <summary>
    /// Read-only list, appended to on read; empty writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ItemRarityLevel> _rarityLevels = new global::System.Collections.Generic.List<ItemRarityLevel>();
    [global::ProtoBuf.ProtoMember(8, Name=@"rarityLevels", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ItemRarityLevel> rarityLevels
    {
      get { return _rarityLevels; }
    }
  
    /// <summary>
    /// Tag 15 still fits a one-byte key, since 15 shifted left by 3 is 120, which is below 128.
    /// </summary>
    private int _craftCount = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"craftCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int craftCount
    {
      get { return _craftCount; }
      set { _craftCount = value; }
    }
    private int _iconAssetId = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"iconAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int iconAssetId
    {
      get { return _iconAssetId; }
      set { _iconAssetId = value; }
    }
    private int _assetId = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"assetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int assetId
    {
      get { return _assetId; }
      set { _assetId = value; }
    }
    /// <summary>
    /// Tag 11 is followed by tag 13, leaving 12 unused. Name and description follow the same
    /// empty-string rule as id.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Appended to on read, like rarityLevels.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ItemAttribute> _attributes = new global::System.Collections.Generic.List<ItemAttribute>();
    [global::ProtoBuf.ProtoMember(13, Name=@"attributes", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ItemAttribute> attributes
    {
      get { return _attributes; }
    }
  
    private string _description = "";
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// At tag 16, each element's key no longer fits in one byte: 16 shifted left by 3, plus wire
    /// type 2, is 130, which needs two varint bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SkillStat> _skillStats = new global::System.Collections.Generic.List<SkillStat>();
    [global::ProtoBuf.ProtoMember(16, Name=@"skillStats", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SkillStat> skillStats
    {
      get { return _skillStats; }
    }
  
    /// <summary>
    /// A rating of 0 is omitted and reads back as 0.
    /// </summary>
    private int _rating = default(int);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rating
    {
      get { return _rating; }
      set { _rating = value; }
    }
    /// <summary>
    /// Keeps undeclared tags, including 6 and 12 if they appear, across a read and rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
