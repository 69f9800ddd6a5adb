/*
 * Defines the achievement messages for protobuf-net. Achievement describes one achievement, and
 * AchievementAction gives a named action a list of achievement ids. AchievementActionIncrement
 * pairs an action id with a step count, AchievementActionIncrementList batches those increments
 * into one message, and PlayerAchievement stores currentSteps, hidden, complete and claimed for
 * one achievementId. The links between them are plain int ids; nothing here checks that they match
 * an existing record. Each scalar member is omitted from the wire when it equals its DefaultValue
 * and supplied by its field initializer when absent.
 */
namespace Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Achievement")]
  public partial class Achievement : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net builds instances through this constructor, so every string member starts as the
    /// empty string before any field is read.
    /// </summary>
    public Achievement() {}
    
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// googlePlayId and gameCenterId are separate string members; an empty one is not written and
    /// reads back as empty, so a missing platform id shows up as the empty string rather than null.
    /// </summary>
    private string _googlePlayId = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"googlePlayId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string googlePlayId
    {
      get { return _googlePlayId; }
      set { _googlePlayId = value; }
    }
    private string _gameCenterId = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gameCenterId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string gameCenterId
    {
      get { return _gameCenterId; }
      set { _gameCenterId = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description
    {
      get { return _description; }
      set { _description = value; }
    }
    private string _category = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"category", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string category
    {
      get { return _category; }
      set { _category = value; }
    }
    /// <summary>
    /// Without an initializer the field starts at 0, which matches its DefaultValue, so an
    /// iconAssetId of 0 is not written and an absent one reads as 0.
    /// </summary>
    private int _iconAssetId;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"iconAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int iconAssetId
    {
      get { return _iconAssetId; }
      set { _iconAssetId = value; }
    }
    /// <summary>
    /// startHidden and isQuest are bools whose false value is never written, so a reader sees false
    /// both when false was sent and when the field was absent.
    /// </summary>
    private bool _startHidden;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"startHidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool startHidden
    {
      get { return _startHidden; }
      set { _startHidden = value; }
    }
    /// <summary>
    /// requiredSteps is a plain int; nothing in this class compares it with a player's currentSteps
    /// or sets complete.
    /// </summary>
    private int _requiredSteps;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"requiredSteps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int requiredSteps
    {
      get { return _requiredSteps; }
      set { _requiredSteps = value; }
    }
    private int _rewardPackId = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"rewardPackId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rewardPackId
    {
      get { return _rewardPackId; }
      set { _rewardPackId = value; }
    }
    /// <summary>
    /// rewardPackId, rewardIconAssetId and rewardLabel are three independent members; a message may
    /// carry any of them without the others.
    /// </summary>
    private int _rewardIconAssetId;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"rewardIconAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rewardIconAssetId
    {
      get { return _rewardIconAssetId; }
      set { _rewardIconAssetId = value; }
    }
    private string _rewardLabel = "";
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"rewardLabel", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string rewardLabel
    {
      get { return _rewardLabel; }
      set { _rewardLabel = value; }
    }
    /// <summary>
    /// Packed writes the whole list as one length-delimited field: ids 1, 2, 3 take a tag byte, a
    /// length byte of 3 and three value bytes, 5 bytes in all. The list has no setter, so callers
    /// add to it or clear it, and reading into an existing instance adds to what is already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _nextAchievementIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(13, Name=@"nextAchievementIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
    public  global::System.Collections.Generic.List<int> nextAchievementIds
    {
      get { return _nextAchievementIds; }
    }

    /// <summary>
    /// sortIndex is a double whose default 0 is not written; a message without field 14 reads back
    /// 0.
    /// </summary>
    private double _sortIndex;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"sortIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double sortIndex
    {
      get { return _sortIndex; }
      set { _sortIndex = value; }
    }

    private bool _isQuest;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"isQuest", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isQuest
    {
      get { return _isQuest; }
      set { _isQuest = value; }
    }
    /// <summary>
    /// As in every message here, unknown field numbers are kept in this extension store and written
    /// out again on the next serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementAction")]
  public partial class AchievementAction : global::ProtoBuf.IExtensible
  {
    public AchievementAction() {}
    
    private int _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Unlike nextAchievementIds, this list is not packed: each id carries its own field-3 tag, so
    /// ids 1, 2, 3 take 6 bytes instead of 5.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _achievementIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"achievementIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public  global::System.Collections.Generic.List<int> achievementIds
    {
      get { return _achievementIds; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementActionIncrement")]
  public partial class AchievementActionIncrement : global::ProtoBuf.IExtensible
  {
    public AchievementActionIncrement() {}
    
    /// <summary>
    /// achievementActionId is a bare int; an increment is written even if no AchievementAction with
    /// that id exists.
    /// </summary>
    private int _achievementActionId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievementActionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int achievementActionId
    {
      get { return _achievementActionId; }
      set { _achievementActionId = value; }
    }
    /// <summary>
    /// incrementSteps is a signed varint: small positive counts take one byte after the tag, but a
    /// negative count takes ten.
    /// </summary>
    private int _incrementSteps;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"incrementSteps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int incrementSteps
    {
      get { return _incrementSteps; }
      set { _incrementSteps = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementActionIncrementList")]
  public partial class AchievementActionIncrementList : global::ProtoBuf.IExtensible
  {
    public AchievementActionIncrementList() {}
    
    /// <summary>
    /// Each increment is written as its own length-delimited field-1 entry in list order and read
    /// back in that order; an empty list writes nothing, so the message then serializes to zero
    /// bytes apart from any extension data.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AchievementActionIncrement> _increments = new global::System.Collections.Generic.List<AchievementActionIncrement>();
    [global::ProtoBuf.ProtoMember(1, Name=@"increments", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public  global::System.Collections.Generic.List<AchievementActionIncrement> increments
    {
      get { return _increments; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerAchievement")]
  public partial class PlayerAchievement : global::ProtoBuf.IExtensible
  {
    public PlayerAchievement() {}
    
    /// <summary>
    /// PlayerAchievement ties to an Achievement only by the int achievementId on field 1; an id of
    /// 0 is not written and reads back as 0.
    /// </summary>
    private int _achievementId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achievementId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int achievementId
    {
      get { return _achievementId; }
      set { _achievementId = value; }
    }
    /// <summary>
    /// currentSteps starts at 0, and a 0 is not written; nothing here keeps it within the
    /// achievement's requiredSteps.
    /// </summary>
    private int _currentSteps = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currentSteps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int currentSteps
    {
      get { return _currentSteps; }
      set { _currentSteps = value; }
    }
    private bool _hidden;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"hidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hidden
    {
      get { return _hidden; }
      set { _hidden = value; }
    }
    /// <summary>
    /// complete and claimed are independent flags on fields 4 and 5; the class allows any
    /// combination, including claimed without complete.
    /// </summary>
    private bool _complete = default(bool);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"complete", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool complete
    {
      get { return _complete; }
      set { _complete = value; }
    }
    private bool _claimed;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"claimed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool claimed
    {
      get { return _claimed; }
      set { _claimed = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
