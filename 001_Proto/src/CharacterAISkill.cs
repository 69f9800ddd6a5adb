/*
 * Describes one skill the computer may use: the item model behind it, its weight within a
 * CharacterAISkillGroup, an optional timing range and a damage multiplier. All four fields are
 * optional and are omitted at their defaults, which are 0 for the numbers and null for the range.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAISkill")]
  [global::System.Serializable]
  public class CharacterAISkill : global::ProtoBuf.IExtensible
  {
    public CharacterAISkill() {}
    
    private int _itemModelId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemModelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int itemModelId
    {
      get { return _itemModelId; }
      set { _itemModelId = value; }
    }
    /// <summary>
    /// 0 is the default and is not written, so a weight of 0 and a missing weight cannot be told
    /// apart.
    /// </summary>
    private int _weight = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int weight
    {
      get { return _weight; }
      set { _weight = value; }
    }
    /// <summary>
    /// Null when absent, like the group's own interval.
    /// </summary>
    private DoubleRange _interval = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"interval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DoubleRange interval
    {
      get { return _interval; }
      set { _interval = value; }
    }
    /// <summary>
    /// The default is 0, not 1, so a skill sent without a multiplier reads back with 0.0.
    /// </summary>
    private double _damageMultiplier = default(double);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"damageMultiplier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double damageMultiplier
    {
      get { return _damageMultiplier; }
      set { _damageMultiplier = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
