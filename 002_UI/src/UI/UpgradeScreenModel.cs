/*
 * Runs the upgrade screen. Choosing an item goes through the Selected setter, which asks the craft
 * service for a spec (cost, substances, recipe, resulting item); the spec becomes flags on
 * UpgradeScreenContext and substance slots that a coroutine reveals one by one. Upgrade starts a
 * coroutine that calls the craft service while playing highlight and sound effects for a minimum
 * time, shows the result, applies the returned player and reselects the item by Id. The _busy
 * flag, mirrored into the context and UIController, makes user commands return early while a
 * request or upgrade is running. Show relies on the static _instance set in Start, and leaving the
 * screen stops all coroutines and clears the selection.
 */
using System;
using System.Collections;
using Foundation;
using Service;
using Stories;
using Proto;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Item = Service.Item;
using Player = Service.Player;

namespace UI
{
    public class UpgradeScreenModel : MainScreenModel, IUpgradeScreenModel
    {
        /// <summary>
        /// Seconds passed to WaitForSeconds or added to Time.time; both use scaled time, so while
        /// UpgradeRoutine changes Time.timeScale these delays stretch or shrink with it, e.g. at a
        /// scale of 0.5 the 5-second upgrade effect lasts 10 real seconds.
        /// </summary>
        public const float InitialRevealDelay = 0.75f;
        public const float DelayBetweenItems = 0.05f;
        public const float SubstanceEffectDelay = 2.0f;
        public const float DelayBetweenSubstanceEffects = 0.35f;
        public const float UpgradeEffectDuration = 5.0f;

        /// <summary>
        /// Set in Start; Show dereferences it when given an item.
        /// </summary>
        private static UpgradeScreenModel _instance;

        public GameObject SelectItemDialog;
        public GameObject ItemInfoDialog;

        public AudioClip SwipeSound;

        public CurrencySounds PurchaseSounds;
        public ItemAffinitySounds AffinitySounds;

        /// <summary>
        /// Closes any open dialog and switches the UI to the upgrade state; a given item is then
        /// applied through the Selected setter, which drops it if the local player does not own it.
        /// </summary>
        public static void Show(Item item = null)
        {
            Singleton<DialogManager>.Instance.Close();
            Singleton<UIController>.Instance.SetState(UIState.Upgrade);

            if (item != null)
            {
                _instance.Selected = item;
            }
        }

        /// <summary>
        /// Loaded craft spec; null while nothing is selected, while a spec request runs, or after a
        /// failed request.
        /// </summary>
        private Item _selected;
        private CraftSpec _spec;
        /// <summary>
        /// Item built from _spec.craftedItem and shown as the upgrade result.
        /// </summary>
        private Item _result;
        /// <summary>
        /// Guard checked by every command; change it only through SetBusy so the context and
        /// UIController stay in step.
        /// </summary>
        private bool _busy;

        

        public UpgradeScreenViewModel ViewModel { get; set; }
        
        /// <summary>
        /// Goes through ViewModel, which UpgradeScreenViewModel assigns in its Awake.
        /// </summary>
        protected override bool IsCurrent
        {
            get { return ViewModel.IsCurrent; }
        }

        private UpgradeScreenContext Context
        {
            get { return ViewModel.Context; }
        }

        private Player Player
        {
            get { return PersistentSingleton<PlayerManager>.Instance.LocalPlayer; }
        }
        
        /// <summary>
        /// Unowned values become null, an unchanged value returns before any refresh, and any other
        /// change clears the spec and starts loading a new one through UpdateSelected.
        /// </summary>
        private Item Selected
        {
            get { return _selected; }
            set
            {
                if (!this.Player.Owns(value))
                {
                    value = null;
                }

                if (_selected == value)
                {
                    return;
                }

                _selected = value;

                this.UpdateSelected();
            }
        }

