/*
 * Describes salvage data as protobuf-net messages: a Salvage entry for one item type holds lists
 * of SalvageRule and SalvageCost records. A SalvageRule links a craft level and a substance kind
 * to two optional Int32Range quantities. A SalvageCost links an item level to a currency amount.
 * Defaults are omitted when writing, and unknown tags are kept in each object's extension store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Salvage")]
  public class Salvage : IExtensible
  {
    private readonly List<SalvageRule> _rules = new List<SalvageRule>();
    [ProtoMember(2, Name=@"rules", DataFormat = DataFormat.Default)]
    public List<SalvageRule> rules => _rules;

    private readonly List<SalvageCost> _costs = new List<SalvageCost>();
    [ProtoMember(3, Name=@"costs", DataFormat = DataFormat.Default)]
    public List<SalvageCost> costs => _costs;

    /// <summary>
    /// As in Craft, EQUIPMENT is both the initializer and the DefaultValue, so it is never written,
    /// and a missing tag 1 reads back as EQUIPMENT.
    /// </summary>
    private ItemModel.Type _type = ItemModel.Type.EQUIPMENT;
    [DefaultValue(ItemModel.Type.EQUIPMENT)]
    [ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public ItemModel.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    private IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [Serializable, ProtoContract(Name=@"SalvageRule")]
  public class SalvageRule : IExtensible
  {
    private int _craftLevel;
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"craftLevel", DataFormat = DataFormat.TwosComplement)]
    public int craftLevel
    {
      get { return _craftLevel; }
      set { _craftLevel = value; }
    }

    /// <summary>
    /// This enum is separate from CraftRule.SubstanceType. Value 0 is RANDOM here but ALL there,
    /// while 2 is ELEMENTAL in both, so a number copied between them maps 0 to a differently named
    /// member.
    /// </summary>
    [ProtoContract(Name=@"SubstanceType")]
    public enum SubstanceType {
      [ProtoEnum(Name=@"RANDOM", Value=0)]
      RANDOM = 0,
      [ProtoEnum(Name=@"ELEMENTAL", Value=2)]
      ELEMENTAL = 2
    }

    private SalvageRule.SubstanceType _substanceType = SalvageRule.SubstanceType.RANDOM;
    [DefaultValue(SalvageRule.SubstanceType.RANDOM)]
    [ProtoMember(2, IsRequired = false, Name=@"substanceType", DataFormat = DataFormat.TwosComplement)]
    public SalvageRule.SubstanceType substanceType
    {
      get { return _substanceType; }
      set { _substanceType = value; }
    }
    /// <summary>
    /// Both ranges start null and are written only when set. A reader gets null for each range
    /// whose tag is absent, so both need a null check before use.
    /// </summary>
    private Proto.Int32Range _randomSubstanceQuantity = null;
    [DefaultValue(null)]
    [ProtoMember(3, IsRequired = false, Name=@"randomSubstanceQuantity", DataFormat = DataFormat.Default)]
    public Proto.Int32Range randomSubstanceQuantity
    {
      get { return _randomSubstanceQuantity; }
      set { _randomSubstanceQuantity = value; }
    }
    private Proto.Int32Range _substanceQuantity = null;
    [ProtoMember(4, IsRequired = false, Name=@"substanceQuantity", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Proto.Int32Range substanceQuantity
    {
      get { return _substanceQuantity; }
      set { _substanceQuantity = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

  }

  [Serializable, ProtoContract(Name=@"SalvageCost")]
  public class SalvageCost : IExtensible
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
    /// A null cost is left off the wire and reads back as null.
    /// </summary>
    private CurrencyAmount _cost = null;
    [ProtoMember(2, IsRequired = false, Name=@"cost", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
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
