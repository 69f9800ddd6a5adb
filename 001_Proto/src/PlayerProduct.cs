/*
 * Carries the stock counts for one product as a protobuf-net message with four optional int
 * members on fields 1 to 4, each sent as a varint and omitted when zero.
 */
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerProduct")]
  public partial class PlayerProduct : global::ProtoBuf.IExtensible
  {
    public PlayerProduct() {}
    
    /// <summary>
    /// No initializer is needed: the field starts at 0, which equals its DefaultValue, so a
    /// productId of 0 is never written and reads back as 0.
    /// </summary>
    private int _productId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int productId
    {
      get { return _productId; }
      set { _productId = value; }
    }
    private int _stockAvailable = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"stockAvailable", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int stockAvailable
    {
      get { return _stockAvailable; }
      set { _stockAvailable = value; }
    }
    private int _stockPurchased = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stockPurchased", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int stockPurchased
    {
      get { return _stockPurchased; }
      set { _stockPurchased = value; }
    }
    private int _unseenVersion = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"unseenVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int unseenVersion
    {
      get { return _unseenVersion; }
      set { _unseenVersion = value; }
    }
    /// <summary>
    /// Keeps fields with numbers not declared here, so they are not lost when the message is read
    /// and then written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
