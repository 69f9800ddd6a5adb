using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// One way to pay for a product.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Price")]
  [global::System.Serializable]
  public class Price : global::ProtoBuf.IExtensible
  {
    public Price() {}
    
    private Price.Type _type = Price.Type.CURRENCY;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Price.Type.CURRENCY)]
    public Price.Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    private CurrencyAmount _currency = null;
    /// <summary>
    /// Set for CURRENCY prices.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public CurrencyAmount currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    private string _sku = "";
    /// <summary>
    /// Store bundle id, for IAP prices.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sku", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sku
    {
      get { return _sku; }
      set { _sku = value; }
    }
    private int _keyItemModelId = default(int);
    /// <summary>
    /// The key item model, for KEY prices.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"keyItemModelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int keyItemModelId
    {
      get { return _keyItemModelId; }
      set { _keyItemModelId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"CURRENCY", Value=0)]
      CURRENCY = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"IAP", Value=1)]
      IAP = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"KEY", Value=2)]
      KEY = 2,
      
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Currency = CURRENCY,
      Iap = IAP,
      USD = IAP
    }
  
  }
  
}
