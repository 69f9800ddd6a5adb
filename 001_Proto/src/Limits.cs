/*
 * Carries two integer caps, characterLimit on tag 1 and itemLimit on tag 2, as a protobuf-net
 * message. Each is written only when it is non-zero, so a value of 0 and a missing field both read
 * back as 0.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Limits")]
  public class Limits : IExtensible
  {
    private int _characterLimit;
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"characterLimit", DataFormat = DataFormat.TwosComplement)]
    public int characterLimit
    {
      get { return _characterLimit; }
      set { _characterLimit = value; }
    }
    private int _itemLimit;
    [ProtoMember(2, IsRequired = false, Name=@"itemLimit", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int itemLimit
    {
      get { return _itemLimit; }
      set { _itemLimit = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