        /// <summary>
        /// Also requires the recipe, so a missing recipe makes this false even when every substance
        /// is owned.
        /// </summary>
        private bool HasSubstances
        {
            get { return _spec != null && this.Player.HasEnough(_spec.substances) && this.HasRecipe; }
        }

        private bool HasRecipe
        {
            get { return _spec != null && this.Player.HasEnough(_spec.recipe); }
        }

        /// <summary>
        /// A spec with no cost counts as affordable; no spec at all counts as unaffordable.
        /// </summary>
        private bool CanAfford
        {
            get { return _spec != null && ((_spec.cost == null) || this.Player.CanAfford(_spec.cost)); }
        }

        /// <summary>
        /// Stores the instance for Show and sets visibility once, because the state-changed handler
        /// only reacts to later changes.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            _instance = this;

            Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;

            this.ViewModel.UpdateVisibility();
        }

        /// <summary>
        /// Entering the upgrade state refreshes the screen from the current selection; any other
        /// state tears it down.
        /// </summary>
        private void OnGuiStateChanged(UIController controller)
        {
            this.ViewModel.UpdateVisibility();

            if (this.ViewModel.IsCurrent)
            {
                this.UpdateViewModel();
            }
            else
            {
                this.CleanupViewModel();
            }
        }

        /// <summary>
        /// Only a left swipe does anything, opening salvage; swipes are ignored while busy or when
        /// this screen is not current.
        /// </summary>
        private void OnSwipe(SwipeDirection direction, UnityEngine.Vector2 position)
        {
            if (!this.ViewModel.IsCurrent || _busy)
            {
                return;
            }

            switch (direction)
            {
                case SwipeDirection.Left:
                    this.SelectSalvage();
                    break;
            }
        }

        /// <summary>
        /// Swipes are heard only between Pressed and Released, since the handler is added here and
        /// removed there.
        /// </summary>
        public void Pressed()
        {
            Singleton<SwipeInput>.Instance.SwipeEvent += this.OnSwipe;
        }

        public void Released()
        {
            Singleton<SwipeInput>.Instance.SwipeEvent -= this.OnSwipe;
        }

        public void Back()
        {
            if (_busy)
            {
                return;
            }

            Singleton<UIController>.Instance.SetState(UIState.Craft);
        }

        public void SelectSalvage()
        {
            if (_busy)
            {
                return;
            }

            NGUITools.PlaySound(this.SwipeSound);

            SalvageScreenModel.Show(null);
        }

        /// <summary>
        /// Both GetMore commands open the same items page of the shop.
        /// </summary>
        public void GetMoreSubstances()
        {
            if (_busy)
            {
                return;
            }

            ShopScreenModel.Instance.SetState(UIShopState.Items);
        }

        public void GetMoreMoney()
        {
            if (_busy)
            {
                return;
            }

            ShopScreenModel.Instance.SetState(UIShopState.Items);
        }

        /// <summary>
        /// The dialog callback goes through the Selected setter, so the chosen item gets the
        /// ownership check and a spec refresh.
        /// </summary>
        public void SelectItem()
        {
            if (_busy)
            {
                return;
            }

            UpgradeSelectItemDialogModel.Show(this.SelectItemDialog, this.Selected,
                result => { this.Selected = result; });
        }

        /// <summary>
        /// The story event is sent before any check, so it fires for refused attempts too. Only a
        /// cost shortfall shows an alert; missing substances or recipe return silently.
        /// </summary>
        public void Upgrade()
        {
            if (_busy)
            {
                return;
            }

            Singleton<StoryManager>.Instance.SendStoryEvent("PurchasingUpgrade");

            if (!this.CanAfford)
            {
                DialogManager.ShowLocalizedAlert("UpgradeCantAffordDialogTitle", "UpgradeCantAffordDialogMessage",
                    "UpgradeCantAffordDialogOK");
            }

            if (!this.CanAfford || !this.HasSubstances || !this.HasRecipe)
            {
                return;
            }

            this.StartCoroutine(this.UpgradeRoutine());
        }

