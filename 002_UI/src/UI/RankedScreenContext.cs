/*
 * Bindable data for the ranked screen. Each value lives in an EZData property, variable context or
 * collection. The value is exposed twice: as the holder object that bindings attach to, and as a
 * plain property that reads and writes through that holder. Nothing here computes one value from
 * another. Counts, flags and text change only when set. The command methods at the end forward to
 * the model given to the constructor.
 */
using UI;

namespace UI
{
	public class RankedScreenContext : UIRootContext
	{
		/// <summary>
		/// Target of every command method; with a null model those calls throw
		/// NullReferenceException.
		/// </summary>
		public IRankedScreenModel Model;
		private readonly EZData.Property<int> _privateTabIndexProperty = new EZData.Property<int>();
		/// <summary>
		/// League and Rank are held in variable contexts created with null, so nested bindings
		/// follow whatever context is assigned later.
		/// </summary>
		public readonly EZData.VariableContext<LeagueContext> LeagueEzVariableContext = new EZData.VariableContext<LeagueContext>(null);
		public readonly EZData.VariableContext<AllyContext> RankEzVariableContext = new EZData.VariableContext<AllyContext>(null);
		private readonly EZData.Property<int> _privateRankingPointsProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateRankingPointsDeltaProperty = new EZData.Property<int>();
		private readonly EZData.Property<bool> _privateLockedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<int> _privateMinLevelProperty = new EZData.Property<int>();
		private readonly EZData.Property<bool> _privateHasLeagueProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateHasResultsProperty = new EZData.Property<bool>();
		private readonly EZData.Collection<LeagueContext> _privateMyLeagues = new EZData.Collection<LeagueContext>(false);
		private readonly EZData.Collection<AllyContext> _privateMyRanks = new EZData.Collection<AllyContext>(false);
		private readonly EZData.Collection<LeagueContext> _privateLeagues = new EZData.Collection<LeagueContext>(false);
		private readonly EZData.Collection<LeagueContext> _privatePrevious = new EZData.Collection<LeagueContext>(false);
		private readonly EZData.Property<int> _privatePreviousCountProperty = new EZData.Property<int>();
		private readonly EZData.Collection<ArenaResultContext> _privateResults = new EZData.Collection<ArenaResultContext>(false);
		private readonly EZData.Property<int> _privateResultsCountProperty = new EZData.Property<int>();
		private readonly EZData.Collection<AllyContext> _privateLeaderboard = new EZData.Collection<AllyContext>(false);
		private readonly EZData.Property<int> _privateLeaderboardCountProperty = new EZData.Property<int>();
		private readonly EZData.Collection<AllyContext> _privateNeighbours = new EZData.Collection<AllyContext>(false);
		private readonly EZData.Property<int> _privateNeighbourCountProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateResultsCounterProperty = new EZData.Property<int>();
		/// <summary>
		/// CanAddShield and CanAddEnergyCurrency are constructed with true, unlike the other flags,
		/// which are built without an argument.
		/// </summary>
		private readonly EZData.Property<bool> _privateCanAddShieldProperty = new EZData.Property<bool>(true);
		private readonly EZData.Property<bool> _privateCanAddEnergyCurrencyProperty = new EZData.Property<bool>(true);
		private readonly EZData.Property<int> _privateEnergyCurrencyProperty = new EZData.Property<int>();
		/// <summary>
		/// A second energy number kept apart from EnergyCurrency; setting one never updates the
		/// other here.
		/// </summary>
		private readonly EZData.Property<int> _privateEnergyCurrencyTweenedProperty = new EZData.Property<int>();
		private readonly EZData.Property<int> _privateEnergyCurrencyMaxProperty = new EZData.Property<int>();
		private readonly EZData.Property<string> _privateEnergyCurrencyTextProperty = new EZData.Property<string>();
		private readonly EZData.Property<bool> _privateEnergyCurrencyChangedProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateEnergyEmptyProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateEnergyLowProperty = new EZData.Property<bool>();
		private readonly EZData.Property<bool> _privateEnergyMaxProperty = new EZData.Property<bool>();
		/// <summary>
		/// Only stores the model; the extra inner braces have no effect.
		/// </summary>
		public RankedScreenContext(IRankedScreenModel model) : base()
		{
			{
				Model = model;
			}
		}

