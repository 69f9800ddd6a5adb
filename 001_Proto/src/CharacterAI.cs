/*
 * Configures how the computer plays a character: a list of skill groups plus two optional ranges
 * for defence timing and amount. The ranges are DoubleRange messages and stay null when absent, so
 * each must be null-checked before use.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// How the computer plays a character.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAI")]
  [global::System.Serializable]
  public class CharacterAI : global::ProtoBuf.IExtensible
  {
    public CharacterAI() {}
    
    /// <summary>
    /// Repeated field 1. The list starts empty, and deserializing into an existing instance appends
    /// groups to it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CharacterAISkillGroup> _skillGroups = new global::System.Collections.Generic.List<CharacterAISkillGroup>();
    [global::ProtoBuf.ProtoMember(1, Name=@"skillGroups", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CharacterAISkillGroup> skillGroups
    {
      get { return _skillGroups; }
    }
  
    private DoubleRange _defenceInterval = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defenceInterval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange defenceInterval
    {
      get { return _defenceInterval; }
      set { _defenceInterval = value; }
    }
    /// <summary>
    /// Like defenceInterval, a null amount is not written and an absent one reads back as null.
    /// </summary>
    private DoubleRange _defenceAmount = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"defenceAmount", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange defenceAmount
    {
      get { return _defenceAmount; }
      set { _defenceAmount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