        public void SubstanceClicked()
        {
            if (_busy)
            {
                return;
            }

            DialogManager.ShowLocalizedAlert("UpgradeSubstanceDialogTitle", "UpgradeSubstanceDialogMessage",
                "UpgradeSubstanceDialogOK");
        }

        public void RecipeClicked()
        {
            if (_busy)
            {
                return;
            }

            DialogManager.ShowLocalizedAlert("UpgradeRecipeDialogTitle", "UpgradeRecipeDialogMessage",
                "UpgradeRecipeDialogOK");
        }

        

        /// <summary>
        /// Clears the old spec and result and refreshes the context before loading, so the previous
        /// item's cost and substances are not shown during the request.
        /// </summary>
        private void UpdateSelected()
        {
            _spec = null;
            _result = null;

            this.UpdateViewModel();

            if (_selected == null)
            {
                return;
            }

            // check for max level items and show the maxed out state
            if (!_selected.CanCraft)
            {
                // Max-level items skip the service: a synthetic spec with isMax set and the
                // current item as its result puts the screen in the maxed-out state.
                this.SetSpec(new CraftSpec { isMax = true, craftedItem = _selected.Data });
                return;
            }

            // Busy blocks commands until the spec request completes; the callback clears it on
            // success and failure alike.
            this.SetBusy(true);

            var craft = PersistentSingleton<ServiceManager>.Instance.Craft;

            craft.SpecCraft(_selected.Id).ContinueWith(task =>
            {
                this.SetBusy(false);

                if (task.IsSuccess)
                {
                    this.SetSpec(task.Result);
                }
                else
                {
                    this.SpecFailed();
                }
            });
        }

        /// <summary>
        /// For skill results the single substance entry is split into five before the context is
        /// built, one per substance slot.
        /// </summary>
        private void SetSpec(CraftSpec spec)
        {
            _spec = spec;
            _result = new Item(_spec.craftedItem, PersistentSingleton<ContentManager>.Instance.Content);

            if (_result.IsSkill)
            {
                this.SplitSpecQuantityInto(spec, 5);
            }

            this.UpdateSpecContext();
        }

        /// <summary>
        /// Rewrites _spec.substances in place, which is the same object as spec here because
        /// SetSpec assigns it first. Only a list with exactly one entry is split; e.g. a quantity
        /// of 10 with 5 portions becomes five entries of quantity 2.
        /// </summary>
        private void SplitSpecQuantityInto(CraftSpec spec, int portions)
        {
            if (_spec.substances.Count != 1)
            {
                return;
            }

            var itemModelQuantity = _spec.substances[0];

            var quantity = itemModelQuantity.quantity / portions;

            var newIMQ = new ItemModelQuantity { modelId = itemModelQuantity.modelId, quantity = quantity };

            _spec.substances.Clear();
            _spec.substances.AddRange(Enumerable.Repeat(newIMQ, portions));
        }

        private void SpecFailed()
        {
            DialogManager.ShowLocalizedAlert("UpgradeSpecFailedTitle", "UpgradeSpecFailedMessage",
                "UpgradeSpecFailedOK");
        }

