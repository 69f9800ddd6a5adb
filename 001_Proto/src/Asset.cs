/*
 * Holds one asset record as a protobuf-net message, with an integer id on tag 1 and a path string
 * on tag 9. A field equal to its default (0 or empty) is not written, and tags this class does not
 * declare are kept in the extension object.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Asset")]
  public class Asset : IExtensible
  {
    private int _id;
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _path = @"";
    [DefaultValue(@"")]
    [ProtoMember(9, IsRequired = false, Name=@"path", DataFormat = DataFormat.Default)]
    public string path
    {
      get { return _path; }
      set { _path = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
