/*
 * Binding context for the unranked arena screen. It adds a tab index, three item collections, an
 * opponents flag and a results counter to the root visibility flags. Its button actions are
 * forwarded to the model given in the constructor.
 */
using EZData;

namespace UI
{
    public class UnrankedScreenContext : UIRootContext
    {
        /// <summary>
        /// The model reads 0 as the opponents tab, 1 as the leaderboard and 2 as the results tab.
        /// Other values match none of them.
        /// </summary>
        readonly Property<int> _privateTabIndexProperty = new Property<int>();
        /// <summary>
        /// Filled one item at a time by a model coroutine, so it can briefly hold fewer items than
        /// the full list.
        /// </summary>
        readonly Collection<AllyContext> _privateOpponents = new Collection<AllyContext>();
        /// <summary>
        /// Set from the model's full opponent list, not from the items revealed so far.
        /// </summary>
        readonly Property<bool> _privateHasOpponentsProperty = new Property<bool>();
        readonly Collection<AllyContext> _privateLeaderboard = new Collection<AllyContext>();
        readonly Collection<ArenaResultContext> _privateResults = new Collection<ArenaResultContext>();
        /// <summary>
        /// Number of unranked arena results the local player has not yet seen.
        /// </summary>
        readonly Property<int> _privateResultsCounterProperty = new Property<int>();

        public Property<int> TabIndexProperty
        {
            get
            {
                return _privateTabIndexProperty;
            }
        }

        public int TabIndex { get{ return this.TabIndexProperty.GetValue(); } set { this.TabIndexProperty.SetValue(value); } }

        public Collection<AllyContext> Opponents
        {
            get
            {
                return _privateOpponents;
            }
        }

        public Property<bool> HasOpponentsProperty
        {
            get
            {
                return _privateHasOpponentsProperty;
            }
        }

        public bool HasOpponents { get{ return this.HasOpponentsProperty.GetValue(); } set { this.HasOpponentsProperty.SetValue(value); } }

        public Collection<AllyContext> Leaderboard
        {
            get
            {
                return _privateLeaderboard;
            }
        }

        public Collection<ArenaResultContext> Results
        {
            get
            {
                return _privateResults;
            }
        }

        public Property<int> ResultsCounterProperty
        {
            get
            {
                return _privateResultsCounterProperty;
            }
        }

        public int ResultsCounter { get{ return this.ResultsCounterProperty.GetValue(); } set { this.ResultsCounterProperty.SetValue(value); } }

        /// <summary>
        /// Must be non-null before any of the forwarding methods below is invoked.
        /// </summary>
        public IUnrankedScreenModel Model;

        public UnrankedScreenContext(IUnrankedScreenModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Each action method only forwards to the model; the busy checks and tab changes happen
        /// there.
        /// </summary>
        public void Back()
        {
            Model.Back();
        }

        public void SelectOpponents()
        {
            Model.SelectOpponents();
        }

        public void SelectLeaderboard()
        {
            Model.SelectLeaderboard();
        }

        public void SelectResults()
        {
            Model.SelectResults();
        }
    }
}
