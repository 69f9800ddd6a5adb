using System;
using System.Collections.Generic;
using UnityEngine;
using Item = Service.Item;

namespace UI
{
	/// <summary>
	/// Item picker for the salvage screen. Several items can be chosen at once; only salvageable
	/// items (equipment that is not equipped) are listed, narrowed by category, affinity and
	/// rarity filters.
	/// </summary>
	public class SalvageSelectItemDialogModel : ItemSelectDialogModel
	{
		/// <summary>
		/// The filters are fields, so their cycled state carries over between Show calls on the
		/// same instance.
		/// </summary>
		private readonly ItemSalvageableFilter _salvageableFilter = new ItemSalvageableFilter();

		private readonly ItemSelectableFilter _categoryFilter = new ItemSalvageCategoryFilter();
		private readonly ItemSelectableFilter _affinityFilter = new ItemSelectAffinityFilter();
		private readonly ItemSelectableFilter _rarityFilter = new ItemSelectRarityFilter();

		/// <summary>
		/// Closes any dialog already showing. The action gets the whole selection when the main
		/// button is pressed. Returns false when the prefab's model is not of this type.
		/// </summary>
		public static bool Show(GameObject prefab, List<Item> selection, Action<List<Item>> action, Action<List<Item>> cancelAction = null)
		{
			if (Manager.Showing)
			{
				Manager.Close();
			}

			var model = Manager.Get(prefab) as SalvageSelectItemDialogModel;

			if (model == null)
			{
				return false;
			}

			model.Configure(selection, action, cancelAction, true);
			return Manager.Show(model);
		}

		protected SalvageSelectItemDialogContext SalvageContext
		{
			get { return Context as SalvageSelectItemDialogContext; }
		}

		protected override void Configure(List<Item> selection, Action<List<Item>> action, Action<List<Item>> cancelAction, bool multiselect = true)
		{
			// Set before base.Configure so the filter is already in place when it runs.
			this.Filter = new ItemGroupFilter(_salvageableFilter, _categoryFilter, _affinityFilter, _rarityFilter);
			base.Configure(selection, action, cancelAction, multiselect);
		}

		public void CycleCategoryFilter()
		{
			_categoryFilter.Next();
			this.UpdateItemContexts();
		}

		public void CycleAffinityFilter()
		{
			_affinityFilter.Next();
			this.UpdateItemContexts();
		}

		public void CycleRarityFilter()
		{
			_rarityFilter.Next();
			this.UpdateItemContexts();
		}

		protected override void UpdateFiltersContext()
		{
			if (this.SalvageContext == null)
			{
				return;
			}

			this.SalvageContext.CategoryFilterName = Localization.Get(_categoryFilter.Name);
			this.SalvageContext.AffinityFilterName = Localization.Get(_affinityFilter.Name);
			this.SalvageContext.RarityFilterName = Localization.Get(_rarityFilter.Name);
		}

		protected override void UpdateButtonsContext()
		{
			base.UpdateButtonsContext();
			this.Context.MainButtonLabel = Localization.Get("SalvageSelectItemDialogOK");

			if (this.SalvageContext != null)
			{
				this.SalvageContext.SelectedCount = this.SelectedItems.Count;
			}
		}
	}
}
