/*
 * Pairs a nested Item with an integer slotId. The item defaults to null and slotId to 0, so an
 * entry read without tag 1 has no item. slotId is a plain number, not an ItemSlotType value.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
namespace Proto
{
  /// <summary>
  /// An item the player has equipped (potions), and the slot it sits in.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"PlayerItem")]
  [global::System.Serializable]
  public class PlayerItem : global::ProtoBuf.IExtensible
  {
    public PlayerItem() {}
    
    /// <summary>
    /// Null when absent, so a reader must check it before touching the item's fields.
    /// </summary>
    private Item _item = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Item item
    {
      get { return _item; }
      set { _item = value; }
    }
    /// <summary>
    /// 0 is the default and is not written, so slot 0 and a missing slot read back the same.
    /// </summary>
    private int _slotId = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"slotId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int slotId
    {
      get { return _slotId; }
      set { _slotId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
