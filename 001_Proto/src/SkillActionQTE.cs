/*
 * Carries the settings of a quick-time event inside a skill action as a protobuf-net message: a
 * duration in seconds and a whole-number time-scale percentage. Both fields are optional on the
 * wire. A field still equal to its default is left out when written, so a message that omits it
 * reads back as zero.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A quick-time event during a skill.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SkillActionQTE")]
  [global::System.Serializable]
  public class SkillActionQTE : global::ProtoBuf.IExtensible
  {
    public SkillActionQTE() {}
    
    private double _duration = default(double);
    /// <summary>
    /// Seconds.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double duration
    {
      get { return _duration; }
      set { _duration = value; }
    }
    /// <summary>
    /// Held as an int, so only whole percents can be carried. Zero is the default and is not
    /// written.
    /// </summary>
    private int _timeScalePercent = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"timeScalePercent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int timeScalePercent
    {
      get { return _timeScalePercent; }
      set { _timeScalePercent = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
