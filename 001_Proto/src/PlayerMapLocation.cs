/*
 * Holds one player's state for one map location as a protobuf-net message with thirteen optional
 * members on field numbers 1 to 13, plus a store for unrecognized fields. When serialized, each
 * member is written only if its value differs from its DefaultValue attribute. When read,
 * protobuf-net builds the object through the parameterless constructor, so the field initializers
 * supply every member missing from the data.
 */
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerMapLocation")]
  public partial class PlayerMapLocation : global::ProtoBuf.IExtensible
  {
    public PlayerMapLocation() {}
    
    private int _mapLocation = 0;
    /// <summary>
    /// The number 1 here, not the property name, identifies the member in serialized data;
    /// renumbering it makes existing data read into the wrong member or into the extension store.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mapLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mapLocation
    {
      get { return _mapLocation; }
      set { _mapLocation = value; }
    }
    /// <summary>
    /// Because false equals the DefaultValue, a false flag is never written, so a reader cannot
    /// tell false apart from a message that lacks field 2; the same holds for every bool member
    /// here.
    /// </summary>
    private bool _unlocked = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"unlocked", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool unlocked
    {
      get { return _unlocked; }
      set { _unlocked = value; }
    }
    private bool _currentPlaythrough = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"currentPlaythrough", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool currentPlaythrough
    {
      get { return _currentPlaythrough; }
      set { _currentPlaythrough = value; }
    }
    private int _score = 0;
    /// <summary>
    /// TwosComplement sends the int as a plain varint: a score of 300 takes two bytes after the
    /// one-byte tag, while any negative score, such as -1, takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }
    private bool _hardMode = default(bool);
    /// <summary>
    /// Obsolete only makes the compiler warn where hardMode is used; the member is still read and
    /// written as field 5.
    /// </summary>
    [global::System.Obsolete]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hardMode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hardMode
    {
      get { return _hardMode; }
      set { _hardMode = value; }
    }
    private bool _heroesSurvived = default(bool);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"heroesSurvived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool heroesSurvived
    {
      get { return _heroesSurvived; }
      set { _heroesSurvived = value; }
    }
    private bool _isLast = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isLast", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isLast
    {
      get { return _isLast; }
      set { _isLast = value; }
    }
    private bool _completed = default(bool);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"completed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool completed
    {
      get { return _completed; }
      set { _completed = value; }
    }
    /// <summary>
    /// The long is also a varint, so the default 0 costs nothing and positive values grow by one
    /// byte for every 7 bits they need.
    /// </summary>
    private long _lockedUntilTimestamp = 0;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"lockedUntilTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long lockedUntilTimestamp
    {
      get { return _lockedUntilTimestamp; }
      set { _lockedUntilTimestamp = value; }
    }
    private int _difficultyLevel = 0;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"difficultyLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int difficultyLevel
    {
      get { return _difficultyLevel; }
      set { _difficultyLevel = value; }
    }
    private int _campaignDifficultyId = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"campaignDifficultyId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int campaignDifficultyId
    {
      get { return _campaignDifficultyId; }
      set { _campaignDifficultyId = value; }
    }
    private bool _timeMet = default(bool);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"timeMet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool timeMet
    {
      get { return _timeMet; }
      set { _timeMet = value; }
    }
    /// <summary>
    /// The initializer and the DefaultValue must agree: a value equal to the DefaultValue is
    /// skipped on write and then comes back as the initializer on read.
    /// </summary>
    private bool _markedUnseen = false;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"markedUnseen", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool markedUnseen
    {
      get { return _markedUnseen; }
      set { _markedUnseen = value; }
    }
    /// <summary>
    /// Holds fields whose numbers this class does not declare; protobuf-net's Extensible helper
    /// creates it only when createIfMissing is true, and the stored fields are written out again
    /// when the message is serialized.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
