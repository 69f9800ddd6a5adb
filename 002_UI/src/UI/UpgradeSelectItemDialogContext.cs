/*
 * Adds upgrade-picker state to the shared item selection dialog context: bindable flags for the
 * craft button and attribute panel, and localized names of the three active filters. The three
 * cycle commands forward to the upgrade dialog model, which advances one filter and rebuilds the
 * item list.
 */
using EZData;

namespace UI
{
    public class UpgradeSelectItemDialogContext : ItemSelectDialogContext
    {
        private readonly Property<bool> _privateCraftButtonEnabledProperty = new Property<bool>();
        /// <summary>
        /// Set by the dialog model to true only when the selected item is equipment, false when
        /// nothing is selected.
        /// </summary>
        private readonly Property<bool> _privateAttributesVisibleProperty = new Property<bool>();
        /// <summary>
        /// These three hold the localized filter names written by the dialog model's
        /// UpdateFiltersContext whenever the base dialog refreshes its filter labels.
        /// </summary>
        private readonly Property<string> _privateCategoryFilterNameProperty = new Property<string>();
        private readonly Property<string> _privateAffinityFilterNameProperty = new Property<string>();
        private readonly Property<string> _privateRarityFilterNameProperty = new Property<string>();

        /// <summary>
        /// The model is handed to the base context and read back, cast to the upgrade type, through
        /// CraftModel.
        /// </summary>
        public UpgradeSelectItemDialogContext(UpgradeSelectItemDialogModel model)
            : base(model)
        {
        }

        public Property<bool> CraftButtonEnabledProperty
        {
            get { return _privateCraftButtonEnabledProperty; }
        }

        public bool CraftButtonEnabled
        {
            get { return CraftButtonEnabledProperty.GetValue(); }
            set { CraftButtonEnabledProperty.SetValue(value); }
        }

        public Property<bool> AttributesVisibleProperty
        {
            get { return _privateAttributesVisibleProperty; }
        }

        public bool AttributesVisible
        {
            get { return AttributesVisibleProperty.GetValue(); }
            set { AttributesVisibleProperty.SetValue(value); }
        }

        public Property<string> CategoryFilterNameProperty
        {
            get { return _privateCategoryFilterNameProperty; }
        }

        public string CategoryFilterName
        {
            get { return CategoryFilterNameProperty.GetValue(); }
            set { CategoryFilterNameProperty.SetValue(value); }
        }

        public Property<string> AffinityFilterNameProperty
        {
            get { return _privateAffinityFilterNameProperty; }
        }

        public string AffinityFilterName
        {
            get { return AffinityFilterNameProperty.GetValue(); }
            set { AffinityFilterNameProperty.SetValue(value); }
        }

        public Property<string> RarityFilterNameProperty
        {
            get { return _privateRarityFilterNameProperty; }
        }

        public string RarityFilterName
        {
            get { return RarityFilterNameProperty.GetValue(); }
            set { RarityFilterNameProperty.SetValue(value); }
        }

        /// <summary>
        /// Uses an as cast, so it is null unless the context was built with an
        /// UpgradeSelectItemDialogModel; the cycle commands below call through it without a check.
        /// </summary>
        public UpgradeSelectItemDialogModel CraftModel
        {
            get { return Model as UpgradeSelectItemDialogModel; }
        }

        public void CycleCategoryFilter()
        {
            this.CraftModel.CycleCategoryFilter();
        }

        public void CycleAffinityFilter()
        {
            this.CraftModel.CycleAffinityFilter();
        }

        public void CycleRarityFilter()
        {
            this.CraftModel.CycleRarityFilter();
        }
    }
}
