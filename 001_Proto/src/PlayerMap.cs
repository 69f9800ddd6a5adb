/*
 * Declares protobuf-net message contracts for per-player state: map progress and campaigns,
 * quests, arena results, leagues, login rewards, ad view limits and inbox messages, plus a few
 * smaller messages. Each class is a plain property bag, and protobuf-net reads and writes members
 * by their ProtoMember field number, so those numbers define the wire format rather than
 * declaration order or C# names. Every scalar member is optional with a DefaultValue equal to its
 * field initializer, so a value equal to the default is not written and an absent field reads back
 * as that initializer. Every collection is a getter-only list that the serializer fills in place.
 * Every class keeps unknown fields in an extension object so they survive a read-modify-write.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Proto
{
	/// <summary>
	/// Root of map progress: one flag plus two repeated fields. The lists are created by their
	/// initializers and have no setters, so they are never null. Deserializing into an instance
	/// that already holds items appends to them, so merging the same payload twice duplicates every
	/// location and campaign.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerMap")]
	public class PlayerMap : IExtensible
	{
		/// <summary>
		/// protobuf-net creates instances through this parameterless constructor when reading,
		/// which is what runs the field initializers that absent fields fall back to.
		/// </summary>
		public PlayerMap() {}
		private bool _campaignMigrationComplete = default(bool);
		/// <summary>
		/// With IsRequired false and a DefaultValue of false, a false flag is left off the wire
		/// entirely. Only true costs bytes, and a missing field reads back as false.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"campaignMigrationComplete", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool campaignMigrationComplete
		{
			get { return _campaignMigrationComplete; }
			set { _campaignMigrationComplete = value; }
		}
		/// <summary>
		/// Repeated field 2. The serializer adds decoded items into this same list, so callers
		/// change its contents with Clear and Add rather than by assignment.
		/// </summary>
		private readonly List<Proto.PlayerMapLocation> _locations = new List<Proto.PlayerMapLocation>();
		[global::ProtoBuf.ProtoMember(2, Name=@"locations", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Proto.PlayerMapLocation> locations
		{
			get { return _locations; }
		}
  
		/// <summary>
		/// Repeated field 3. Each PlayerCampaign also carries its own mapLocations list, and
		/// nothing in these classes keeps that list in step with the top-level locations.
		/// </summary>
		private readonly List<Proto.PlayerCampaign> _campaigns = new List<Proto.PlayerCampaign>();
		[global::ProtoBuf.ProtoMember(3, Name=@"campaigns", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Proto.PlayerCampaign> campaigns
		{
			get { return _campaigns; }
		}
  
		/// <summary>
		/// Holds fields this contract does not declare. protobuf-net stores unknown tags here on
		/// read and writes them back on the next write, so data from a sender with a larger schema
		/// survives a round trip.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// Explicit interface member used by protobuf-net. With createIfMissing false it returns
		/// the existing extension, or null when no unknown fields were read.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Progress of one campaign, fields 1 through 12. It holds an id, a playthrough counter,
	/// scores, flags, its own location list, a last-played value, two reward states and dungeon
	/// counts.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerCampaign")]
	public class PlayerCampaign : IExtensible
	{
		public PlayerCampaign() {}
		
		private int _campaignId = default(int);
		/// <summary>
		/// TwosComplement writes the int as a plain varint. Small non-negative values take one
		/// byte, so 5 encodes as a single byte, while any negative value such as -1 is
		/// sign-extended to 64 bits and takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int campaignId
		{
			get { return _campaignId; }
			set { _campaignId = value; }
		}
		/// <summary>
		/// The only campaign counter that starts at 1 instead of 0. Because the initializer and
		/// DefaultValue agree, a value of 1 is not written and an absent field reads back as 1,
		/// while writing 0 does put the field on the wire. If the two ever differed, a value equal
		/// to the DefaultValue would be skipped on write and then read back as the initializer.
		/// </summary>
		private int _currentPlaythrough = (int)1;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"currentPlaythrough", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue((int)1)]
		public int currentPlaythrough
		{
			get { return _currentPlaythrough; }
			set { _currentPlaythrough = value; }
		}
		private int _score = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		/// <summary>
		/// Nothing in this class ties score to maxScore. Any pair of ints, including a score above
		/// maxScore, round-trips unchanged.
		/// </summary>
		private int _maxScore = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"maxScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int maxScore
		{
			get { return _maxScore; }
			set { _maxScore = value; }
		}
		private bool _completed = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"completed", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool completed
		{
			get { return _completed; }
			set { _completed = value; }
		}
		private bool _unlocked = default(bool);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"unlocked", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool unlocked
		{
			get { return _unlocked; }
			set { _unlocked = value; }
		}
		/// <summary>
		/// Repeated field 7, filled in place like PlayerMap.locations, so repeated merges append
		/// rather than replace.
		/// </summary>
		private readonly List<Proto.PlayerMapLocation> _mapLocations = new List<Proto.PlayerMapLocation>();
		[global::ProtoBuf.ProtoMember(7, Name=@"mapLocations", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Proto.PlayerMapLocation> mapLocations
		{
			get { return _mapLocations; }
		}
		
		/// <summary>
		/// Stored as a 64-bit varint. Zero is the default and is omitted, so after reading, a zero
		/// value and a missing one cannot be told apart.
		/// </summary>
		private long _lastPlayed = default(long);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"lastPlayed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long lastPlayed
		{
			get { return _lastPlayed; }
			set { _lastPlayed = value; }
		}
		
		/// <summary>
		/// Shared by completionRewardStatus and maxScoreRewardStatus. NONE is 0 and is the default
		/// for both fields.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"RewardStatus")]
		public enum RewardStatus
		{
			
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"UNCLAIMED", Value=1)]
			UNCLAIMED = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"CLAIMED", Value=2)]
			CLAIMED = 2
		}
		
		/// <summary>
		/// Field 9 is written as the enum's integer value. NONE equals both the initializer and the
		/// DefaultValue, so only UNCLAIMED or CLAIMED produce bytes.
		/// </summary>
		private PlayerCampaign.RewardStatus _completionRewardStatus = PlayerCampaign.RewardStatus.NONE;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"completionRewardStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(PlayerCampaign.RewardStatus.NONE)]
		public PlayerCampaign.RewardStatus completionRewardStatus
		{
			get { return _completionRewardStatus; }
			set { _completionRewardStatus = value; }
		}
		private PlayerCampaign.RewardStatus _maxScoreRewardStatus = PlayerCampaign.RewardStatus.NONE;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"maxScoreRewardStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(PlayerCampaign.RewardStatus.NONE)]
		public PlayerCampaign.RewardStatus maxScoreRewardStatus
		{
			get { return _maxScoreRewardStatus; }
			set { _maxScoreRewardStatus = value; }
		}
		/// <summary>
		/// As with score and maxScore, no check keeps completedDungeons at or below totalDungeons.
		/// </summary>
		private int _completedDungeons = default(int);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"completedDungeons", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int completedDungeons
		{
			get { return _completedDungeons; }
			set { _completedDungeons = value; }
		}
		private int _totalDungeons = default(int);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"totalDungeons", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int totalDungeons
		{
			get { return _totalDungeons; }
			set { _totalDungeons = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Pairs a location id with a difficulty level, both optional varint ints defaulting to 0. A
	/// location 0 at difficulty 0 therefore serializes to an empty message.
	/// </summary>
	[Serializable, ProtoContract(Name=@"UnlockedMapLocation")]
	public class UnlockedMapLocation : IExtensible
	{
		public UnlockedMapLocation() {}
		
		private int _locationId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"locationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int locationId
		{
			get { return _locationId; }
			set { _locationId = value; }
		}
		private int _difficultyLevel = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"difficultyLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int difficultyLevel
		{
			get { return _difficultyLevel; }
			set { _difficultyLevel = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Quest state: a refresh time and the list of achievement ids attached to it.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerQuest")]
	public class PlayerQuest : IExtensible
	{
		public PlayerQuest() {}
		
		private long _refreshedTimestamp = default(long);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshedTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long refreshedTimestamp
		{
			get { return _refreshedTimestamp; }
			set { _refreshedTimestamp = value; }
		}
		/// <summary>
		/// Packed encoding writes all ids as one length-prefixed block instead of one tag per id.
		/// For ids 3, 7 and 12 that is one tag, a length of 3 and three one-byte varints, five
		/// bytes in all, against six when unpacked.
		/// </summary>
		private readonly List<int> _achievementIds = new List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"achievementIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Options = global::ProtoBuf.MemberSerializationOptions.Packed)]
		public List<int> achievementIds
		{
			get { return _achievementIds; }
		}
  
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// One arena match record. Field numbers do not follow declaration order: id is field 9,
	/// timestamp is 3 and canRevenge is 4. A new member needs a number not used here, such as 10,
	/// wherever it is placed in the class.
	/// </summary>
	[Serializable, ProtoContract(Name=@"ArenaResult")]
	public class ArenaResult : IExtensible
	{
		public ArenaResult() {}
		
		private string _id = "";
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _opponentId = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"opponentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string opponentId
		{
			get { return _opponentId; }
			set { _opponentId = value; }
		}
		/// <summary>
		/// Defaults to NONE (0), which is omitted on write, so a NONE outcome and an absent field
		/// read back identically.
		/// </summary>
		private Proto.ArenaResult.Outcome _outcome = Proto.ArenaResult.Outcome.NONE;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"outcome", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(Proto.ArenaResult.Outcome.NONE)]
		public Proto.ArenaResult.Outcome outcome
		{
			get { return _outcome; }
			set { _outcome = value; }
		}
		private bool _canRevenge = default(bool);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"canRevenge", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool canRevenge
		{
			get { return _canRevenge; }
			set { _canRevenge = value; }
		}
		private long _timestamp = default(long);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		private bool _attacker = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"attacker", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool attacker
		{
			get { return _attacker; }
			set { _attacker = value; }
		}
		private int _points = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int points
		{
			get { return _points; }
			set { _points = value; }
		}
		private bool _shielded = default(bool);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"shielded", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool shielded
		{
			get { return _shielded; }
			set { _shielded = value; }
		}
		
		/// <summary>
		/// The four ProtoEnum members are wire values 0 to 3, and the aliases below add names, not
		/// values, so Outcome has only four distinct values. A switch cannot list both WIN and
		/// Victory as cases because they are the same constant. ToString on 2 may return any of the
		/// names that share it, so compare values, not strings.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Outcome")]
		public enum Outcome
		{
			
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"PERFECT", Value=1)]
			PERFECT = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"WIN", Value=2)]
			WIN = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"LOSE", Value=3)]
			LOSE = 3,
			// Other spellings the client uses for the same values; they have no wire names of their own.
			Victory = WIN,
			WIN_CASTLE_DESTROYED = WIN,
			/// <summary>
			/// This alias maps to PERFECT, not WIN, so a test for outcome == WIN does not match a
			/// result stored under this name.
			/// </summary>
			WIN_MOST_COINS_SALVAGED = PERFECT,
			/// <summary>
			/// Is the same value as LOSE, so it is written as 3 and reads back as LOSE.
			/// </summary>
			LOSE_PERFECT_DEFENSE = LOSE
		}
		
		/// <summary>
		/// Nested message, field 8. Its default is null, so a result without an opponent writes
		/// nothing for it and reads back with opponent null; readers must check before use.
		/// </summary>
		private Proto.Ally _opponent;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"opponent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(Proto.Ally))]
		public Proto.Ally opponent
		{
			get { return _opponent; }
			set { _opponent = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Field 2 is unused, since numbering jumps from leagueId (1) to seasonEnd (3). A field 2
	/// arriving from another sender lands in the extension object instead of being dropped.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerLeague")]
	public class PlayerLeague : IExtensible
	{
		public PlayerLeague() {}
		
		private int _leagueId = default(int);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"leagueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int leagueId
		{
			get { return _leagueId; }
			set { _leagueId = value; }
		}
		private long _seasonEnd = default(long);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"seasonEnd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long seasonEnd
		{
			get { return _seasonEnd; }
			set { _seasonEnd = value; }
		}
		private int _season = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"season", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int season
		{
			get { return _season; }
			set { _season = value; }
		}
		private int _rank = default(int);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int rank
		{
			get { return _rank; }
			set { _rank = value; }
		}
		private int _rankingPoints = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rankingPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int rankingPoints
		{
			get { return _rankingPoints; }
			set { _rankingPoints = value; }
		}
		private int _startPoints = default(int);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"startPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int startPoints
		{
			get { return _startPoints; }
			set { _startPoints = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// One daily login reward entry: ids, a day number, an optional nested reward, a claim status
	/// and a pack id.
	/// </summary>
	[Serializable, ProtoContract(Name=@"LoginReward")]
	public class LoginReward : IExtensible
	{
		public LoginReward() {}
		
		private string _id = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _dailyRewardId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dailyRewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int dailyRewardId
		{
			get { return _dailyRewardId; }
			set { _dailyRewardId = value; }
		}
		private int _day = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int day
		{
			get { return _day; }
			set { _day = value; }
		}
		
		/// <summary>
		/// Nested message with a null default. When the sender leaves it out, reward stays null
		/// after reading.
		/// </summary>
		private Proto.PlayerPackEntry _reward;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(Proto.PlayerPackEntry))]
		public Proto.PlayerPackEntry reward
		{
			get { return _reward; }
			set { _reward = value; }
		}
		/// <summary>
		/// There is no member with value 0, so default(LoginReward.Status) is an unnamed 0; the
		/// field below therefore starts at UNCLAIMED (1). Of the aliases, Missed differs from
		/// MISSED only in case and REDEEMED is CLAIMED, so every name lands on one of the four wire
		/// values.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Status")]
		public enum Status
		{
			
			[global::ProtoBuf.ProtoEnum(Name=@"UNCLAIMED", Value=1)]
			UNCLAIMED = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"CLAIMED", Value=2)]
			CLAIMED = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"READY", Value=3)]
			READY = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"MISSED", Value=4)]
			MISSED = 4,
			// Other spellings the client uses for the same values; they have no wire names of their own.
			Claimable = READY,
			Missed = MISSED,
			REDEEMED = CLAIMED
		}
		
		/// <summary>
		/// UNCLAIMED is both the initializer and the DefaultValue, so it is never written, and a
		/// reader sees UNCLAIMED whenever field 5 is missing.
		/// </summary>
		private LoginReward.Status _status = LoginReward.Status.UNCLAIMED;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(LoginReward.Status.UNCLAIMED)]
		public LoginReward.Status status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// Declared without an initializer, so it starts at the runtime default of 0. This matches
		/// its DefaultValue and keeps the same omit-on-default behaviour as the other ints.
		/// </summary>
		private int _packId;
          
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="packId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int packId
		{
			get { return _packId; }
			set { _packId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Ad availability state: a visibility flag, two timestamps and a same-day view count, all
	/// optional with zero or false defaults. The class only stores these values; nothing here
	/// resets sameDayViews or compares the timestamps.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerAdConfig")]
	public class PlayerAdConfig : IExtensible
	{
		public PlayerAdConfig() {}
		
		private bool _visible = default(bool);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"visible", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool visible
		{
			get { return _visible; }
			set { _visible = value; }
		}
		private long _nextAvailableTimestamp = default(long);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nextAvailableTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long nextAvailableTimestamp
		{
			get { return _nextAvailableTimestamp; }
			set { _nextAvailableTimestamp = value; }
		}
		private long _viewedTimestamp = default(long);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"viewedTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long viewedTimestamp
		{
			get { return _viewedTimestamp; }
			set { _viewedTimestamp = value; }
		}
		private int _sameDayViews = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sameDayViews", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int sameDayViews
		{
			get { return _sameDayViews; }
			set { _sameDayViews = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// An inbox entry with fields 1 through 15. Most are optional scalars, while customReward,
	/// imageLink and league are nested messages that stay null unless the sender filled them in.
	/// </summary>
	[Serializable, ProtoContract(Name=@"PlayerMessage")]
	public class PlayerMessage : IExtensible
	{
		public PlayerMessage() {}
		
		private string _id = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Like LoginReward.Status, it starts at 1 with no zero member, so the field's ALLY
		/// initializer is what keeps a new message at a named value.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"Source")]
		public enum Source
		{
			
			[global::ProtoBuf.ProtoEnum(Name=@"ALLY", Value=1)]
			ALLY = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"SYSTEM", Value=2)]
			SYSTEM = 2
		}
		
		/// <summary>
		/// ALLY is the default and is not written, so only non-ALLY messages carry field 2 on the
		/// wire.
		/// </summary>
		private PlayerMessage.Source _source = PlayerMessage.Source.ALLY;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(PlayerMessage.Source.ALLY)]
		public PlayerMessage.Source source
		{
			get { return _source; }
			set { _source = value; }
		}
		private string _fromPlayerId = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fromPlayerId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string fromPlayerId
		{
			get { return _fromPlayerId; }
			set { _fromPlayerId = value; }
		}
		private int _rewardPackId = default(int);
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rewardPackId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int rewardPackId
		{
			get { return _rewardPackId; }
			set { _rewardPackId = value; }
		}
		/// <summary>
		/// Independent of rewardPackId; a message can be marked claimed with no pack id, or hold a
		/// pack id while unclaimed.
		/// </summary>
		private bool _claimed = default(bool);
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"claimed", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool claimed
		{
			get { return _claimed; }
			set { _claimed = value; }
		}
		private string _title = "";
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}
		private string _description = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}
		private long _timestamp = default(long);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		private long _expires = default(long);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"expires", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		public long expires
		{
			get { return _expires; }
			set { _expires = value; }
		}
		private int _iconAssetId = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"iconAssetId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int iconAssetId
		{
			get { return _iconAssetId; }
			set { _iconAssetId = value; }
		}
		
		private Proto.CustomReward _customReward;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"customReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(Proto.CustomReward))]
		public Proto.CustomReward customReward
		{
			get { return _customReward; }
			set { _customReward = value; }
		}
		private Proto.ImageLink _imageLink;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"imageLink", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(Proto.ImageLink))]
		public Proto.ImageLink imageLink
		{
			get { return _imageLink; }
			set { _imageLink = value; }
		}
		private bool _showOnStartup = default(bool);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"showOnStartup", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(bool))]
		public bool showOnStartup
		{
			get { return _showOnStartup; }
			set { _showOnStartup = value; }
		}
		
		/// <summary>
		/// Embeds a full PlayerLeague snapshot. It pairs with leagueMessageType below, but nothing
		/// here requires one to be set when the other is.
		/// </summary>
		private Proto.PlayerLeague _league;
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"league", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(Proto.PlayerLeague))]
		public Proto.PlayerLeague league
		{
			get { return _league; }
			set { _league = value; }
		}
		/// <summary>
		/// NONE (0) is the default and is omitted, so messages unrelated to leagues carry no field
		/// 15 at all.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"LeagueMessageType")]
		public enum LeagueMessageType
		{
			
			[global::ProtoBuf.ProtoEnum(Name=@"NONE", Value=0)]
			NONE = 0,
			[global::ProtoBuf.ProtoEnum(Name=@"SEASON_END", Value=1)]
			SEASON_END = 1,
			[global::ProtoBuf.ProtoEnum(Name=@"PROMOTION", Value=2)]
			PROMOTION = 2,
			[global::ProtoBuf.ProtoEnum(Name=@"DEMOTION", Value=3)]
			DEMOTION = 3,
			[global::ProtoBuf.ProtoEnum(Name=@"SEASON_BEGIN", Value=4)]
			SEASON_BEGIN = 4
		}
		
		private PlayerMessage.LeagueMessageType _leagueMessageType = PlayerMessage.LeagueMessageType.NONE;
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"leagueMessageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(PlayerMessage.LeagueMessageType.NONE)]
		public PlayerMessage.LeagueMessageType leagueMessageType
		{
			get { return _leagueMessageType; }
			set { _leagueMessageType = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Two optional strings, fields 1 and 2, each left off the wire when it equals its default.
	/// </summary>
	[Serializable, ProtoContract(Name=@"ImageLink")]
	public class ImageLink : IExtensible
	{
		public ImageLink() {}
		
		private string _url = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string url
		{
			get { return _url; }
			set { _url = value; }
		}
		private string _address = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string address
		{
			get { return _address; }
			set { _address = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
}
