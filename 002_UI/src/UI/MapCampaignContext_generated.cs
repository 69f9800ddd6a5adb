/*
 * Declares the bindable fields of MapCampaignContext, each a Property or VariableContext paired
 * with a wrapper that reads and writes its value, plus the Campaign the fields are copied from.
 * The backing objects are exposed so the view can bind to them. Values are set in UpdatePlayer,
 * UpdateRewards and UpdateUnseen; none of the wrappers compute anything on their own.
 */
#pragma warning disable 1591

using EZData;
using Maps;

namespace UI {
	public partial class MapCampaignContext : Context {
		// Name
		private readonly Property<string> _privateNameProperty = new Property<string>();

		/// <summary>
		/// Holds the localized form of the campaign's Name, set in SetCampaign.
		/// </summary>
		public Property<string> NameProperty { get { return _privateNameProperty; } }

		public string Name {
			get {
				return NameProperty.GetValue();
			}
			set {
				NameProperty.SetValue(value);
			}
		}

		// ProgressSprite
		private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();

		/// <summary>
		/// Copied as-is from the campaign's ProgressSprite.
		/// </summary>
		public Property<string> ProgressSpriteProperty { get { return _privateProgressSpriteProperty; } }

		public string ProgressSprite {
			get {
				return ProgressSpriteProperty.GetValue();
			}
			set {
				ProgressSpriteProperty.SetValue(value);
			}
		}

		// Score
		private readonly Property<int> _privateScoreProperty = new Property<int>();

		/// <summary>
		/// Score and MaxScore are copied from the campaign and feed ScoreProgress and ScoreText.
		/// </summary>
		public Property<int> ScoreProperty { get { return _privateScoreProperty; } }

		public int Score {
			get {
				return ScoreProperty.GetValue();
			}
			set {
				ScoreProperty.SetValue(value);
			}
		}

		// MaxScore
		private readonly Property<int> _privateMaxScoreProperty = new Property<int>();

		public Property<int> MaxScoreProperty { get { return _privateMaxScoreProperty; } }

		public int MaxScore {
			get {
				return MaxScoreProperty.GetValue();
			}
			set {
				MaxScoreProperty.SetValue(value);
			}
		}

		// ScoreProgress
		private readonly Property<float> _privateScoreProgressProperty = new Property<float>();

		public Property<float> ScoreProgressProperty { get { return _privateScoreProgressProperty; } }

		/// <summary>
		/// Score divided by MaxScore, or 0 when MaxScore is 0; nothing clamps it, so a Score above
		/// MaxScore gives a value above 1.
		/// </summary>
		public float ScoreProgress {
			get {
				return ScoreProgressProperty.GetValue();
			}
			set {
				ScoreProgressProperty.SetValue(value);
			}
		}

		// ScoreText
		private readonly Property<string> _privateScoreTextProperty = new Property<string>();

		public Property<string> ScoreTextProperty { get { return _privateScoreTextProperty; } }

		/// <summary>
		/// Filled from the CampaignScoreFormat localization, with Score and MaxScore as its two
		/// arguments.
		/// </summary>
		public string ScoreText {
			get {
				return ScoreTextProperty.GetValue();
			}
			set {
				ScoreTextProperty.SetValue(value);
			}
		}

		// CompletedDungeons
		private readonly Property<int> _privateCompletedDungeonsProperty = new Property<int>();

		public Property<int> CompletedDungeonsProperty { get { return _privateCompletedDungeonsProperty; } }

		/// <summary>
		/// CompletedDungeons and TotalDungeons are copied from the campaign and feed
		/// DungeonsProgress and DungeonsText.
		/// </summary>
		public int CompletedDungeons {
			get {
				return CompletedDungeonsProperty.GetValue();
			}
			set {
				CompletedDungeonsProperty.SetValue(value);
			}
		}

		// TotalDungeons
		private readonly Property<int> _privateTotalDungeonsProperty = new Property<int>();

		public Property<int> TotalDungeonsProperty { get { return _privateTotalDungeonsProperty; } }

		public int TotalDungeons {
			get {
				return TotalDungeonsProperty.GetValue();
			}
			set {
				TotalDungeonsProperty.SetValue(value);
			}
		}

		// DungeonsProgress
		private readonly Property<float> _privateDungeonsProgressProperty = new Property<float>();

		public Property<float> DungeonsProgressProperty { get { return _privateDungeonsProgressProperty; } }

		/// <summary>
		/// CompletedDungeons over TotalDungeons, such as 3 of 12 giving 0.25, and 0 when
		/// TotalDungeons is 0.
		/// </summary>
		public float DungeonsProgress {
			get {
				return DungeonsProgressProperty.GetValue();
			}
			set {
				DungeonsProgressProperty.SetValue(value);
			}
		}

		// DungeonsText
		private readonly Property<string> _privateDungeonsTextProperty = new Property<string>();

		public Property<string> DungeonsTextProperty { get { return _privateDungeonsTextProperty; } }

		/// <summary>
		/// Filled from the CampaignDungeonsFormat localization, with the completed and total counts
		/// as its arguments.
		/// </summary>
		public string DungeonsText {
			get {
				return DungeonsTextProperty.GetValue();
			}
			set {
				DungeonsTextProperty.SetValue(value);
			}
		}

