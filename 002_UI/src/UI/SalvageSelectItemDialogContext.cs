/*
 * The picker model fills these values: UpdateFiltersContext writes the three localized filter
 * names, and UpdateButtonsContext writes SelectedCount from its selected items. Each cycle command
 * the view calls goes through SalvageModel to the picker model. The model advances that one filter
 * and then calls UpdateItemContexts.
 */
using EZData;

namespace UI
{
	/// <summary>
	/// Bindable state for the salvage item picker: the localized filter names, how many items are
	/// chosen, and commands the view calls to cycle the filters.
	/// </summary>
	public class SalvageSelectItemDialogContext : ItemSelectDialogContext
	{
		/// <summary>
		/// Each Property backs the matching pair below. The view binds to the Property, while the
		/// plain property reads or writes its value.
		/// </summary>
		private readonly Property<int> _privateSelectedCountProperty = new Property<int>();
		private readonly Property<string> _privateCategoryFilterNameProperty = new Property<string>();
		private readonly Property<string> _privateAffinityFilterNameProperty = new Property<string>();
		private readonly Property<string> _privateRarityFilterNameProperty = new Property<string>();

		public SalvageSelectItemDialogContext(SalvageSelectItemDialogModel model)
			: base(model)
		{
		}

		public Property<int> SelectedCountProperty
		{
			get { return _privateSelectedCountProperty; }
		}

		public int SelectedCount
		{
			get { return SelectedCountProperty.GetValue(); }
			set { SelectedCountProperty.SetValue(value); }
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
		/// The as cast gives null when Model is not a SalvageSelectItemDialogModel; the three cycle
		/// commands call through this value.
		/// </summary>
		public SalvageSelectItemDialogModel SalvageModel
		{
			get { return Model as SalvageSelectItemDialogModel; }
		}

		public void CycleCategoryFilter()
		{
			this.SalvageModel.CycleCategoryFilter();
		}

		public void CycleAffinityFilter()
		{
			this.SalvageModel.CycleAffinityFilter();
		}

		public void CycleRarityFilter()
		{
			this.SalvageModel.CycleRarityFilter();
		}
	}
}
