/*
 * Exposes the defeat screen's values as bindable EZData properties and forwards its button
 * commands to a DefeatModel. DefeatViewModel's Awake builds a DefeatContext around its Model,
 * gives that context to the View, and registers itself on the Model so the model can reach this
 * view model. Each command method on the context calls the model method of the same name and keeps
 * no state of its own. Awake passes Model into the constructor, so Model must be assigned before
 * Awake runs, or every command will fail on a null model.
 */
using UI;
using EZData;

namespace UI
{
/// Context for DefeatModel & Data
public class DefeatContext : UIRootContext
{
	/// <summary>
	/// Receives every command; it is set once in the constructor and is never checked for null.
	/// </summary>
	DefeatModel model;

#region EZData
	/// <summary>
	/// Each bindable value uses the same three pieces: a private Property&lt;T&gt; that stores the
	/// value, a public accessor that returns that Property for binding, and a plain property that
	/// reads and writes through GetValue and SetValue.
	/// </summary>
	Property<string> _TitleProperty = new Property<string>();
	public Property<string> TitleProperty { get { return _TitleProperty; } }

	public string Title
	{
		get { return _TitleProperty.GetValue(); }
		set { _TitleProperty.SetValue(value); }
	}
	Property<int> _DungeonAffinityProperty = new Property<int>();
	public Property<int> DungeonAffinityProperty { get { return _DungeonAffinityProperty; } }

	public int DungeonAffinity
	{
		get { return _DungeonAffinityProperty.GetValue(); }
		set { _DungeonAffinityProperty.SetValue(value); }
	}
	Property<bool> _ShowDungeonAffinityProperty = new Property<bool>();
	public Property<bool> ShowDungeonAffinityProperty { get { return _ShowDungeonAffinityProperty; } }

	public bool ShowDungeonAffinity
	{
		get { return _ShowDungeonAffinityProperty.GetValue(); }
		set { _ShowDungeonAffinityProperty.SetValue(value); }
	}
	/// <summary>
	/// TimeRemaining starts at 10 through the constructor argument. The other int properties here
	/// start at the type default of 0.
	/// </summary>
	Property<int> _TimeRemainingProperty = new Property<int>(10);
	public Property<int> TimeRemainingProperty { get { return _TimeRemainingProperty; } }

	public int TimeRemaining
	{
		get { return _TimeRemainingProperty.GetValue(); }
		set { _TimeRemainingProperty.SetValue(value); }
	}
	Property<string> _TimeRemainingLabelProperty = new Property<string>();
	public Property<string> TimeRemainingLabelProperty { get { return _TimeRemainingLabelProperty; } }

	public string TimeRemainingLabel
	{
		get { return _TimeRemainingLabelProperty.GetValue(); }
		set { _TimeRemainingLabelProperty.SetValue(value); }
	}
	Property<int> _ReviveCostProperty = new Property<int>();
	public Property<int> ReviveCostProperty { get { return _ReviveCostProperty; } }

	public int ReviveCost
	{
		get { return _ReviveCostProperty.GetValue(); }
		set { _ReviveCostProperty.SetValue(value); }
	}
	Property<int> _RetreatCostProperty = new Property<int>();
	public Property<int> RetreatCostProperty { get { return _RetreatCostProperty; } }

	public int RetreatCost
	{
		get { return _RetreatCostProperty.GetValue(); }
		set { _RetreatCostProperty.SetValue(value); }
	}
	Property<int> _ReplayCostProperty = new Property<int>();
	public Property<int> ReplayCostProperty { get { return _ReplayCostProperty; } }

	public int ReplayCost
	{
		get { return _ReplayCostProperty.GetValue(); }
		set { _ReplayCostProperty.SetValue(value); }
	}
	/// <summary>
	/// Rewards starts null. The VariableContext holds the child context and exposes it next to the
	/// plain properties, and assigning Rewards replaces that held value.
	/// </summary>
	public readonly VariableContext<RewardsContext> RewardsEzVariableContext = new VariableContext<RewardsContext>(null);
	public RewardsContext Rewards
	{
		get { return RewardsEzVariableContext.Value; }
		set { RewardsEzVariableContext.Value = value; }
	}
	Property<int> _SpellsUsedProperty = new Property<int>();
	public Property<int> SpellsUsedProperty { get { return _SpellsUsedProperty; } }

