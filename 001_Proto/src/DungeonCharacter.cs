/*
 * Holds a character's dungeon figures as a protobuf message: health and defense as integers under
 * tags 1 and 2, and one SkillContainerState per skill container under repeated tag 3. Zero health
 * or defense is not written and reads back as 0.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"DungeonCharacter")]
  [global::System.Serializable]
  public class DungeonCharacter : global::ProtoBuf.IExtensible
  {
    private int _health = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"health", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int health
    {
      get { return _health; }
      set { _health = value; }
    }
    private int _defense = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defense", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int defense
    {
      get { return _defense; }
      set { _defense = value; }
    }
    /// <summary>
    /// A readonly list filled in place when reading. Entries keep their wire order, so an index
    /// into this list stays the same across a round trip.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SkillContainerState> _skillContainers = new global::System.Collections.Generic.List<SkillContainerState>();
    [global::ProtoBuf.ProtoMember(3, Name=@"skillContainers", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SkillContainerState> skillContainers
    {
      get { return _skillContainers; }
    }
  
    /// <summary>
    /// Unknown fields from the wire are stored here and written back on save.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
