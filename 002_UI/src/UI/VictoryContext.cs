/*
 * Binding context for the victory screen. Each screen value lives in an EZData Property, or in a
 * VariableContext for the nested ally and reward contexts. Each value is exposed twice: as the
 * property object for bindings, and as a typed accessor that reads and writes through that same
 * object. The four command methods pass the button actions to the VictoryModel given at
 * construction without checking anything.
 */
using UnityEngine;
using EZData;
using Service;
using Proto;

namespace UI
{
    public class VictoryContext : UIRootContext
    {
        /// <summary>
        /// Model that the commands forward to. It is set once by the constructor and never
        /// replaced.
        /// </summary>
        readonly VictoryModel model;

        /// <summary>
        /// The backing stores are readonly, so the object returned by each ...Property accessor
        /// stays the same for the life of the context. A binding taken from it stays attached to
        /// the value the typed accessor changes.
        /// </summary>
        readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
        readonly EZData.Property<int> _privateDungeonAffinityProperty = new EZData.Property<int>();
        readonly EZData.Property<bool> _privateShowDungeonAffinityProperty = new EZData.Property<bool>();
        readonly EZData.Property<bool> _privateCompletion1Property = new EZData.Property<bool>();
        readonly EZData.Property<bool> _privateCompletion2Property = new EZData.Property<bool>();
        readonly EZData.Property<bool> _privateCompletion3Property = new EZData.Property<bool>();
        /// <summary>
        /// The nested ally contexts start out null and stay so until Player1 or Player2 is
        /// assigned.
        /// </summary>
        public readonly VariableContext<AllyContext> Player1EzVariableContext = new VariableContext<AllyContext>(null);
        public readonly VariableContext<AllyContext> Player2EzVariableContext = new VariableContext<AllyContext>(null);
        readonly EZData.Property<int> _privateSpellsUsedProperty = new EZData.Property<int>();
        readonly EZData.Property<int> _privateDamagePerSecondProperty = new EZData.Property<int>();
        readonly EZData.Property<int> _privateBiggestHitProperty = new EZData.Property<int>();
        readonly EZData.Property<string> _privateMessageLabelProperty = new EZData.Property<string>();
        readonly EZData.Property<string> _privateContinueButtonLabelProperty = new EZData.Property<string> ();
        /// <summary>
        /// The rewards context also starts null until Rewards is assigned.
        /// </summary>
        public readonly VariableContext<RewardsContext> RewardsEzVariableContext = new VariableContext<RewardsContext>(null);
        readonly EZData.Property<bool> _privateIsPvPProperty = new EZData.Property<bool>();
        readonly EZData.Property<bool> _privateIsRankedProperty = new EZData.Property<bool>();
        /// <summary>
        /// Ranking points and time taken are strings, so whatever sets them does the formatting.
        /// </summary>
        readonly EZData.Property<string> _privateRankingPointsProperty = new EZData.Property<string>();
        readonly EZData.Property<int> _privateReplayCostProperty = new EZData.Property<int>();
        readonly EZData.Property<bool> _privateShareEnabledProperty = new EZData.Property<bool>();
        readonly EZData.Property<int> _privateBonusGoldProperty = new EZData.Property<int>();
        readonly EZData.Property<int> _privateBonusXpProperty = new EZData.Property<int>();
        readonly EZData.Property<string> _privateTimeTakenProperty = new EZData.Property<string>();

