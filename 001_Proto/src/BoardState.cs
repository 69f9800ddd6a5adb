/*
 * Holds a board as a repeated list of BoardSlotState entries and nothing else; DungeonPlayer
 * refers to it as its board.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoardState")]
  public partial class BoardState : global::ProtoBuf.IExtensible
  {
    public BoardState() {}
    
    /// <summary>
    /// Has no setter, so deserialization adds to this list. Merging data into an existing instance
    /// appends slots instead of replacing them. An empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<BoardSlotState> _slots = new global::System.Collections.Generic.List<BoardSlotState>();
    [global::ProtoBuf.ProtoMember(1, Name=@"slots", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BoardSlotState> slots
    {
      get { return _slots; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
