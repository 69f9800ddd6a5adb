/*
 * Describes crafting data as protobuf-net messages: a Craft entry for one item type holds a craft
 * cap plus lists of CraftRule and CraftCost records. Each CraftRule ties a rarity and craft level
 * to a substance kind and quantity, and to a recipe item and quantity. Each CraftCost ties an item
 * level to a currency amount. The nested records are serialised inside the parent's repeated
 * fields. Scalar fields equal to their declared defaults are omitted, so an absent field reads
 * back as that default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Craft")]
  public class Craft : IExtensible
  {
    /// <summary>
    /// Rules and costs are getter-only lists that start empty and are filled by adding to these
    /// instances, so they are never null.
    /// </summary>
    private readonly List<CraftRule> _rules = new List<CraftRule>();
    [ProtoMember(3, Name=@"rules", DataFormat = DataFormat.Default)]
    public List<CraftRule> rules => _rules;

    private readonly List<CraftCost> _costs = new List<CraftCost>();
    [ProtoMember(4, Name=@"costs", DataFormat = DataFormat.Default)]
    public List<CraftCost> costs => _costs;

    /// <summary>
    /// EQUIPMENT is both the initial value and the DefaultValue, so a Craft of that type sends no
    /// tag 1, and a reader that sees no tag 1 gets EQUIPMENT back.
    /// </summary>
    private ItemModel.Type _type = ItemModel.Type.EQUIPMENT;
    [DefaultValue(ItemModel.Type.EQUIPMENT)]
    [ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public ItemModel.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// A maxCrafts of 0 is left out of the output and reads back as 0, so a 0 cannot be told apart
    /// from a missing value.
    /// </summary>
    private int _maxCrafts;
    [DefaultValue(default(int))]
    [ProtoMember(2, IsRequired = false, Name=@"maxCrafts", DataFormat = DataFormat.TwosComplement)]
    public int maxCrafts
    {
      get { return _maxCrafts; }
      set { _maxCrafts = value; }
    }
    private IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [Serializable, ProtoContract(Name=@"CraftRule")]
  public class CraftRule : IExtensible
  {
    private ItemModelRarity.Type _rarity = ItemModelRarity.Type.NONE;
    [DefaultValue(ItemModelRarity.Type.NONE)]
    [ProtoMember(1, IsRequired = false, Name=@"rarity", DataFormat = DataFormat.TwosComplement)]
    public ItemModelRarity.Type rarity
    {
      get { return _rarity; }
      set { _rarity = value; }
    }
    private int _craftLevel;
    [ProtoMember(2, IsRequired = false, Name=@"craftLevel", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int craftLevel
    {
      get { return _craftLevel; }
      set { _craftLevel = value; }
    }

    /// <summary>
    /// The wire numbers are 0 and 2, with no member for 1. The C# values must stay equal to the
    /// ProtoEnum values, because the number is what gets serialised.
    /// </summary>
    [ProtoContract(Name=@"SubstanceType")]
    public enum SubstanceType {
      [ProtoEnum(Name=@"ALL", Value=0)]
      ALL = 0,
      [ProtoEnum(Name=@"ELEMENTAL", Value=2)]
      ELEMENTAL = 2
    }

    /// <summary>
    /// ALL, value 0, is the default, so a rule with ALL sends no tag 3.
    /// </summary>
    private SubstanceType _substanceType = SubstanceType.ALL;
    [ProtoMember(3, IsRequired = false, Name=@"substanceType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(SubstanceType.ALL)]
    public SubstanceType substanceType
    {
      get { return _substanceType; }
      set { _substanceType = value; }
    }
    private int _substanceQuantity;
    [ProtoMember(4, IsRequired = false, Name=@"substanceQuantity", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int substanceQuantity
    {
      get { return _substanceQuantity; }
      set { _substanceQuantity = value; }
    }
    private int _recipeItemModelId;
    [DefaultValue(default(int))]
    [ProtoMember(5, IsRequired = false, Name=@"recipeItemModelId", DataFormat = DataFormat.TwosComplement)]
    public int recipeItemModelId
    {
      get { return _recipeItemModelId; }
      set { _recipeItemModelId = value; }
    }
    private int _recipeQuantity;
    [ProtoMember(6, IsRequired = false, Name=@"recipeQuantity", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int recipeQuantity
    {
      get { return _recipeQuantity; }
      set { _recipeQuantity = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

  }

  [Serializable, ProtoContract(Name=@"CraftCost")]
  public class CraftCost : IExtensible
  {
    private int _itemLevel;
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"itemLevel", DataFormat = DataFormat.TwosComplement)]
    public int itemLevel
    {
      get { return _itemLevel; }
      set { _itemLevel = value; }
    }

    /// <summary>
    /// cost starts null, and a null cost is not written. After reading, it stays null unless tag 2
    /// was present, so callers must check it.
    /// </summary>
    private CurrencyAmount _cost = null;
    [DefaultValue(null)]
    [ProtoMember(2, IsRequired = false, Name=@"cost", DataFormat = DataFormat.Default)]
    public CurrencyAmount cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
