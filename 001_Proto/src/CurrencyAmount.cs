/*
 * Pairs a Currency with an int amount as a two-field protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// An amount of one currency. The currency defaults to STANDARD, as in PackEntry.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CurrencyAmount")]
  [global::System.Serializable]
  public class CurrencyAmount : global::ProtoBuf.IExtensible
  {
    public CurrencyAmount() {}
    
    /// <summary>
    /// STANDARD is SOFT, value 0, so the initializer, DefaultValue and the enum's zero agree. A
    /// soft amount writes no currency field and reads back as STANDARD.
    /// </summary>
    private Currency _currency = Currency.STANDARD;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Currency.STANDARD)]
    public Currency currency
    {
      get { return _currency; }
      set { _currency = value; }
    }
    /// <summary>
    /// Zero is the default and is omitted, so a soft amount of 0 serializes to an empty message. A
    /// negative value is written as a ten-byte varint.
    /// </summary>
    private int _value = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int value
    {
      get { return _value; }
      set { _value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
