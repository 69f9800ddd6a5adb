/*
 * Wraps the PlayerOrPatch returned after a spell unlock in a protobuf-net message with a single
 * optional field. The field starts null and is not written while null. A reply without it reads
 * back null, so callers must check it before use.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Reply to a spell unlock: the player with the unlocked spell.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"SpellUnlockResult")]
  [global::System.Serializable]
  public class SpellUnlockResult : global::ProtoBuf.IExtensible
  {
    public SpellUnlockResult() {}
    
    private PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerOrPatch playerOrPatch
    {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