        public VictoryContext(VictoryModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// Pattern repeated for every scalar below: the getter calls GetValue and the setter calls
        /// SetValue on the object TitleProperty returns. Code using Title and bindings to
        /// TitleProperty therefore share one value.
        /// </summary>
        public Property<string> TitleProperty { get { return _privateTitleProperty; } }
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        /// <summary>
        /// The affinity value and whether to show it are separate properties, so the number is set
        /// independently of its visibility.
        /// </summary>
        public Property<int> DungeonAffinityProperty { get { return _privateDungeonAffinityProperty; } }
        public int DungeonAffinity
        {
            get { return DungeonAffinityProperty.GetValue(); }
            set { DungeonAffinityProperty.SetValue(value); }
        }

        public Property<bool> ShowDungeonAffinityProperty { get { return _privateShowDungeonAffinityProperty; } }
        public bool ShowDungeonAffinity
        {
            get { return ShowDungeonAffinityProperty.GetValue(); }
            set { ShowDungeonAffinityProperty.SetValue(value); }
        }

        /// <summary>
        /// Three independent completion flags, one property each.
        /// </summary>
        public Property<bool> Completion1Property { get { return _privateCompletion1Property; } }
        public bool Completion1
        {
            get { return Completion1Property.GetValue(); }
            set { Completion1Property.SetValue(value); }
        }

        public Property<bool> Completion2Property { get { return _privateCompletion2Property; } }
        public bool Completion2
        {
            get { return Completion2Property.GetValue(); }
            set { Completion2Property.SetValue(value); }
        }

        public Property<bool> Completion3Property { get { return _privateCompletion3Property; } }
        public bool Completion3
        {
            get { return Completion3Property.GetValue(); }
            set { Completion3Property.SetValue(value); }
        }

        /// <summary>
        /// Reads and writes the Value of Player1EzVariableContext. Assigning replaces the whole
        /// nested context rather than changing fields inside it.
        /// </summary>
        public AllyContext Player1
        {
            get { return Player1EzVariableContext.Value; }
            set { Player1EzVariableContext.Value = value; }
        }

        public AllyContext Player2
        {
            get { return Player2EzVariableContext.Value; }
            set { Player2EzVariableContext.Value = value; }
        }

        /// <summary>
        /// Combat statistics stored as ints.
        /// </summary>
        public Property<int> SpellsUsedProperty { get { return _privateSpellsUsedProperty; } }
        public int SpellsUsed
        {
            get { return SpellsUsedProperty.GetValue(); }
            set { SpellsUsedProperty.SetValue(value); }
        }
        public Property<int> DamagePerSecondProperty { get { return _privateDamagePerSecondProperty; } }
        public int DamagePerSecond
        {
            get { return DamagePerSecondProperty.GetValue(); }
            set { DamagePerSecondProperty.SetValue(value); }
        }

        public Property<int> BiggestHitProperty { get { return _privateBiggestHitProperty; } }
        public int BiggestHit
        {
            get { return BiggestHitProperty.GetValue(); }
            set { BiggestHitProperty.SetValue(value); }
        }
            
        public Property<string> MessageLabelProperty { get { return _privateMessageLabelProperty; } }
        public string MessageLabel
        {
            get { return MessageLabelProperty.GetValue(); }
            set { MessageLabelProperty.SetValue(value); }
        }

        /// <summary>
        /// Label text for the continue button, set from outside rather than derived here.
        /// </summary>
        public Property<string> ContinueButtonLabelProperty { get { return _privateContinueButtonLabelProperty; } }
        public string ContinueButtonLabel
        {
            get { return ContinueButtonLabelProperty.GetValue(); }
            set { ContinueButtonLabelProperty.SetValue(value); }
        }

        /// <summary>
        /// Wraps RewardsEzVariableContext.Value, like Player1 and Player2.
        /// </summary>
        public RewardsContext Rewards
        {
            get { return RewardsEzVariableContext.Value; }
            set { RewardsEzVariableContext.Value = value; }
        }

        /// <summary>
        /// PvP and ranked are two separate flags, each set on its own.
        /// </summary>
        public Property<bool> IsPvPProperty { get { return _privateIsPvPProperty; } }
        public bool IsPvP
        {
            get { return IsPvPProperty.GetValue(); }
            set { IsPvPProperty.SetValue(value); }
        }

        public Property<bool> IsRankedProperty { get { return _privateIsRankedProperty; } }
        public bool IsRanked
        {
            get { return IsRankedProperty.GetValue(); }
            set { IsRankedProperty.SetValue(value); }
        }

        public Property<string> RankingPointsProperty { get { return _privateRankingPointsProperty; } }
        public string RankingPoints
        {
            get { return RankingPointsProperty.GetValue(); }
            set { RankingPointsProperty.SetValue(value); }
        }

        /// <summary>
        /// Replay cost stored as an int.
        /// </summary>
        public Property<int> ReplayCostProperty { get { return _privateReplayCostProperty; } }
        public int ReplayCost
        {
            get { return ReplayCostProperty.GetValue(); }
            set { ReplayCostProperty.SetValue(value); }
        }

        /// <summary>
        /// Whether sharing is available. Share below forwards to the model whatever this flag
        /// holds.
        /// </summary>
        public Property<bool> ShareEnabledProperty { get { return _privateShareEnabledProperty; } }
        public bool ShareEnabled
        {
            get { return ShareEnabledProperty.GetValue(); }
            set { ShareEnabledProperty.SetValue(value); }
        }

        /// <summary>
        /// Bonus gold and XP amounts, stored as ints.
        /// </summary>
        public Property<int> BonusGoldProperty { get { return _privateBonusGoldProperty; } }
        public int BonusGold
        {
            get { return BonusGoldProperty.GetValue(); }
            set { BonusGoldProperty.SetValue(value); }
        }

        public Property<int> BonusXpProperty { get { return _privateBonusXpProperty; } }
        public int BonusXp
        {
            get { return BonusXpProperty.GetValue(); }
            set { BonusXpProperty.SetValue(value); }
        }

        public Property<string> TimeTakenProperty { get { return _privateTimeTakenProperty; } }
        public string TimeTaken
        {
            get { return TimeTakenProperty.GetValue(); }
            set { TimeTakenProperty.SetValue(value); }
        }

        /// <summary>
        /// Each command calls the matching VictoryModel method with no state check, so a null model
        /// would throw NullReferenceException.
        /// </summary>
        public void Continue()
        {
            model.Continue();
        }

        public void Rematch()
        {
            model.Rematch();
        }

        public void Next()
        {
            model.Next();
        }

        public void Share()
        {
            model.Share();
        }
    }
}
