/*
 * Describes one pack entry: an id, a name, a description, what it gives (a nested Item or a
 * CurrencyAmount), a reward count and an eliminated flag. item and currency are separate optional
 * fields, both null by default. The class does not force exactly one of them to be set, so a
 * reader should test each. rewardCount and eliminated default to 0 and false and are then omitted
 * from the wire. MapCampaign uses this same type for its completion and max-score rewards.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A pack entry as the player sees it: what it gave and whether it is used up.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerPackEntry")]
  [global::System.Serializable]
  public class PlayerPackEntry : global::ProtoBuf.IExtensible
  {
    public PlayerPackEntry() {}
    
    private int _packEntryId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"packEntryId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int packEntryId
    {
      get { return _packEntryId; }
      set { _packEntryId = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// Null unless an item was sent, and independent of currency, so both or neither can be
    /// present.
    /// </summary>
    private Item _item = null;
    /// <summary>
    /// The item won, when the entry gives an item.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Item item
    {
      get { return _item; }
      set { _item = value; }
    }
    /// <summary>
    /// Null unless an amount was sent, and it is read separately from item.
    /// </summary>
    private CurrencyAmount _currency = null;
    /// <summary>
    /// The amount won, when the entry gives currency.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CurrencyAmount currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    /// <summary>
    /// A plain int. 0 is both the default and what a reader sees when the field is absent.
    /// </summary>
    private int _rewardCount = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rewardCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rewardCount
    {
      get { return _rewardCount; }
      set { _rewardCount = value; }
    }
    /// <summary>
    /// Written only when true, so an entry that is not used up costs no bytes here.
    /// </summary>
    private bool _eliminated = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"eliminated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool eliminated
    {
      get { return _eliminated; }
      set { _eliminated = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