        /// <summary>
        /// Keeps the private guard, the bound Busy flag and UIController's busy state for this
        /// screen in step.
        /// </summary>
        private void SetBusy(bool value)
        {
            _busy = value;
            this.Context.Busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        /// <summary>
        /// Sets busy and the time scale, starts the craft request, then plays effects while it
        /// runs. The wait loop ends only once the request has finished and UpgradeEffectDuration
        /// has passed, so a fast reply still shows the full effect. On failure it resets and
        /// alerts; on success it shows the result, waits for dialogs to close, reports to the
        /// story, applies the returned player and reselects the item.
        /// </summary>
        private IEnumerator UpgradeRoutine()
        {
            this.SetBusy(true);

            const double gameSpeed = 1;
            // The scale comes from the UPGRADE_TIME_SCALE content constant, defaulting to 1; both
            // exits below set it back to 1, and CleanupViewModel does so if the coroutine is
            // stopped.
            UnityEngine.Time.timeScale = (float) ContentManager.GetNumericConstant("UPGRADE_TIME_SCALE", gameSpeed);
            this.Context.Ready = false;
            var tStart = UnityEngine.Time.time;
            var tStop = tStart + UpgradeEffectDuration;

            this.Context.Upgrading = true;
            // Reads Context.Price, which is set whenever a spec exists; Upgrade only gets here
            // with a spec because CanAfford requires one.
            this.TrackCraft();

            this.PurchaseSounds.PlayCurrencySound(_spec.cost);

            var craftService = PersistentSingleton<ServiceManager>.Instance.Craft;
            // Started before the effects so the request runs alongside them.
            var tUpgrade = craftService.Craft(this.Selected.Id);

            yield return new UnityEngine.WaitForSeconds(SubstanceEffectDelay);

            var wait = new UnityEngine.WaitForSeconds(DelayBetweenSubstanceEffects);

            // Highlights the first entry of each non-empty slot in Substances order, the five
            // substance slots then the recipe, with a sound for its affinity and a short pause
            // after each.
            foreach (var substances in this.Context.Substances)
            {
                if (substances.Count == 0)
                {
                    continue;
                }

                var substance = substances.GetItem(0);
                substance.Highlighted = true;

                this.AffinitySounds.PlayAffinitySound(substance.Model.affinity);
                yield return wait;
            }

            while (tUpgrade.IsRunning || UnityEngine.Time.time < tStop)
            {
                yield return null;
            }

            UnityEngine.Time.timeScale = 1;

            if (tUpgrade.IsFaulted)
            {
                this.SetBusy(false);
                this.Context.Upgrading = false;

                this.UpgradeFailed();
                yield break;
            }

            // Result is the context built from the spec, so the dialog shows the item as the spec
            // described it, not the service reply.
            this.Context.Result.Upgraded = true;

            ItemInfoDialogModel.Show(this.ItemInfoDialog, this.Context.Result, true);

            yield return new UnityEngine.WaitForSeconds(1.0f);

            this.Context.Upgrading = false;
            foreach (var substances in this.Context.Substances)
            {
                if (substances.Count == 0)
                {
                    continue;
                }

                substances.GetItem(0).Highlighted = false;
            }


            // wait for any dialogs to be dismissed before reporting to the story
            while (Singleton<DialogManager>.Instance.Showing)
            {
                yield return null;
            }

            Singleton<StoryManager>.Instance.SendStoryEvent("PurchasedUpgrade");

            this.SetBusy(false);
            // Applied only after the story event, once every dialog has closed.
            PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(tUpgrade.Result);

            // Looks the item up again by Id in the updated player so the screen loads a spec for
            // the upgraded item; if none matches, Find returns null and the selection clears.
            this.Selected = Player.Items.Find(item => item.Id.Equals(this.Selected.Id));
        }

        private void UpgradeFailed()
        {
            DialogManager.ShowLocalizedAlert("CraftUpgradeFailedTitle", "CraftUpgradeFailedMessage",
                "CraftUpgradeFailedOK");
        }

        /// <summary>
        /// Clearing an unowned selection runs a nested UpdateSelected refresh; this call then
        /// refreshes the contexts again.
        /// </summary>
        private void UpdateViewModel()
        {
            // handle the item being sold or moved to a patch
            if (!this.Player.Owns(this.Selected))
            {
                this.Selected = null;
            }

            this.UpdateSelectedContext();
            this.UpdateSpecContext();
        }

        /// <summary>
        /// StopAllCoroutines can cut UpgradeRoutine off midway, so the time scale, busy state and
        /// Upgrading flag it would have reset are restored here.
        /// </summary>
        private void CleanupViewModel()
        {
            this.StopAllCoroutines();

            if (this.Context.Upgrading)
            {
                UnityEngine.Time.timeScale = 1;
            }

            if (_busy)
            {
                this.SetBusy(false);
            }

            this.Context.Upgrading = false;
            this.Selected = null;
        }

        /// <summary>
        /// A fresh ItemContext is made on every refresh and used for both Item and the one-element
        /// Items collection.
        /// </summary>
        private void UpdateSelectedContext()
        {
            this.Context.HasSelected = _selected != null;

            if (this.Context.HasSelected)
            {
                var item = new ItemContext(_selected);
                this.Context.Item = item;
                this.Context.Items.Set(new[] {item});
            }
            else
            {
                this.Context.Item = null;
                this.Context.Items.Clear();
            }
        }

        /// <summary>
        /// The Need flags are chained. Example: recipe owned, substances short and gold short gives
        /// NeedSubstances true and NeedMoney false; with the recipe missing and gold short,
        /// NeedRecipe and NeedMoney are both true. CanUpgrade leaves out CanAfford.
        /// </summary>
        private void UpdateSpecContext()
        {
            this.Context.Result = (_result != null ? new ItemContext(_result) : null);

            if (this.Context.Result != null && _selected != null)
            {
                this.Context.Result.DeltaToItem(_selected);
            }

            var hasSpec = _spec != null;

            this.Context.HasSpec = hasSpec;
            this.Context.IsMax = hasSpec && _spec.isMax;
            this.Context.NeedRecipe = hasSpec && !this.HasRecipe;
            this.Context.NeedSubstances = hasSpec && !this.Context.NeedRecipe && !this.HasSubstances;
            this.Context.NeedMoney = hasSpec && !this.Context.NeedSubstances && !this.CanAfford;
            this.Context.CanUpgrade = hasSpec && !_spec.isMax && this.HasSubstances;
            this.Context.Price = hasSpec ? new PriceContext(_spec.cost) : null;
            // Cleared here; UpdateSubstancesRoutine sets it once the reveal finishes.
            this.Context.Ready = false;

            this.UpdateSubstanceContexts();
        }

        /// <summary>
        /// Skipped while busy so the slots keep their contents during a spec request or upgrade;
        /// otherwise any reveal in progress is stopped and a new one started, by name so
        /// StopCoroutine with the same name can find it.
        /// </summary>
        private void UpdateSubstanceContexts()
        {
            if (_busy)
            {
                return;
            }

            this.StopCoroutine("UpdateSubstancesRoutine");
            this.StartCoroutine("UpdateSubstancesRoutine");
        }

        /// <summary>
        /// Empties all six slots at once, then after InitialRevealDelay fills the recipe slot and
        /// the five substance slots one at a time, DelayBetweenItems apart.
        /// </summary>
        private IEnumerator UpdateSubstancesRoutine()
        {
            foreach (var substanceContext in this.Context.Substances)
            {
                substanceContext.Clear();
            }

            if (_busy)
            {
                yield break;
            }

            yield return new UnityEngine.WaitForSeconds(InitialRevealDelay);
            {
                var wait = new UnityEngine.WaitForSeconds(DelayBetweenItems);

                this.UpdateRecipeSubstanceContext();

                // The pause after the recipe applies only when there is one, so the first
                // substance slot is not held back by an empty recipe slot.
                if (this.Context.HasRecipe)
                {
                    yield return wait;
                }

                for (var index = 0; index < 5; index++)
                {
                    this.UpdateSubstanceContext(index);
                    yield return wait;
                }

                this.Context.Ready = this.Context.CanUpgrade && !this.Context.Upgrading;
            }
        }

        /// <summary>
        /// The slot's model comes from the spec by index; with no selection and no spec, a
        /// placeholder for the player's substance of that slot's element is shown instead.
        /// </summary>
        private void UpdateSubstanceContext(int index)
        {
            var selected = _selected;
            var i = index;
            var model = _spec != null && _spec.substances != null && i < _spec.substances.Count
                ? _spec.substances[i]
                : null;
            
            if (selected == null && _spec == null && model == null)
            {
                model = this.GetSubstanceBalance(index);
            }
            
            var items = this.Context.Substances[index];

            items.Clear();

            if (model == null)
            {
                return;
            }

            var owned = true;

            // For skills each slot stands for one unit: a slot counts as owned when its index is
            // below the owned quantity, e.g. owning 3 marks slots 0 to 2 owned and slots 3 and 4
            // not.
            if (selected != null && selected.IsSkill)
            {
                var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
                var skillQuantity = player.QuantityOwned(model.modelId);

                owned = index < skillQuantity;
            }

            var substanceContext = new ItemModelQuantityContext(model, owned);

            items.Add(substanceContext);
        }

        /// <summary>
        /// Slot index maps to element value index + 1, so slot 0 uses Element value 1; the entry
        /// gets only a model id and keeps the default quantity. Returns null when the player has no
        /// substance of that affinity.
        /// </summary>
        private ItemModelQuantity GetSubstanceBalance(int index)
        {
            // generate a dummy substance with a 0 quantity
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            var element = (Element)(index + 1);
            var substance = player.Substances.Find(s => s.Model.affinity == element);

            if (substance == null)
            {
                return null;
            }

            return new ItemModelQuantity {modelId = substance.Model.id};
        }

        /// <summary>
        /// Context.HasRecipe tracks whether the spec names a recipe; the recipe entry is always
        /// marked owned, and a missing recipe shows through NeedRecipe instead.
        /// </summary>
        private void UpdateRecipeSubstanceContext()
        {
            var recipeItemModelQuantity = _spec != null ? _spec.recipe : null;

            this.Context.HasRecipe = (recipeItemModelQuantity != null);
            this.Context.RecipeSubstance.Clear();

            if (!this.Context.HasRecipe)
            {
                return;
            }

            var recipe = new ItemModelQuantityContext(recipeItemModelQuantity, true);
            this.Context.RecipeSubstance.Add(recipe);
        }

        /// <summary>
        /// Reports the upgrade attempt to analytics; the item type is the equipment or skill
        /// subtype name, or "Unknown" for any other item type, and GoldCost is the context price's
        /// Value.
        /// </summary>
        private void TrackCraft()
        {
            var item = this.Selected;
            var type = "Unknown";
            if (item.Model.type == ItemModel.Type.EQUIPMENT)
            {
                type = item.Model.equipment.type.ToString();
            }
            else if (item.Model.type == ItemModel.Type.SKILL)
            {
                type = item.Model.skill.type.ToString();
            }

            PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Crafting", "Craft",
                new AnalyticsParameter
                {
                    Name = "ItemModelId",
                    Value = item.Model.id.ToString(),
                    Type = AnalyticsParameter.ParameterType.CATEGORY
                },
                new AnalyticsParameter
                {
                    Name = "ItemType",
                    Value = type,
                    Type = AnalyticsParameter.ParameterType.CATEGORY,
                    UnityAnalytics = true
                },
                new AnalyticsParameter
                {
                    Name = "ItemLevel",
                    Value = item.Level.ToString(),
                    UnityAnalytics = true
                },
                new AnalyticsParameter
                {
                    Name = "ItemRarity",
                    Value = item.Rarity.ToString(),
                    Type = AnalyticsParameter.ParameterType.CATEGORY,
                    UnityAnalytics = true
                },
                new AnalyticsParameter
                {
                    Name = "CraftCount",
                    /* number of crafts completes for this item, increment by 1 to get the number of attempts */
                    Value = (item.Data.craftCount + 1).ToString(),
                    UnityAnalytics = true
                },
                new AnalyticsParameter
                {
                    Name = "PlayerLevel",
                    Value = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Data.level.ToString(),
                    UnityAnalytics = true
                },
                new AnalyticsParameter
                {
                    Name = "GoldCost",
                    Value = this.Context.Price.Value.ToString(),
                    UnityAnalytics = true
                }
            );
        }
    }
}
