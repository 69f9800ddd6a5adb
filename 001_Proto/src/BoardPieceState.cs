/*
 * Defines the wire form of one board piece as a protobuf message with three optional fields: an
 * Element type, a wildcard flag and a SpecialType. Each backing field starts at the value its
 * DefaultValue attribute names. A value equal to that default is not written, and on read it comes
 * back unchanged because the initializer already holds it. BoardSlotState carries one of these as
 * its piece.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BoardPieceState")]
  public partial class BoardPieceState : global::ProtoBuf.IExtensible
  {
    public BoardPieceState() {}
    
    /// <summary>
    /// Tag 1 is a varint holding the enum's number. A piece with Element.NONE writes nothing for
    /// it, and a reader that finds no tag 1 keeps NONE.
    /// </summary>
    private Element _type = Element.NONE;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Element.NONE)]
    public Element type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// False is omitted; true goes out as tag 2 with the varint 1.
    /// </summary>
    private bool _wildcard = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"wildcard", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool wildcard
    {
      get { return _wildcard; }
      set { _wildcard = value; }
    }
    /// <summary>
    /// Only the numbers 0 to 7 declared below carry meaning in tag 3. NONE is omitted.
    /// </summary>
    private BoardPieceState.SpecialType _special = BoardPieceState.SpecialType.NONE;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"special", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(BoardPieceState.SpecialType.NONE)]
    public BoardPieceState.SpecialType special
    {
      get { return _special; }
      set { _special = value; }
    }
    /// <summary>
    /// Holds incoming fields whose tags this class does not declare, so protobuf-net can write them
    /// back on serialize. GetExtensionObject allocates it only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    /// <summary>
    /// Members travel as their numbers, so renumbering one changes what stored or sent data decodes
    /// to.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SpecialType")]
    public enum SpecialType
    {
      
            [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
      NONE = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"COLUMN_DESTROY", Value=1)]
      COLUMN_DESTROY = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ANGLE_DESTROY", Value=2)]
      ANGLE_DESTROY = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TYPE_DESTROY", Value=3)]
      TYPE_DESTROY = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"NEIGHBOUR_DESTROY", Value=4)]
      NEIGHBOUR_DESTROY = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"CONVERTOR", Value=5)]
      CONVERTOR = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"CONNECTOR", Value=6)]
      CONNECTOR = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LOCK", Value=7)]
      LOCK = 7,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      None = NONE,
      /// <summary>
      /// Each alias shares a number with a member above, so Enum.ToString on such a value may
      /// return either spelling. Compare by value, not by name.
      /// </summary>
      NONE_SPECIAL = NONE,
      Column = COLUMN_DESTROY,
      Angle = ANGLE_DESTROY,
      Type = TYPE_DESTROY,
      Neighbour = NEIGHBOUR_DESTROY,
      Converter = CONVERTOR,
      Wildcard = CONNECTOR,
      Lock = LOCK
    }
  
  }
  
}
