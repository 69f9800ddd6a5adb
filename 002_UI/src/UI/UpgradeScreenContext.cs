/*
 * Holds the bindable state and commands of the upgrade screen for EZData views: boolean flags, the
 * chosen and resulting item, the price, and six one-slot substance collections. UpgradeScreenModel
 * writes every value here, and view commands come back through the methods at the end, which
 * forward to the IUpgradeScreenModel given to the constructor. The Substances list gathers the
 * slot collections in a fixed order so the model can clear, index and iterate them without naming
 * each one.
 */
using System.Collections.Generic;
using EZData;
using Service;

namespace UI
{
    public class UpgradeScreenContext : UIRootContext
    {
        /// <summary>
        /// Target of every command method below; UpgradeScreenViewModel passes its
        /// UpgradeScreenModel here, and the commands call it without a null check.
        /// </summary>
        public IUpgradeScreenModel Model;
        /// <summary>
        /// Order matters: indices 0 to 4 are Substance0 to Substance4 and index 5 is
        /// RecipeSubstance. The model fills the first five by index and highlights them in this
        /// order during an upgrade.
        /// </summary>
        public List<Collection<ItemModelQuantityContext>> Substances;

        public UpgradeScreenContext(IUpgradeScreenModel model)
        {
            this.Model = model;

            // The collections added below come from field initializers, which C# runs before the
            // constructor body, so each getter already returns a live collection and the list
            // holds the same instances the view binds to.
            this.Substances = new List<Collection<ItemModelQuantityContext>>();
            this.Substances.Add(Substance0);
            this.Substances.Add(Substance1);
            this.Substances.Add(Substance2);
            this.Substances.Add(Substance3);
            this.Substances.Add(Substance4);
            this.Substances.Add(RecipeSubstance);
        }

        /// <summary>
        /// Each boolean follows the same pattern: a private Property holds the value, the
        /// ...Property getter exposes it for binding, and the plain property reads and writes
        /// through GetValue and SetValue so bound views see changes.
        /// </summary>
        private readonly Property<bool> _privateBusyProperty = new Property<bool>();

        public Property<bool> BusyProperty
        {
            get { return _privateBusyProperty; }
        }

        /// <summary>
        /// Mirrors the model's busy guard through its SetBusy, true while a spec request or an
        /// upgrade runs.
        /// </summary>
        public bool Busy
        {
            get { return BusyProperty.GetValue(); }
            set { BusyProperty.SetValue(value); }
        }

        /// <summary>
        /// True only while the model holds a selected item; set together with Item and Items.
        /// </summary>
        private readonly Property<bool> _privateHasSelectedProperty = new Property<bool>();

        public Property<bool> HasSelectedProperty
        {
            get { return _privateHasSelectedProperty; }
        }

        public bool HasSelected
        {
            get { return HasSelectedProperty.GetValue(); }
            set { HasSelectedProperty.SetValue(value); }
        }

        /// <summary>
        /// Starts with no value and stays null while nothing is selected.
        /// </summary>
        public readonly VariableContext<ItemContext> ItemEzVariableContext =
            new VariableContext<ItemContext>(null);

        public ItemContext Item
        {
            get { return ItemEzVariableContext.Value; }
            set { ItemEzVariableContext.Value = value; }
        }

        /// <summary>
        /// Holds either nothing or a single entry that is the same context as Item, so list-style
        /// widgets can show the selection.
        /// </summary>
        private readonly Collection<ItemContext> _privateItems = new Collection<ItemContext>();

        public Collection<ItemContext> Items
        {
            get { return _privateItems; }
        }

        /// <summary>
        /// Set whenever the model holds a craft spec, including the synthetic one made for items
        /// already at max level.
        /// </summary>
        private readonly Property<bool> _privateHasSpecProperty = new Property<bool>();

        public Property<bool> HasSpecProperty
        {
            get { return _privateHasSpecProperty; }
        }

        public bool HasSpec
        {
            get { return HasSpecProperty.GetValue(); }
            set { HasSpecProperty.SetValue(value); }
        }

        /// <summary>
        /// Requires a spec that is not at max level plus enough substances and the recipe; it does
        /// not check the price, so Upgrade can still be forwarded when the player cannot afford it,
        /// and the model then shows its cost alert.
        /// </summary>
        private readonly Property<bool> _privateCanUpgradeProperty = new Property<bool>();

        public Property<bool> CanUpgradeProperty
        {
            get { return _privateCanUpgradeProperty; }
        }

