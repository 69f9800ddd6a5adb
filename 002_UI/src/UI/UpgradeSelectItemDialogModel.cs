/*
 * Item picker used by the upgrade screen to choose what to upgrade. Its list filter groups an
 * upgradeable-items filter with category, affinity and rarity filters the player cycles through;
 * each cycle rebuilds the list, and the overrides add filter labels, attribute visibility and the
 * main button label to the base dialog's refresh steps.
 */
using System;
using UnityEngine;

namespace UI
{
    public class UpgradeSelectItemDialogModel : ItemSelectDialogModel
    {
        private readonly ItemUpgradeableFilter _upgradeableItemFilter = new ItemUpgradeableFilter();

        private readonly ItemSelectableFilter _categoryFilter = new ItemSelectCategoryFilter();
        private readonly ItemSelectableFilter _affinityFilter = new ItemSelectAffinityFilter();
        private readonly ItemSelectableFilter _rarityFilter = new ItemSelectRarityFilter();

        /// <summary>
        /// Closes any dialog already showing, then fetches this prefab's model; returns false
        /// without configuring when that model is not this type, otherwise returns Manager.Show's
        /// result.
        /// </summary>
        public static bool Show(GameObject prefab, Service.Item item, Action<Service.Item> action, Action<Service.Item> cancelAction = null)
        {
            if (Manager.Showing)
            {
                Manager.Close();
            }

            var model = Manager.Get(prefab) as UpgradeSelectItemDialogModel;

            if (model == null)
            {
                return false;
            }

            model.Configure(item, action, cancelAction);
            return Manager.Show(model);
        }

        protected UpgradeSelectItemDialogContext CraftContext
        {
            get { return Context as UpgradeSelectItemDialogContext; }
        }

        protected override void Configure(Service.Item item, Action<Service.Item> action, Action<Service.Item> cancelAction)
        {
            // Rebuilt on every Configure from the same filter instances, so cycled filter
            // positions carry over between openings of this model instance; it is assigned before
            // base.Configure runs.
            this.Filter = new ItemGroupFilter(_upgradeableItemFilter, _categoryFilter, _affinityFilter, _rarityFilter);
            base.Configure(item, action, cancelAction);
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
            this.CraftContext.CategoryFilterName = Localization.Get(_categoryFilter.Name);
            this.CraftContext.AffinityFilterName = Localization.Get(_affinityFilter.Name);
            this.CraftContext.RarityFilterName = Localization.Get(_rarityFilter.Name);
        }

        protected override void UpdateSelectionContext()
        {
            base.UpdateSelectionContext();
            this.UpdateAttributes();
        }

        protected override void UpdateButtonsContext()
        {
            base.UpdateButtonsContext();
            this.CraftContext.MainButtonLabel = Localization.Get("UpgradeSelectItemDialogOK");
        }

        private void UpdateAttributes()
        {
            // Attribute panel only for equipment; false when nothing is selected.
            this.CraftContext.AttributesVisible = Selected != null && Selected.Model.type == Proto.ItemModel.Type.EQUIPMENT;
        }
    }
}
