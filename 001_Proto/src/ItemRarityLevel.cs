/*
 * Pairs a rarity from ItemModelRarity.Type with an int level as a two-field protobuf-net message.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// The level an item reached at one rarity.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ItemRarityLevel")]
  [global::System.Serializable]
  public class ItemRarityLevel : global::ProtoBuf.IExtensible
  {
    public ItemRarityLevel() {}
    
    /// <summary>
    /// Starts as ItemModelRarity.Type.NONE, which is also the DefaultValue, so that rarity is left
    /// off the wire. A reader missing tag 1 gets NONE from the initializer.
    /// </summary>
    private ItemModelRarity.Type _rarity = ItemModelRarity.Type.NONE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ItemModelRarity.Type.NONE)]
    public ItemModelRarity.Type rarity
    {
      get { return _rarity; }
      set { _rarity = value; }
    }
    /// <summary>
    /// Level 0 is the default and is omitted. For example, rarity NONE with level 0 serializes to
    /// zero bytes.
    /// </summary>
    private int _level = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
