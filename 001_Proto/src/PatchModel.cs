/*
 * Lists the bundles published for one platform as protobuf-net messages. A Platform carries its
 * platform type and a repeated list of Bundle records. Each Bundle gives an id, version, crc,
 * size, hash, filename and a list of dependency strings. Scalar fields equal to their defaults
 * (empty string or 0) are left off the wire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Platform")]
  public class Platform : IExtensible
  {
    /// <summary>
    /// The readonly list starts empty and is filled in place during deserialisation, one Bundle per
    /// tag-2 entry, in stream order.
    /// </summary>
    private readonly List<Bundle> _bundles = new List<Bundle>();
    [ProtoMember(2, Name=@"bundles", DataFormat = DataFormat.Default)]
    public List<Bundle> bundles => _bundles;

    /// <summary>
    /// Only the upper-case members carry ProtoEnum names. The aliases share their numbers, so
    /// serialising Web writes 2 exactly as WEB does.
    /// </summary>
    [ProtoContract(Name=@"Type")]
    public enum Type {
      [ProtoEnum(Name=@"ANDROID", Value=0)]
      ANDROID = 0,
      [ProtoEnum(Name=@"IOS", Value=1)]
      IOS = 1,
      [ProtoEnum(Name=@"WEB", Value=2)]
      WEB = 2,
      [ProtoEnum(Name=@"STANDALONE", Value=3)]
      STANDALONE = 3,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Android = ANDROID,
      Ios = IOS,
      Standalone = STANDALONE,
      Web = WEB
    }

    /// <summary>
    /// ANDROID (0) is the default, so an ANDROID platform writes no tag 1, and a message without
    /// tag 1 reads back as ANDROID.
    /// </summary>
    private Type _type = Type.ANDROID;
    [DefaultValue(Type.ANDROID)]
    [ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    public Type type
    {
      get { return _type; }
      set { _type = value; }
    }
    private IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [Serializable, ProtoContract(Name=@"Bundle")]
  public class Bundle : IExtensible
  {
    private string _id = @"";
    [DefaultValue(@"")]
    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _version;
    [DefaultValue(default(int))]
    [ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = DataFormat.TwosComplement)]
    public int version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// crc is a long written as a plain varint. A negative value takes the full ten bytes, and 0 is
    /// not written at all.
    /// </summary>
    private long _crc;
    [DefaultValue(default(long))]
    [ProtoMember(3, IsRequired = false, Name=@"crc", DataFormat = DataFormat.TwosComplement)]
    public long crc
    {
      get { return _crc; }
      set { _crc = value; }
    }
    private int _size;
    [ProtoMember(4, IsRequired = false, Name=@"size", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int size
    {
      get { return _size; }
      set { _size = value; }
    }
    /// <summary>
    /// Each dependency string is written as its own tag-5 field, in list order.
    /// </summary>
    private readonly List<string> _dependencies = new List<string>();
    [ProtoMember(5, Name=@"dependencies", DataFormat = DataFormat.Default)]
    public List<string> dependencies => _dependencies;

    private string _hash = @"";
    [DefaultValue(@"")]
    [ProtoMember(6, IsRequired = false, Name=@"hash", DataFormat = DataFormat.Default)]
    public string hash
    {
      get { return _hash; }
      set { _hash = value; }
    }
    private string _filename = @"";
    [DefaultValue(@"")]
    [ProtoMember(7, IsRequired = false, Name=@"filename", DataFormat = DataFormat.Default)]
    public string filename
    {
      get { return _filename; }
      set { _filename = value; }
    }
    private IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