		/// <summary>
		/// Pattern used throughout: the ...Property getter hands out the same holder instance each
		/// time, so bindings made once keep tracking later sets.
		/// </summary>
		public EZData.Property<int> TabIndexProperty
		{
			get
			{
				return _privateTabIndexProperty;
			}

		}

		/// <summary>
		/// Going through SetValue means a change made here reaches bound views the same way as a
		/// change made through TabIndexProperty.
		/// </summary>
		public int TabIndex
		{
			get
			{
				return TabIndexProperty.GetValue();
			}

			set
			{
				TabIndexProperty.SetValue(value);
			}

		}

		/// <summary>
		/// Assigning replaces the variable context's Value; null is accepted and clears the nested
		/// data.
		/// </summary>
		public LeagueContext League
		{
			get
			{
				return LeagueEzVariableContext.Value;
			}

			set
			{
				LeagueEzVariableContext.Value = value;
			}

		}

		/// <summary>
		/// Same as League, for the player's own rank entry.
		/// </summary>
		public AllyContext Rank
		{
			get
			{
				return RankEzVariableContext.Value;
			}

			set
			{
				RankEzVariableContext.Value = value;
			}

		}

		public EZData.Property<int> RankingPointsProperty
		{
			get
			{
				return _privateRankingPointsProperty;
			}

		}

		/// <summary>
		/// No range check; any int, negative included, is stored as given.
		/// </summary>
		public int RankingPoints
		{
			get
			{
				return RankingPointsProperty.GetValue();
			}

			set
			{
				RankingPointsProperty.SetValue(value);
			}

		}

		public EZData.Property<int> RankingPointsDeltaProperty
		{
			get
			{
				return _privateRankingPointsDeltaProperty;
			}

		}

