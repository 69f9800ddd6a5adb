/*
 * Records a finished map location: its id, a score, and two flags for hard mode and whether heroes
 * survived. All four fields are optional, and any field holding zero or false is left out of the
 * encoded message.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompletedMapLocation")]
  public partial class CompletedMapLocation : global::ProtoBuf.IExtensible
  {
    public CompletedMapLocation() {}
    
    /// <summary>
    /// Written as tag 1 only when nonzero. A negative id takes ten bytes because of TwosComplement.
    /// </summary>
    private int _locationId = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int locationId
    {
      get { return _locationId; }
      set { _locationId = value; }
    }
    /// <summary>
    /// A score of 0 is indistinguishable on the wire from a score that was never set.
    /// </summary>
    private int _score = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }
    /// <summary>
    /// Omitted when false; true is tag 3 with the varint 1.
    /// </summary>
    private bool _hardMode = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"hardMode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hardMode
    {
      get { return _hardMode; }
      set { _hardMode = value; }
    }
    /// <summary>
    /// No initializer is needed here, because the field's default false already matches the
    /// declared DefaultValue, so omitted data still reads back as false.
    /// </summary>
    private bool _heroesSurvived;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"heroesSurvived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool heroesSurvived
    {
      get { return _heroesSurvived; }
      set { _heroesSurvived = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
}
