/*
 * Carries the single timing setting of the board matcher, serialized as field 1 of a BoardMatcher
 * message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Timing of the board's matcher.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"BoardMatcher")]
  [global::System.Serializable]
  public class BoardMatcher : global::ProtoBuf.IExtensible
  {
    public BoardMatcher() {}
    
    /// <summary>
    /// 0 equals the declared default and is not written, so an absent field and an explicit 0 both
    /// read back as 0 from the initializer.
    /// </summary>
    private int _matchDuration = default(int);
    /// <summary>
    /// Milliseconds a match takes to resolve.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"matchDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int matchDuration
    {
      get { return _matchDuration; }
      set { _matchDuration = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
