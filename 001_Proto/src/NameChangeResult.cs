/*
 * Answers a name check or change with a success flag, a failure reason and an optional
 * PlayerOrPatch with the updated player data. The reason enum starts at NONE = 0, so an answer
 * that sends no reason reads back as NONE, while PROFANE and TAKEN mark the two kinds of
 * rejection. The patch is a nested message that stays null unless the sender sets it.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Answer to a name check or change.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"NameChangeResult")]
  [global::System.Serializable]
  public class NameChangeResult : global::ProtoBuf.IExtensible
  {
    public NameChangeResult() {}
    
    /// <summary>
    /// False is the default and is not written, so a message without tag 1 reads back as
    /// unsuccessful. The reason field then tells which rejection it was.
    /// </summary>
    private bool _success = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool success
    {
      get { return _success; }
      set { _success = value; }
    }
    private NameChangeResult.FailureReason _reason = NameChangeResult.FailureReason.NONE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(NameChangeResult.FailureReason.NONE)]
    public NameChangeResult.FailureReason reason
    {
      get { return _reason; }
      set { _reason = value; }
    }
    /// <summary>
    /// Null when absent. When present, it holds either full player bytes or a patch, and the caller
    /// must check for null before applying it.
    /// </summary>
    private PlayerOrPatch _patch = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"patch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerOrPatch patch
    {
      get { return _patch; }
      set { _patch = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// Values 1 and 2 name the rejections, and NONE is what the field holds when nothing is sent.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"FailureReason")]
    public enum FailureReason
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
      NONE = 0,
      
      [global::ProtoBuf.ProtoEnum(Name=@"PROFANE", Value=1)]
      PROFANE = 1,
      
      [global::ProtoBuf.ProtoEnum(Name=@"TAKEN", Value=2)]
      TAKEN = 2
    }
  
  }
  
}
