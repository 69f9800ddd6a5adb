/*
 * Defines the ally messages for protobuf-net. Ally holds another player's profile, platform user
 * ids, timestamps, playthrough and ranking values, with a nested Status enum; AllyList carries a
 * list of Ally records; LeagueLeaderboard groups Ally records for one leagueId into topPlayers,
 * nearPlayers and a single me entry. Because Ally is the element type of both containers, a member
 * added to Ally travels in all three messages. Scalar members are omitted when equal to their
 * DefaultValue and supplied by the field initializers when absent, and the list members are
 * read-only properties that callers fill in place.
 */
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ally")]
  public partial class Ally : global::ProtoBuf.IExtensible
  {
    public Ally() {}

    /// <summary>
    /// playerId defaults to the empty string; an empty or null id is not written and reads back as
    /// empty.
    /// </summary>
    private string _playerId = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string playerId
    {
      get { return _playerId; }
      set { _playerId = value; }
    }
    /// <summary>
    /// NONE (0) is both initializer and DefaultValue, so an Ally with no status set sends no field
    /// 2 and reads back as NONE.
    /// </summary>
    private Ally.Status _status = Ally.Status.NONE;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Ally.Status.NONE)]
    public Ally.Status status
    {
      get { return _status; }
      set { _status = value; }
    }
    /// <summary>
    /// The three platform ids are separate optional strings; any of them may be empty independently
    /// of the others.
    /// </summary>
    private string _facebookUserId = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"facebookUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string facebookUserId
    {
      get { return _facebookUserId; }
      set { _facebookUserId = value; }
    }
    private string _gameCenterUserId = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"gameCenterUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string gameCenterUserId
    {
      get { return _gameCenterUserId; }
      set { _gameCenterUserId = value; }
    }
    private string _googlePlayUserId = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"googlePlayUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string googlePlayUserId
    {
      get { return _googlePlayUserId; }
      set { _googlePlayUserId = value; }
    }
    /// <summary>
    /// lastUpdated has no initializer; its 0 matches the DefaultValue and is not written. Like the
    /// other long members, it is a varint, so values up to 127 fit in one byte and larger ones grow
    /// by a byte per 7 bits.
    /// </summary>
    private long _lastUpdated;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"lastUpdated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long lastUpdated
    {
      get { return _lastUpdated; }
      set { _lastUpdated = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// level is the one member here whose default is not zero: the initializer and DefaultValue are
    /// both 1, so a level of 1 is not written and a missing field 8 reads back as 1. If only one of
    /// the two were changed, say the initializer to 0, a level of 1 would be skipped on write and
    /// read back as 0.
    /// </summary>
    private int _level = 1;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(1)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// Packed, so all class ids go out as one length-delimited field 9; the list has no setter and
    /// is filled in place.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _characterClassIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(9, Name=@"characterClassIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
    public  global::System.Collections.Generic.List<int> characterClassIds
    {
      get { return _characterClassIds; }
    }

    private long _lastActive = default(long);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lastActive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long lastActive
    {
      get { return _lastActive; }
      set { _lastActive = value; }
    }

    /// <summary>
    /// nextUseTime and nextGiftTime are independent long values, 0 by default and then not written;
    /// nothing in this class compares them with a clock.
    /// </summary>
    private long _nextUseTime = default(long);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"nextUseTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long nextUseTime
    {
      get { return _nextUseTime; }
      set { _nextUseTime = value; }
    }

    private long _nextGiftTime = default(long);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"nextGiftTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long nextGiftTime
    {
      get { return _nextGiftTime; }
      set { _nextGiftTime = value; }
    }

    private int _mapLocationId;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"mapLocationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int mapLocationId
    {
      get { return _mapLocationId; }
      set { _mapLocationId = value; }
    }

    /// <summary>
    /// playthrough is a plain int with default 0; it and mapLocationId are stored as sent, with no
    /// check against any map data.
    /// </summary>
    private int _playthrough;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"playthrough", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int playthrough
    {
      get { return _playthrough; }
      set { _playthrough = value; }
    }

    private int _rating = 0;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rating
    {
      get { return _rating; }
      set { _rating = value; }
    }

    /// <summary>
    /// league is a nested PlayerLeague message, written as a length-delimited field 16 only when
    /// not null; readers get null when the field is absent, so code using it must handle null.
    /// </summary>
    private PlayerLeague _league = null;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"league", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerLeague league
    {
      get { return _league; }
      set { _league = value; }
    }

    /// <summary>
    /// rating, rankingPoints and rank are separate ints; a value of 0 in any of them is not
    /// written.
    /// </summary>
    private int _rankingPoints = 0;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"rankingPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rankingPoints
    {
      get { return _rankingPoints; }
      set { _rankingPoints = value; }
    }

    private int _rank = 0;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    [global::ProtoBuf.ProtoContract(Name=@"Status")]
    public enum Status
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
      NONE = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SUGGESTED", Value=1)]
      SUGGESTED = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"PENDING", Value=2)]
      PENDING = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"REQUEST", Value=3)]
      REQUEST = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"APPROVED", Value=4)]
      APPROVED = 4,
      // Other spellings the client uses for the same values; they have no wire names of their own.
      Suggested = SUGGESTED,
      /// <summary>
      /// Sent is an alias for REQUEST (3), not PENDING (2), and Suggested and Approved alias their
      /// uppercase twins; NONE and PENDING have no second name.
      /// </summary>
      Sent = REQUEST,
      Approved = APPROVED
    }
  
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AllyList")]
  public partial class AllyList : global::ProtoBuf.IExtensible
  {
    public AllyList() {}
    
    /// <summary>
    /// An empty allies list writes nothing; each Ally is a length-delimited field-1 entry, in list
    /// order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Ally> _allies = new global::System.Collections.Generic.List<Ally>();
    [global::ProtoBuf.ProtoMember(1, Name=@"allies", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public  global::System.Collections.Generic.List<Ally> allies
    {
      get { return _allies; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeagueLeaderboard")]
  public partial class LeagueLeaderboard : global::ProtoBuf.IExtensible
  {
    public LeagueLeaderboard() {}
    
    private int _leagueId = 0;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"leagueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int leagueId
    {
      get { return _leagueId; }
      set { _leagueId = value; }
    }
    /// <summary>
    /// topPlayers and nearPlayers are separate repeated fields 2 and 3; nothing here stops the same
    /// player from appearing in both or in me.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Ally> _topPlayers = new global::System.Collections.Generic.List<Ally>();
    [global::ProtoBuf.ProtoMember(2, Name=@"topPlayers", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public  global::System.Collections.Generic.List<Ally> topPlayers
    {
      get { return _topPlayers; }
    }

    private readonly global::System.Collections.Generic.List<Ally> _nearPlayers = new global::System.Collections.Generic.List<Ally>();
    [global::ProtoBuf.ProtoMember(3, Name=@"nearPlayers", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public  global::System.Collections.Generic.List<Ally> nearPlayers
    {
      get { return _nearPlayers; }
    }

    /// <summary>
    /// me is null by default and is written as field 4 only when set.
    /// </summary>
    private Ally _me = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"me", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Ally me
    {
      get { return _me; }
      set { _me = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
