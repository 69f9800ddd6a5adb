/*
 * Describes a spell upgrade by the Item the spell would become, as a protobuf-net message with one
 * optional field. The field defaults to null and is left off the wire while null. An empty spec
 * therefore deserializes with upgradedItem null, which readers must handle.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// What upgrading a spell would give: the spell item at its next level.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SpellUpgradeSpec")]
  [global::System.Serializable]
  public class SpellUpgradeSpec : global::ProtoBuf.IExtensible
  {
    public SpellUpgradeSpec() {}
    
    private Item _upgradedItem = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"upgradedItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Item upgradedItem
    {
      get { return _upgradedItem; }
      set { _upgradedItem = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
