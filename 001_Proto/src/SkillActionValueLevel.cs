/*
 * Pairs a level number with the integer range that a skill action's value takes at that level, as
 * a protobuf-net message. The level defaults to zero and the range to null, and neither is written
 * while it holds its default. A reader therefore gets null for a range that was never set and must
 * check for it before reading the bounds.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A skill action's value range at one level.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SkillActionValueLevel")]
  [global::System.Serializable]
  public class SkillActionValueLevel : global::ProtoBuf.IExtensible
  {
    public SkillActionValueLevel() {}
    
    private int _level = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private Int32Range _value = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Int32Range value
    {
      get { return _value; }
      set { _value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
