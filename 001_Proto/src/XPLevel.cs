/*
 * Describes one experience level as a protobuf-net message: the level number, the XP it requires,
 * and counts of spell upgrades and spell unlocks on tags 1 to 4. All four are ints written as
 * plain varints and omitted when 0, so a missing field reads back as 0.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Proto
{
  [Serializable, ProtoContract(Name=@"XPLevel")]
  public class XPLevel : IExtensible
  {
    private int _level;
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private int _requiredXP;
    [ProtoMember(2, IsRequired = false, Name=@"requiredXP", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int requiredXP
    {
      get { return _requiredXP; }
      set { _requiredXP = value; }
    }
    private int _spellUpgrades;
    [DefaultValue(default(int))]
    [ProtoMember(3, IsRequired = false, Name=@"spellUpgrades", DataFormat = DataFormat.TwosComplement)]
    public int spellUpgrades
    {
      get { return _spellUpgrades; }
      set { _spellUpgrades = value; }
    }
    private int _spellUnlocks;
    [ProtoMember(4, IsRequired = false, Name=@"spellUnlocks", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int spellUnlocks
    {
      get { return _spellUnlocks; }
      set { _spellUnlocks = value; }
    }
    /// <summary>
    /// Holds any tags beyond 1 to 4 that arrive in a message, so they survive being read and
    /// written again.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
