/*
 * Holds the state of one skill container as a single integer level under tag 1, as used in
 * DungeonCharacter's skillContainers list.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"SkillContainerState")]
  [global::System.Serializable]
  public class SkillContainerState : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The default of 0 is not written, so a level-0 container encodes to an empty message but
    /// still keeps its place in the parent list.
    /// </summary>
    private int _level = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
