/*
 * Stores one iteration number with two PlayerPerformanceSet messages, setA and setB, under tags 1
 * to 3. Both sets have the same shape: three MatchDistribution messages plus damage-per-second
 * figures. Each set is null until it is set or read from data that holds it.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"PlayerPerformance")]
  [global::System.Serializable]
  public class PlayerPerformance : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An integer iteration number, 0 by default and then not written. Nothing here increments it.
    /// </summary>
    private int _iteration = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iteration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int iteration
    {
      get { return _iteration; }
      set { _iteration = value; }
    }
    /// <summary>
    /// Null when absent, and setB below follows the same rule.
    /// </summary>
    private PlayerPerformanceSet _setA = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"setA", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPerformanceSet setA
    {
      get { return _setA; }
      set { _setA = value; }
    }
    private PlayerPerformanceSet _setB = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"setB", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPerformanceSet setB
    {
      get { return _setB; }
      set { _setB = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
