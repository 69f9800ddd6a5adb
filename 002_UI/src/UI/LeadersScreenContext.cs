/*
 * Data-bound state for the leaders screen: the selected tab index and the two ally lists shown in
 * the top-ranked and top-rated tabs. The action methods pass button presses straight to the screen
 * model, which owns loading and filling these lists.
 */
using System;
using EZData;

namespace UI
{
    public class LeadersScreenContext : UIRootContext
    {
        public ILeadersScreenModel Model;

        public LeadersScreenContext(ILeadersScreenModel model)
        {
            Model = model;
        }

        // Tab Index

        private readonly Property<int> _privateTabIndexProperty = new Property<int>();

        public Property<int> TabIndexProperty
        {
            get
            {
                return _privateTabIndexProperty;
            }
        }

        /// <summary>
        /// LeadersScreenModel reads 0 as the top-ranked tab and 1 as the top-rated tab.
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

        // Top Ranked

        private readonly Collection<AllyContext> _privateTopRanked = new Collection<AllyContext>();

        /// <summary>
        /// Filled one entry at a time by the model's reveal coroutine, so it can briefly hold fewer
        /// allies than the model has loaded.
        /// </summary>
        public Collection<AllyContext> TopRanked
        {
            get
            {
                return _privateTopRanked;
            }
        }

        // Top Rated

        private readonly Collection<AllyContext> _privateTopRated = new Collection<AllyContext>();

        public Collection<AllyContext> TopRated
        {
            get
            {
                return _privateTopRated;
            }
        }

        #region Actions

        public void Back()
        {
            Model.Back();
        }

        public void SelectTopRanked()
        {
            Model.SelectTopRanked();
        }

        public void SelectTopRated()
        {
            Model.SelectTopRated();
        }

        #endregion Actions
    }
}
