/*
 * Pairs a BoardSlotIndex with the BoardPieceState found there; BoardState lists these as its
 * slots.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoardSlotState")]
  public partial class BoardSlotState : global::ProtoBuf.IExtensible
  {
    public BoardSlotState() {}
    
    /// <summary>
    /// A null index is not written and reads back as null. An empty instance is written as a
    /// zero-length field and reads back as a new object, so absence and an empty index stay
    /// distinct.
    /// </summary>
    private BoardSlotIndex _index = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BoardSlotIndex index
    {
      get { return _index; }
      set { _index = value; }
    }
    /// <summary>
    /// Same rule as index: null is omitted, while an empty piece survives as a new object.
    /// </summary>
    private BoardPieceState _piece = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"piece", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public BoardPieceState piece
    {
      get { return _piece; }
      set { _piece = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