	public int SpellsUsed
	{
		get { return _SpellsUsedProperty.GetValue(); }
		set { _SpellsUsedProperty.SetValue(value); }
	}
	Property<int> _DamagePerSecondProperty = new Property<int>();
	public Property<int> DamagePerSecondProperty { get { return _DamagePerSecondProperty; } }

	public int DamagePerSecond
	{
		get { return _DamagePerSecondProperty.GetValue(); }
		set { _DamagePerSecondProperty.SetValue(value); }
	}
	Property<int> _BiggestHitProperty = new Property<int>();
	public Property<int> BiggestHitProperty { get { return _BiggestHitProperty; } }

	public int BiggestHit
	{
		get { return _BiggestHitProperty.GetValue(); }
		set { _BiggestHitProperty.SetValue(value); }
	}
	Property<bool> _IsPvPProperty = new Property<bool>();
	public Property<bool> IsPvPProperty { get { return _IsPvPProperty; } }

	public bool IsPvP
	{
		get { return _IsPvPProperty.GetValue(); }
		set { _IsPvPProperty.SetValue(value); }
	}
	Property<bool> _IsRankedProperty = new Property<bool>();
	public Property<bool> IsRankedProperty { get { return _IsRankedProperty; } }

	public bool IsRanked
	{
		get { return _IsRankedProperty.GetValue(); }
		set { _IsRankedProperty.SetValue(value); }
	}
	/// <summary>
	/// RankingPoints is a string rather than an int, so whoever sets it supplies text that is
	/// already formatted.
	/// </summary>
	Property<string> _RankingPointsProperty = new Property<string>();
	public Property<string> RankingPointsProperty { get { return _RankingPointsProperty; } }

	public string RankingPoints
	{
		get { return _RankingPointsProperty.GetValue(); }
		set { _RankingPointsProperty.SetValue(value); }
	}
	/// <summary>
	/// Player1 and Player2 use the same VariableContext slot pattern as Rewards and also start
	/// null.
	/// </summary>
	public readonly VariableContext<AllyContext> Player1EzVariableContext = new VariableContext<AllyContext>(null);
	public AllyContext Player1
	{
		get { return Player1EzVariableContext.Value; }
		set { Player1EzVariableContext.Value = value; }
	}
	public readonly VariableContext<AllyContext> Player2EzVariableContext = new VariableContext<AllyContext>(null);
	public AllyContext Player2
	{
		get { return Player2EzVariableContext.Value; }
		set { Player2EzVariableContext.Value = value; }
	}
#endregion // EZData

//--------------------------------------------------
// Public Methods
//--------------------------------------------------

	public DefeatContext(DefeatModel model) : base()
	{
		this.model = model;
	}

	/// <summary>
	/// The command methods below are one-line forwards, so the action behind each button lives in
	/// DefeatModel.
	/// </summary>
	public void Revive()
	{
		model.Revive();
	}

	public void Retreat()
	{
		model.Retreat();
	}

	public void Abandon()
	{
		model.Abandon();
	}

	public void Retry()
	{
		model.Retry();
	}

	public void Rematch()
	{
		model.Rematch();
	}

	public void Next()
	{
		model.Next();
	}

	public void Continue()
	{
		model.Continue();
	}
} // DefeatContext

/// Bridge between Model and View for defeat UI
public class DefeatViewModel : UIViewModel
{
	public DefeatModel Model;

	/// <summary>
	/// Casts the context field inherited from the base class. It returns this dialog's
	/// DefeatContext only after Awake has assigned that field.
	/// </summary>
	public DefeatContext Context { get { return (DefeatContext)context; } }

//--------------------------------------------------
// Private Methods
//--------------------------------------------------

	void Awake()
	{
		// The order is required: the context must exist before View.SetContext receives it, and
		// the Model is linked last, once Context is valid.
		state = UIState.Defeat;
		context = new DefeatContext(Model);
		View.SetContext(Context);
		Model.ViewModel = this;
	}
} // DefeatViewModel
}
