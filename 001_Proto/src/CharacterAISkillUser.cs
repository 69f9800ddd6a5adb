/*
 * Describes, as one protobuf message, how a character AI uses skills: two RandomDistribution
 * intervals under tags 1 and 2 and an integer chance under tag 3. The intervals are nested
 * messages that are null when absent, and the chance reads back as 0 when absent.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"CharacterAISkillUser")]
  [global::System.Serializable]
  public class CharacterAISkillUser : global::ProtoBuf.IExtensible
  {
    private RandomDistribution _skillUseInterval = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"skillUseInterval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RandomDistribution skillUseInterval
    {
      get { return _skillUseInterval; }
      set { _skillUseInterval = value; }
    }
    private RandomDistribution _interruptInterval = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"interruptInterval", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public RandomDistribution interruptInterval
    {
      get { return _interruptInterval; }
      set { _interruptInterval = value; }
    }
    /// <summary>
    /// A plain int with no range check here. A value of 0 is both the default and left out of the
    /// encoded message.
    /// </summary>
    private int _interruptChance = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"interruptChance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int interruptChance
    {
      get { return _interruptChance; }
      set { _interruptChance = value; }
    }
    /// <summary>
    /// Keeps unknown fields from the wire so they survive a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
