/*
 * Pairs an integer match length with an Int32Distribution as tags 1 and 2. It forms one entry of
 * MatchDistribution's timeDistributions list.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"MatchTimeDistribution")]
  [global::System.Serializable]
  public class MatchTimeDistribution : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A length of 0 is the default and is not written, so an entry for length 0 and one with no
    /// length read back alike.
    /// </summary>
    private int _matchLength = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"matchLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int matchLength
    {
      get { return _matchLength; }
      set { _matchLength = value; }
    }
    /// <summary>
    /// Null when absent. The nested Int32Distribution carries its own step size and steps.
    /// </summary>
    private Int32Distribution _distribution = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"distribution", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Int32Distribution distribution
    {
      get { return _distribution; }
      set { _distribution = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
