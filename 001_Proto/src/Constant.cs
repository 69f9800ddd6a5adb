/*
 * Holds one named constant as a protobuf-net message: a key plus a string, bool, number, number
 * list and string list. The class does not mark which value slot is in use, and an unset scalar
 * reads back as its default (empty string, false or 0).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"Constant")]
  public class Constant : IExtensible
  {
    private string _key = @"";
    [DefaultValue(@"")]
    [ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = DataFormat.Default)]
    public string key
    {
      get { return _key; }
      set { _key = value; }
    }

    private string _stringValue = @"";
    [DefaultValue(@"")]
    [ProtoMember(2, IsRequired = false, Name=@"stringValue", DataFormat = DataFormat.Default)]
    public string stringValue
    {
      get { return _stringValue; }
      set { _stringValue = value; }
    }

    private bool _boolValue;
    [DefaultValue(default(bool))]
    [ProtoMember(3, IsRequired = false, Name=@"boolValue", DataFormat = DataFormat.Default)]
    public bool boolValue
    {
      get { return _boolValue; }
      set { _boolValue = value; }
    }
    private double _numericValue;
    [DefaultValue(default(double))]
    [ProtoMember(4, IsRequired = false, Name=@"numericValue", DataFormat = DataFormat.TwosComplement)]
    public double numericValue
    {
      get { return _numericValue; }
      set { _numericValue = value; }
    }
    /// <summary>
    /// Repeated doubles on tag 5 are written packed, as one length-delimited block. The list is
    /// readonly, so deserialisation adds into this instance instead of replacing it.
    /// </summary>
    private readonly List<double> _numericArray = new List<double>();
    [ProtoMember(5, Name=@"numericArray", DataFormat = DataFormat.TwosComplement, Options = MemberSerializationOptions.Packed)]
    public List<double> numericArray => _numericArray;

    private readonly List<string> _stringArray = new List<string>();
    [ProtoMember(6, Name=@"stringArray", DataFormat = DataFormat.Default)]
    public List<string> stringArray => _stringArray;

    /// <summary>
    /// Tags this class does not declare are stored here, so reading a message and then writing it
    /// again keeps them.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
