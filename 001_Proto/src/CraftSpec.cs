/*
 * Bundles one item upgrade into a single message: a resulting Item, a list of ItemModelQuantity
 * entries, one further ItemModelQuantity, a CurrencyAmount cost and a boolean flag. The three
 * sub-messages default to null and stay null when absent, while the deserializer fills the list in
 * place.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// What upgrading an item would take and give.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CraftSpec")]
  [global::System.Serializable]
  public class CraftSpec : global::ProtoBuf.IExtensible
  {
    public CraftSpec() {}
    
    private Item _craftedItem = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"craftedItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Item craftedItem
    {
      get { return _craftedItem; }
      set { _craftedItem = value; }
    }
    /// <summary>
    /// Each element pairs an item model with a quantity. Repeated entries for the same model are
    /// kept as separate elements, not merged.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ItemModelQuantity> _substances = new global::System.Collections.Generic.List<ItemModelQuantity>();
    [global::ProtoBuf.ProtoMember(2, Name=@"substances", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ItemModelQuantity> substances
    {
      get { return _substances; }
    }
  
    private ItemModelQuantity _recipe = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"recipe", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ItemModelQuantity recipe
    {
      get { return _recipe; }
      set { _recipe = value; }
    }
    /// <summary>
    /// Null when absent. When present, its currency defaults to STANDARD, so a soft-currency cost
    /// carries only its value on the wire.
    /// </summary>
    private CurrencyAmount _cost = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CurrencyAmount cost
    {
      get { return _cost; }
      set { _cost = value; }
    }
    /// <summary>
    /// False equals the declared default and is left off the wire, so only a spec with isMax true
    /// carries tag 5.
    /// </summary>
    private bool _isMax = default(bool);
    /// <summary>
    /// True when the item cannot be upgraded further.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isMax", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isMax
    {
      get { return _isMax; }
      set { _isMax = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