        public bool CanUpgrade
        {
            get { return CanUpgradeProperty.GetValue(); }
            set { CanUpgradeProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsMaxProperty = new Property<bool>();

        public Property<bool> IsMaxProperty
        {
            get { return _privateIsMaxProperty; }
        }

        public bool IsMax
        {
            get { return IsMaxProperty.GetValue(); }
            set { IsMaxProperty.SetValue(value); }
        }

        /// <summary>
        /// Turned on at the end of the staggered substance reveal, and only when CanUpgrade holds
        /// and no upgrade is running; every spec refresh and every upgrade turns it off first.
        /// </summary>
        private readonly Property<bool> _privateReadyProperty = new Property<bool>();

        public Property<bool> ReadyProperty
        {
            get { return _privateReadyProperty; }
        }

        public bool Ready
        {
            get { return ReadyProperty.GetValue(); }
            set { ReadyProperty.SetValue(value); }
        }

        /// <summary>
        /// True from the start of the upgrade animation until the result dialog has been up for a
        /// second, or until a failure or leaving the screen.
        /// </summary>
        private readonly Property<bool> _privateUpgradingProperty = new Property<bool>();

        public Property<bool> UpgradingProperty
        {
            get { return _privateUpgradingProperty; }
        }

        public bool Upgrading
        {
            get { return UpgradingProperty.GetValue(); }
            set { UpgradingProperty.SetValue(value); }
        }

        /// <summary>
        /// NeedSubstances is never set while NeedRecipe is, and NeedMoney is never set while
        /// NeedSubstances is; NeedRecipe and NeedMoney can both be set at once.
        /// </summary>
        private readonly Property<bool> _privateNeedMoneyProperty = new Property<bool>();

        public Property<bool> NeedMoneyProperty
        {
            get { return _privateNeedMoneyProperty; }
        }

        public bool NeedMoney
        {
            get { return NeedMoneyProperty.GetValue(); }
            set { NeedMoneyProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateNeedSubstancesProperty = new Property<bool>();

        public Property<bool> NeedSubstancesProperty
        {
            get { return _privateNeedSubstancesProperty; }
        }

        public bool NeedSubstances
        {
            get { return NeedSubstancesProperty.GetValue(); }
            set { NeedSubstancesProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateNeedRecipeProperty = new Property<bool>();

        public Property<bool> NeedRecipeProperty
        {
            get { return _privateNeedRecipeProperty; }
        }

        public bool NeedRecipe
        {
            get { return NeedRecipeProperty.GetValue(); }
            set { NeedRecipeProperty.SetValue(value); }
        }

        /// <summary>
        /// The model clears each slot and gives it at most one ItemModelQuantityContext, so a bound
        /// view reads element 0 when the slot is not empty.
        /// </summary>
        private readonly Collection<ItemModelQuantityContext> _privateSubstance0 = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> Substance0
        {
            get { return _privateSubstance0; }
        }

        private readonly Collection<ItemModelQuantityContext> _privateSubstance1 = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> Substance1
        {
            get { return _privateSubstance1; }
        }

        private readonly Collection<ItemModelQuantityContext> _privateSubstance2 = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> Substance2
        {
            get { return _privateSubstance2; }
        }

        private readonly Collection<ItemModelQuantityContext> _privateSubstance3 = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> Substance3
        {
            get { return _privateSubstance3; }
        }

        private readonly Collection<ItemModelQuantityContext> _privateSubstance4 = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> Substance4
        {
            get { return _privateSubstance4; }
        }

        /// <summary>
        /// Recipe slot, filled only when the spec names a recipe.
        /// </summary>
        private readonly Collection<ItemModelQuantityContext> _privateRecipeSubstance = new Collection<ItemModelQuantityContext>();

        public Collection<ItemModelQuantityContext> RecipeSubstance
        {
            get { return _privateRecipeSubstance; }
        }

        /// <summary>
        /// Here HasRecipe means the spec lists a recipe, not that the player owns it; a missing
        /// recipe shows through NeedRecipe.
        /// </summary>
        private readonly Property<bool> _privateHasRecipeProperty = new Property<bool>();

        public Property<bool> HasRecipeProperty
        {
            get { return _privateHasRecipeProperty; }
        }

        public bool HasRecipe
        {
            get { return HasRecipeProperty.GetValue(); }
            set { HasRecipeProperty.SetValue(value); }
        }

        /// <summary>
        /// A new ItemContext is built on each spec refresh; after a successful upgrade the model
        /// marks it Upgraded and passes it to the result dialog.
        /// </summary>
        public readonly VariableContext<ItemContext> ResultEzVariableContext =
            new VariableContext<ItemContext>(null);

        public ItemContext Result
        {
            get { return ResultEzVariableContext.Value; }
            set { ResultEzVariableContext.Value = value; }
        }

        /// <summary>
        /// Null while no spec is loaded; the model's analytics read its Value when an upgrade
        /// starts.
        /// </summary>
        public readonly VariableContext<PriceContext> PriceEzVariableContext =
            new VariableContext<PriceContext>(null);

        public PriceContext Price
        {
            get { return PriceEzVariableContext.Value; }
            set { PriceEzVariableContext.Value = value; }
        }

        public void SelectItem()
        {
            Model.SelectItem();
        }

        /// <summary>
        /// Extra guard on the bound flag; the model still rechecks busy state, cost, substances and
        /// recipe itself.
        /// </summary>
        public void Upgrade()
        {
            if (CanUpgrade)
                Model.Upgrade();
        }

        public void SelectSalvage()
        {
            Model.SelectSalvage();
        }

        public void Back()
        {
            Model.Back();
        }

        /// <summary>
        /// Press and release bracket the window in which the model listens for swipes.
        /// </summary>
        public void Pressed()
        {
            Model.Pressed();
        }

        public void Released()
        {
            Model.Released();
        }

        public void GetMoreSubstances()
        {
            Model.GetMoreSubstances();
        }

        public void GetMoreMoney()
        {
            Model.GetMoreMoney();
        }

        public void SubstanceClicked()
        {
            Model.SubstanceClicked();
        }

        public void RecipeClicked()
        {
            Model.RecipeClicked();
        }
    }
}
