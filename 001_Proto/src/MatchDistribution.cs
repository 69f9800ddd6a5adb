/*
 * Groups match statistics as one protobuf message: an Int32Distribution of lengths under tag 1 and
 * a list of MatchTimeDistribution entries under tag 2. Each entry ties a match length to its own
 * distribution, and PlayerPerformanceSet holds three of these messages.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"MatchDistribution")]
  [global::System.Serializable]
  public class MatchDistribution : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Entries keep their wire order. Nothing here sorts them or keeps only one entry per
    /// matchLength.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MatchTimeDistribution> _timeDistributions = new global::System.Collections.Generic.List<MatchTimeDistribution>();
    [global::ProtoBuf.ProtoMember(2, Name=@"timeDistributions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MatchTimeDistribution> timeDistributions
    {
      get { return _timeDistributions; }
    }
  
    /// <summary>
    /// Null when absent, so unlike the list above it must be checked before use.
    /// </summary>
    private Int32Distribution _lengthDistribution = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"lengthDistribution", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Int32Distribution lengthDistribution
    {
      get { return _lengthDistribution; }
      set { _lengthDistribution = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