		// Locked
		private readonly Property<bool> _privateLockedProperty = new Property<bool>();

		public Property<bool> LockedProperty { get { return _privateLockedProperty; } }

		/// <summary>
		/// Locked and Unlocked are copied separately from the campaign, so they agree only as far
		/// as the model's own two values do.
		/// </summary>
		public bool Locked {
			get {
				return LockedProperty.GetValue();
			}
			set {
				LockedProperty.SetValue(value);
			}
		}

		// Unlocked
		private readonly Property<bool> _privateUnlockedProperty = new Property<bool>();

		public Property<bool> UnlockedProperty { get { return _privateUnlockedProperty; } }

		public bool Unlocked {
			get {
				return UnlockedProperty.GetValue();
			}
			set {
				UnlockedProperty.SetValue(value);
			}
		}

		// Current
		private readonly Property<bool> _privateCurrentProperty = new Property<bool>();

		public Property<bool> CurrentProperty { get { return _privateCurrentProperty; } }

		/// <summary>
		/// Copied from the campaign's IsCurrent.
		/// </summary>
		public bool Current {
			get {
				return CurrentProperty.GetValue();
			}
			set {
				CurrentProperty.SetValue(value);
			}
		}

		// Completed
		private readonly Property<bool> _privateCompletedProperty = new Property<bool>();

		public Property<bool> CompletedProperty { get { return _privateCompletedProperty; } }

		public bool Completed {
			get {
				return CompletedProperty.GetValue();
			}
			set {
				CompletedProperty.SetValue(value);
			}
		}

		// IsMaxScore
		private readonly Property<bool> _privateIsMaxScoreProperty = new Property<bool>();

		public Property<bool> IsMaxScoreProperty { get { return _privateIsMaxScoreProperty; } }

		/// <summary>
		/// Copied from the campaign's IsMaxScore; unlike CanClaimMaxScoreReward, no action here
		/// checks it.
		/// </summary>
		public bool IsMaxScore {
			get {
				return IsMaxScoreProperty.GetValue();
			}
			set {
				IsMaxScoreProperty.SetValue(value);
			}
		}

		// CanClaimCompletionReward
		private readonly Property<bool> _privateCanClaimCompletionRewardProperty = new Property<bool>();

		public Property<bool> CanClaimCompletionRewardProperty { get { return _privateCanClaimCompletionRewardProperty; } }

		/// <summary>
		/// ClaimCompletionReward does nothing while this is false.
		/// </summary>
		public bool CanClaimCompletionReward {
			get {
				return CanClaimCompletionRewardProperty.GetValue();
			}
			set {
				CanClaimCompletionRewardProperty.SetValue(value);
			}
		}

		// CanClaimMaxScoreReward
		private readonly Property<bool> _privateCanClaimMaxScoreRewardProperty = new Property<bool>();

		public Property<bool> CanClaimMaxScoreRewardProperty { get { return _privateCanClaimMaxScoreRewardProperty; } }

		/// <summary>
		/// ClaimMaxScoreReward does nothing while this is false.
		/// </summary>
		public bool CanClaimMaxScoreReward {
			get {
				return CanClaimMaxScoreRewardProperty.GetValue();
			}
			set {
				CanClaimMaxScoreRewardProperty.SetValue(value);
			}
		}

		// CanReset
		private readonly Property<bool> _privateCanResetProperty = new Property<bool>();

		public Property<bool> CanResetProperty { get { return _privateCanResetProperty; } }

		/// <summary>
		/// Reset does nothing while this is false.
		/// </summary>
		public bool CanReset {
			get {
				return CanResetProperty.GetValue();
			}
			set {
				CanResetProperty.SetValue(value);
			}
		}

		// CompletionReward
		public readonly VariableContext<PackEntryContext> CompletionRewardEzVariableContext = new VariableContext<PackEntryContext>(null);

		/// <summary>
		/// Starts as null and stays null until an update finds a completion reward on the campaign;
		/// UpdateRewards does not replace it afterwards.
		/// </summary>
		public PackEntryContext CompletionReward {
			get {
				return CompletionRewardEzVariableContext.Value;
			}
			set {
				CompletionRewardEzVariableContext.Value = value;
			}
		}

		// MaxScoreReward
		public readonly VariableContext<PackEntryContext> MaxScoreRewardEzVariableContext = new VariableContext<PackEntryContext>(null);

		/// <summary>
		/// Same rules as CompletionReward, for the max-score reward.
		/// </summary>
		public PackEntryContext MaxScoreReward {
			get {
				return MaxScoreRewardEzVariableContext.Value;
			}
			set {
				MaxScoreRewardEzVariableContext.Value = value;
			}
		}

		// IsUnseen
		private readonly Property<bool> _privateIsUnseenProperty = new Property<bool>();

		public Property<bool> IsUnseenProperty { get { return _privateIsUnseenProperty; } }

		/// <summary>
		/// Set by UpdateUnseen from the local player's unseen campaign ids.
		/// </summary>
		public bool IsUnseen {
			get {
				return IsUnseenProperty.GetValue();
			}
			set {
				IsUnseenProperty.SetValue(value);
			}
		}

		// Campaign
		public MapCampaignModel Campaign { get; private set; }
	}
}

#pragma warning restore 1591
