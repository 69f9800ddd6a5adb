/*
 * Describes a pack the player holds: its pack id, the list of entries it gives and an expiry time.
 * entries is a readonly list that protobuf-net fills by appending. expires is a long varint where
 * 0 is the default and is omitted on the wire.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// A pack the player holds.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerPack")]
  [global::System.Serializable]
  public class PlayerPack : global::ProtoBuf.IExtensible
  {
    public PlayerPack() {}
    
    private int _packId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"packId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int packId
    {
      get { return _packId; }
      set { _packId = value; }
    }
    /// <summary>
    /// Not packed, so each entry goes on the wire as its own tag-2 message in list order. Reading
    /// appends to the existing list, so deserializing into a reused instance adds to the entries
    /// already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerPackEntry> _entries = new global::System.Collections.Generic.List<PlayerPackEntry>();
    [global::ProtoBuf.ProtoMember(2, Name=@"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerPackEntry> entries
    {
      get { return _entries; }
    }
  
    /// <summary>
    /// A long holds millisecond timestamps that exceed the int range.
    /// </summary>
    private long _expires = default(long);
    /// <summary>
    /// Expiry timestamp in milliseconds; 0 means the pack does not expire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"expires", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long expires
    {
      get { return _expires; }
      set { _expires = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
