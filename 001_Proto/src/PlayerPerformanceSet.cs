/*
 * Collects one set of player performance data as a protobuf message. It holds three
 * MatchDistribution messages named linear, loop and special under tags 1 to 3, plus a
 * damage-per-second integer and a sample count under tags 4 and 5. The three distributions are
 * separate nested messages, and each may be null.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"PlayerPerformanceSet")]
  [global::System.Serializable]
  public class PlayerPerformanceSet : global::ProtoBuf.IExtensible
  {
    private MatchDistribution _linear = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"linear", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MatchDistribution linear
    {
      get { return _linear; }
      set { _linear = value; }
    }
    private MatchDistribution _loop = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"loop", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MatchDistribution loop
    {
      get { return _loop; }
      set { _loop = value; }
    }
    private MatchDistribution _special = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"special", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MatchDistribution special
    {
      get { return _special; }
      set { _special = value; }
    }
    /// <summary>
    /// Stored as an int, so it holds only whole numbers. Its default of 0 is not written.
    /// </summary>
    private int _damagePerSecond = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"damagePerSecond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int damagePerSecond
    {
      get { return _damagePerSecond; }
      set { _damagePerSecond = value; }
    }
    /// <summary>
    /// A sample count kept beside damagePerSecond, and nothing here ties the two together or
    /// averages them. With 0 samples and 0 damage the message encodes neither field.
    /// </summary>
    private int _damagePerSecondSamples = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"damagePerSecondSamples", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int damagePerSecondSamples
    {
      get { return _damagePerSecondSamples; }
      set { _damagePerSecondSamples = value; }
    }
    /// <summary>
    /// Keeps unknown fields read from the wire so they survive a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
