/*
 * Bundles a weighted set of CharacterAISkill entries with one optional DoubleRange interval of its
 * own, separate from each skill's interval.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Skills the computer picks from by weight.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAISkillGroup")]
  [global::System.Serializable]
  public class CharacterAISkillGroup : global::ProtoBuf.IExtensible
  {
    public CharacterAISkillGroup() {}
    
    /// <summary>
    /// Starts empty and is filled in place when read. An empty group writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterAISkill> _skills = new global::System.Collections.Generic.List<CharacterAISkill>();
    [global::ProtoBuf.ProtoMember(1, Name=@"skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterAISkill> skills
    {
      get { return _skills; }
    }
  
    /// <summary>
    /// Null when the message carries no interval, so check for null before reading it.
    /// </summary>
    private DoubleRange _interval = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"interval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange interval
    {
      get { return _interval; }
      set { _interval = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
