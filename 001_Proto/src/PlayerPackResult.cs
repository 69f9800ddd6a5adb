/*
 * Answers a pack reset with two optional nested messages: the updated player, as full bytes or a
 * patch, and the resulting PlayerPack. Either one is null when it is absent from the wire, so
 * callers check each before use.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// Answer to a pack reset.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerPackResult")]
  [global::System.Serializable]
  public class PlayerPackResult : global::ProtoBuf.IExtensible
  {
    public PlayerPackResult() {}
    
    /// <summary>
    /// Which of PlayerOrPatch's two fields is set decides whether the client replaces its player
    /// bytes or patches them.
    /// </summary>
    private PlayerOrPatch _playerOrPatch = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerOrPatch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerOrPatch playerOrPatch
    {
      get { return _playerOrPatch; }
      set { _playerOrPatch = value; }
    }
    /// <summary>
    /// Null when no pack is sent. Otherwise it carries the whole pack, with its entries list
    /// filled.
    /// </summary>
    private PlayerPack _pack = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pack", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerPack pack
    {
      get { return _pack; }
      set { _pack = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