		/// <summary>
		/// Independent of RankingPoints; setting the delta does not change the points or the other
		/// way round.
		/// </summary>
		public int RankingPointsDelta
		{
			get
			{
				return RankingPointsDeltaProperty.GetValue();
			}

			set
			{
				RankingPointsDeltaProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> LockedProperty
		{
			get
			{
				return _privateLockedProperty;
			}

		}

		/// <summary>
		/// Related to MinLevel by name only; nothing here derives Locked from the level.
		/// </summary>
		public bool Locked
		{
			get
			{
				return LockedProperty.GetValue();
			}

			set
			{
				LockedProperty.SetValue(value);
			}

		}

		public EZData.Property<int> MinLevelProperty
		{
			get
			{
				return _privateMinLevelProperty;
			}

		}

		public int MinLevel
		{
			get
			{
				return MinLevelProperty.GetValue();
			}

			set
			{
				MinLevelProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> HasLeagueProperty
		{
			get
			{
				return _privateHasLeagueProperty;
			}

		}

		/// <summary>
		/// Not derived from League being non-null; callers keep the two consistent.
		/// </summary>
		public bool HasLeague
		{
			get
			{
				return HasLeagueProperty.GetValue();
			}

			set
			{
				HasLeagueProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> HasResultsProperty
		{
			get
			{
				return _privateHasResultsProperty;
			}

		}

		/// <summary>
		/// Not derived from Results or ResultsCount; set on its own.
		/// </summary>
		public bool HasResults
		{
			get
			{
				return HasResultsProperty.GetValue();
			}

			set
			{
				HasResultsProperty.SetValue(value);
			}

		}

		/// <summary>
		/// Collections have no setters, so callers change contents in place and bindings keep the
		/// same instance.
		/// </summary>
		public EZData.Collection<LeagueContext> MyLeagues
		{
			get
			{
				return _privateMyLeagues;
			}

		}

		public EZData.Collection<AllyContext> MyRanks
		{
			get
			{
				return _privateMyRanks;
			}

		}

		public EZData.Collection<LeagueContext> Leagues
		{
			get
			{
				return _privateLeagues;
			}

		}

		public EZData.Collection<LeagueContext> Previous
		{
			get
			{
				return _privatePrevious;
			}

		}

		public EZData.Property<int> PreviousCountProperty
		{
			get
			{
				return _privatePreviousCountProperty;
			}

		}

		/// <summary>
		/// Separate from Previous; adding to the collection does not change this number.
		/// </summary>
		public int PreviousCount
		{
			get
			{
				return PreviousCountProperty.GetValue();
			}

			set
			{
				PreviousCountProperty.SetValue(value);
			}

		}

		public EZData.Collection<ArenaResultContext> Results
		{
			get
			{
				return _privateResults;
			}

		}

		public EZData.Property<int> ResultsCountProperty
		{
			get
			{
				return _privateResultsCountProperty;
			}

		}

		/// <summary>
		/// ResultsCount and ResultsCounter are two unrelated ints here; neither updates the other.
		/// </summary>
		public int ResultsCount
		{
			get
			{
				return ResultsCountProperty.GetValue();
			}

			set
			{
				ResultsCountProperty.SetValue(value);
			}

		}

		public EZData.Collection<AllyContext> Leaderboard
		{
			get
			{
				return _privateLeaderboard;
			}

		}

		public EZData.Property<int> LeaderboardCountProperty
		{
			get
			{
				return _privateLeaderboardCountProperty;
			}

		}

		/// <summary>
		/// Kept apart from the Leaderboard collection and set by hand.
		/// </summary>
		public int LeaderboardCount
		{
			get
			{
				return LeaderboardCountProperty.GetValue();
			}

			set
			{
				LeaderboardCountProperty.SetValue(value);
			}

		}

		public EZData.Collection<AllyContext> Neighbours
		{
			get
			{
				return _privateNeighbours;
			}

		}

		public EZData.Property<int> NeighbourCountProperty
		{
			get
			{
				return _privateNeighbourCountProperty;
			}

		}

		/// <summary>
		/// Kept apart from the Neighbours collection and set by hand.
		/// </summary>
		public int NeighbourCount
		{
			get
			{
				return NeighbourCountProperty.GetValue();
			}

			set
			{
				NeighbourCountProperty.SetValue(value);
			}

		}

		public EZData.Property<int> ResultsCounterProperty
		{
			get
			{
				return _privateResultsCounterProperty;
			}

		}

		/// <summary>
		/// Distinct from ResultsCount; only its own setter changes it.
		/// </summary>
		public int ResultsCounter
		{
			get
			{
				return ResultsCounterProperty.GetValue();
			}

			set
			{
				ResultsCounterProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> CanAddShieldProperty
		{
			get
			{
				return _privateCanAddShieldProperty;
			}

		}

		/// <summary>
		/// Starts true until a caller sets it otherwise.
		/// </summary>
		public bool CanAddShield
		{
			get
			{
				return CanAddShieldProperty.GetValue();
			}

			set
			{
				CanAddShieldProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> CanAddEnergyCurrencyProperty
		{
			get
			{
				return _privateCanAddEnergyCurrencyProperty;
			}

		}

		/// <summary>
		/// Starts true until a caller sets it otherwise.
		/// </summary>
		public bool CanAddEnergyCurrency
		{
			get
			{
				return CanAddEnergyCurrencyProperty.GetValue();
			}

			set
			{
				CanAddEnergyCurrencyProperty.SetValue(value);
			}

		}

		public EZData.Property<int> EnergyCurrencyProperty
		{
			get
			{
				return _privateEnergyCurrencyProperty;
			}

		}

		/// <summary>
		/// Nothing here keeps this value within EnergyCurrencyMax.
		/// </summary>
		public int EnergyCurrency
		{
			get
			{
				return EnergyCurrencyProperty.GetValue();
			}

			set
			{
				EnergyCurrencyProperty.SetValue(value);
			}

		}

		public EZData.Property<int> EnergyCurrencyTweenedProperty
		{
			get
			{
				return _privateEnergyCurrencyTweenedProperty;
			}

		}

		public int EnergyCurrencyTweened
		{
			get
			{
				return EnergyCurrencyTweenedProperty.GetValue();
			}

			set
			{
				EnergyCurrencyTweenedProperty.SetValue(value);
			}

		}

		public EZData.Property<int> EnergyCurrencyMaxProperty
		{
			get
			{
				return _privateEnergyCurrencyMaxProperty;
			}

		}

		/// <summary>
		/// Upper bound shown to the view; it is not enforced on EnergyCurrency.
		/// </summary>
		public int EnergyCurrencyMax
		{
			get
			{
				return EnergyCurrencyMaxProperty.GetValue();
			}

			set
			{
				EnergyCurrencyMaxProperty.SetValue(value);
			}

		}

		public EZData.Property<string> EnergyCurrencyTextProperty
		{
			get
			{
				return _privateEnergyCurrencyTextProperty;
			}

		}

		/// <summary>
		/// Not formatted from the numeric energy values; callers supply the text.
		/// </summary>
		public string EnergyCurrencyText
		{
			get
			{
				return EnergyCurrencyTextProperty.GetValue();
			}

			set
			{
				EnergyCurrencyTextProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> EnergyCurrencyChangedProperty
		{
			get
			{
				return _privateEnergyCurrencyChangedProperty;
			}

		}

		/// <summary>
		/// A plain flag; setting EnergyCurrency does not raise it.
		/// </summary>
		public bool EnergyCurrencyChanged
		{
			get
			{
				return EnergyCurrencyChangedProperty.GetValue();
			}

			set
			{
				EnergyCurrencyChangedProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> EnergyEmptyProperty
		{
			get
			{
				return _privateEnergyEmptyProperty;
			}

		}

		/// <summary>
		/// EnergyEmpty, EnergyLow and EnergyMax are set separately, and nothing here stops more
		/// than one being true at once.
		/// </summary>
		public bool EnergyEmpty
		{
			get
			{
				return EnergyEmptyProperty.GetValue();
			}

			set
			{
				EnergyEmptyProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> EnergyLowProperty
		{
			get
			{
				return _privateEnergyLowProperty;
			}

		}

		public bool EnergyLow
		{
			get
			{
				return EnergyLowProperty.GetValue();
			}

			set
			{
				EnergyLowProperty.SetValue(value);
			}

		}

		public EZData.Property<bool> EnergyMaxProperty
		{
			get
			{
				return _privateEnergyMaxProperty;
			}

		}

		public bool EnergyMax
		{
			get
			{
				return EnergyMaxProperty.GetValue();
			}

			set
			{
				EnergyMaxProperty.SetValue(value);
			}

		}

		/// <summary>
		/// Each command forwards to Model with no checks and changes no state in this context.
		/// </summary>
		public void Back()
		{
			Model.Back();
		}

		public void SelectLeagues()
		{
			Model.SelectLeagues();
		}

		public void SelectLeaderboard()
		{
			Model.SelectLeaderboard();
		}

		public void SelectResults()
		{
			Model.SelectResults();
		}

		/// <summary>
		/// Only forwards; any cost or lock check belongs to the model.
		/// </summary>
		public void Fight()
		{
			Model.Fight();
		}

		public void AddEnergyCurrency()
		{
			Model.AddEnergyCurrency();
		}

		public void AddShield()
		{
			Model.AddShield();
		}
	}
}
