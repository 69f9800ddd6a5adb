using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Either the full player bytes or a patch against the bytes the client holds.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerOrPatch")]
  [global::System.Serializable]
  public class PlayerOrPatch : global::ProtoBuf.IExtensible
  {
    public PlayerOrPatch() {}
    
    private byte[] _player = null;
    /// <summary>
    /// The whole serialized player, or null when a patch is sent instead.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] player
    {
      get { return _player; }
      set { _player = value; }
    }
    private Patch _patch = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"patch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Patch patch
    {
      get { return _patch; }
      set { _patch = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
