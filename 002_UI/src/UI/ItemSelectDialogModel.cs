/*
 * Runs an abstract dialog that lists the local player's items, filtered and sorted, and lets the
 * user pick one item or several. A caller passes a starting selection and two callbacks to a
 * Configure overload. Show rebuilds the item list. The OK path and the back path each hand the
 * current selection list to their matching callback. Item contexts are cached by item data id and
 * shared by the list, the selection and the details view. A coroutine reveals list entries one by
 * one before loading icons. The bindable ItemSelectDialogContext, reached through the view model,
 * forwards presses from the view back into this model.
 */
using LCD;
using Proto;
using Service;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Item = Service.Item;

namespace UI
{
    /// <summary>
    /// Subclasses must supply UpdateFiltersContext. Unless a subclass overrides ShowFiltered,
    /// Filter must be set before the list is built, since ShowFiltered calls Filter.Show for every
    /// item.
    /// </summary>
    public abstract class ItemSelectDialogModel : DialogModel
    {
        /// <summary>
        /// Assigned by ItemSelectDialogViewModel.Awake. Context and Visible both read through it,
        /// so neither works before that Awake has run.
        /// </summary>
        public ItemSelectDialogViewModel ViewModel { get; set; }
        /// <summary>
        /// Forwards to the bound context so the view sees every visibility change.
        /// </summary>
        public override bool Visible { get { return Context.Visible; } set { Context.Visible = value; } }

        public GameObject ItemInfoDialog;
        /// <summary>
        /// Its panel is made non-static while the reveal coroutine changes entries and is made
        /// static again when the coroutine ends.
        /// </summary>
        public UIScrollView ItemScrollView;

        // Constants.

        public const int PlaceholderMinRows = 4;
        /// <summary>
        /// Placeholders are added a whole row at a time; UpdatePlaceholderContexts works out the
        /// row count.
        /// </summary>
        public const int PlaceholdersPerRow = 5;

        public const int RevealMaxCount = 30;  // If there are more items than this, then we don't animate the reveal process, in order to keep you sane.

        public const float InitialRevealDelay = 0.5f;
        /// <summary>
        /// Seconds waited after each of the first revealed entries in UpdateItemsRoutine.
        /// </summary>
        public const float DelayBetweenItems = 0.05f;
        /// <summary>
        /// Used twice: before the first entry when the bound list was empty, and as a pause once
        /// the count reaches RevealMaxCount.
        /// </summary>
        public const float DelayBeforeRevealingAll = 0.5f;
        /// <summary>
        /// Pause after icon loading before the panel is made static again.
        /// </summary>
        public const float DelayBeforeMakingStatic = 0.5f;
        /// <summary>
        /// Pause after each icon load request, so icons are requested one at a time.
        /// </summary>
        public const float DelayBetweenIconLoads = 0.5f;

        // Properties.

        protected ItemSelectDialogContext Context { get { return ViewModel.Context; } }

        /// <summary>
        /// In single-select mode the old pick is dropped first, so a new value replaces it. In
        /// either mode, assigning null clears the whole selection, including every multiselect
        /// entry. A non-null value goes through AddToSelection, which makes it the newest entry.
        /// </summary>
        protected Item Selected {
            get { return _selected; }
            set {
                if (!Multiselect) {
                    RemoveFromSelection(_selected);
                }
                if (value != null) {
                    AddToSelection(value);
                } else {
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Order matters: when the current pick is removed, the last entry becomes the new pick.
        /// </summary>
        protected List<Item> SelectedItems { get { return _selectedItems; } }

        /// <summary>
        /// Set only by Configure; the single-item overload passes false.
        /// </summary>
        protected bool Multiselect { get; private set; }

        // Fields.

        protected IItemFilter Filter;

        /// <summary>
        /// Holds items compared by Id; AddToSelection keeps at most one entry per Id.
        /// </summary>
        readonly List<Item> _selectedItems = new List<Item>();
        /// <summary>
        /// Keyed by item.Data.id, so items with equal data ids share one context. Emptied when the
        /// localization language changes.
        /// </summary>
        readonly Dictionary<string, ItemContext> _itemContextCache = new Dictionary<string, ItemContext>();

        /// <summary>
        /// Last item of the configured selection; GetItemContext marks any context whose item has
        /// the same Id as Highlighted.
        /// </summary>
        Item _initialItem;
        /// <summary>
        /// Current pick, kept in step with _selectedItems by the add, remove and clear helpers.
        /// </summary>
        Item _selected;

        System.Action<List<Item>> _action;
        System.Action<List<Item>> _cancelAction;

        /// <summary>
        /// Filtered and sorted list built by UpdateItemContexts and walked by the reveal coroutine.
        /// </summary>
        List<ItemContext> _itemContexts;

        /// <summary>
        /// Language in use when the cache was last filled; a mismatch empties the cache.
        /// </summary>
        string _language;

        // Public API.

        public void CloseButtonPressed()
        {
            Back();
        }

        /// <summary>
        /// The cancel callback runs after base.Back and receives the live selection list itself.
        /// CleanupViewModel then empties the bound list, so the next reveal starts with its
        /// empty-list pause.
        /// </summary>
        public override void Back()
        {
            base.Back();

            if (_cancelAction != null) {
                _cancelAction(_selectedItems);
            }

            CleanupViewModel();
        }

        /// <summary>
        /// Passes the live selection list to the confirm callback; that list may be empty.
        /// </summary>
        public void MainButtonPressed()
        {
            SignalClicked("OK");

            if (_action != null) {
                _action(_selectedItems);
            }
        }

        /// <summary>
        /// Does nothing when there is no current pick. Both callbacks of the info dialog call Show,
        /// which rebuilds the list and restarts the reveal.
        /// </summary>
        public void DetailsButtonPressed()
        {
            if (Selected != null) {
                ItemInfoDialogModel.Show(
                    ItemInfoDialog,
                    GetItemContext(Selected),
                    false,
                    item => Show(),
                    item => Show()
                );
            }
        }

        /// <summary>
        /// Left empty; setup goes through the protected Configure overloads.
        /// </summary>
        public override void Configure()
        {
        }

        /// <summary>
        /// Single-item form. The item is wrapped in a one-element list, or an empty list for null.
        /// Each callback is adapted to receive the first list entry, or null when the list is
        /// empty, and multiselect is off.
        /// </summary>
        protected virtual void Configure(Item item, System.Action<Item> action, System.Action<Item> cancelAction)
        {
            Configure(
                item != null ? new List<Item>() { item } : new List<Item>(),
                items => ApplyActionToFirstItem(items, action),
                items => ApplyActionToFirstItem(items, cancelAction),
                false
            );
        }

        /// <summary>
        /// Order matters: the selection and the mode are stored before Selected is assigned,
        /// because the setter reads Multiselect and adds to the list. Example: a selection of A, B,
        /// C in multiselect makes C both the initial and the current item, with all three still
        /// selected.
        /// </summary>
        protected virtual void Configure(List<Item> selection, System.Action<List<Item>> action, System.Action<List<Item>> cancelAction, bool multiselect = true)
        {
            // Initializers.

            Item initialItem = null;

            var count = selection != null ? selection.Count : 0;

            if (selection != null && count > 0) {
                initialItem = selection[count - 1];
            }

            // Initialize.

            _initialItem = initialItem;

            _action = action;
            _cancelAction = cancelAction;

            _selectedItems.Clear();
            if (selection != null) {
                _selectedItems.AddRange(selection);
            }

            Multiselect = multiselect;

            Selected = initialItem;

            UpdateViewModel();
        }

        /// <summary>
        /// The item contexts are rebuilt before every show, so changes to the player's items, the
        /// filter or the language are picked up.
        /// </summary>
        protected override void Show()
        {
            UpdateItemContexts();

            base.Show();
        }

        // Helpers.

        static void ApplyActionToFirstItem(IList<Item> items, System.Action<Item> action)
        {
            Item item = null;

            if (items != null && items.Count > 0) {
                item = items[0];
            }

            if (action != null) {
                action(item);
            }
        }

        /// <summary>
        /// Emptying the bound list and stopping the coroutines halts any reveal or icon loading
        /// still in progress.
        /// </summary>
        void CleanupViewModel()
        {
            Context.Items.Clear();
            StopAllCoroutines();
        }

        /// <summary>
        /// Returns null for a null item. Highlighted is recomputed on every lookup, because a
        /// cached context outlives the configuration that set _initialItem.
        /// </summary>
        ItemContext GetItemContext(Item item)
        {
            if (item == null) {
                return null;
            }

            // Cache the item contexts by item id.
            //
            if (!_itemContextCache.ContainsKey(item.Data.id)) {
                _itemContextCache[item.Data.id] = CreateItemContext(item);
            }

            var itemContext = _itemContextCache[item.Data.id];

            itemContext.Highlighted = _initialItem != null && Equals(item.Id, _initialItem.Id);

            return itemContext;
        }

        /// <summary>
        /// Every new context reports its clicks to OnItemClicked.
        /// </summary>
        ItemContext CreateItemContext(Item item)
        {
            var itemContext = new ItemContext(item, true);
            itemContext.Clicked += OnItemClicked;
            return itemContext;
        }

        /// <summary>
        /// In multiselect, a click toggles the item in or out. In single select, a click replaces
        /// the pick; a click on the current pick (the same reference) changes nothing.
        /// </summary>
        void OnItemClicked(ItemContext itemContext, Item item)
        {
            if (Multiselect) {
                if (IsSelected(item)) {
                    RemoveFromSelection(item);
                } else {
                    AddToSelection(item);
                    Selected = item;
                }
            } else {
                if (Selected != item) {
                    Selected = item;
                }
            }
        }

        // Update logic.

        void UpdateViewModel()
        {
            UpdateItemContexts();
            UpdateSelectionContext();
        }

        protected virtual void UpdateItemContexts()
        {
            // A language change drops every cached context so they are created again. Otherwise
            // the cached contexts are refreshed in place with UpdateItem.
            if (_language != Localization.language) {
                _itemContextCache.Clear();
            }

            _language = Localization.language;

            foreach (var context in _itemContextCache.Values) {
                context.UpdateItem();
            }

            // Contexts come from the cache, so the same context object is reused across rebuilds.
            _itemContexts = SortedItemContexts(
                PersistentSingleton<PlayerManager>.Instance.LocalPlayer.Items
                    .Where(ShowFiltered)
                    .Select(item => GetItemContext(item))
            ).ToList();

            // Matching by Id lets items kept from an earlier selection still mark their contexts.
            foreach (var context in _itemContexts) {
                context.Selected = _selectedItems.Exists(item => item.Id == context.Item.Id);
            }

            // A reveal still running is stopped before a new one starts, so two routines never add
            // to Context.Items at once.
            StopAllCoroutines();

            StartCoroutine(UpdateItemsRoutine());

            UpdateFiltersContext();

            UpdatePlaceholderContexts();

            ScrollToTop();
        }

        /// <summary>
        /// Worked example with 100 items. The entries at counts 0 to 30 each wait
        /// DelayBetweenItems, and the one at count 30 first waits DelayBeforeRevealingAll. From
        /// count 31 on, the post-increment test skips the wait, so the other 69 appear in the same
        /// frame.
        /// </summary>
        IEnumerator UpdateItemsRoutine()
        {
            var panel = ItemScrollView.panel;
            panel.widgetsAreStatic = false;

            var previous = Context.Items.Count;
            Context.Items.Clear();

            // An empty bound list means a first show or a show after cleanup, so the whole reveal
            // starts after a pause.
            if (previous == 0) {
                yield return new WaitForSeconds(DelayBeforeRevealingAll);
            }

            var wait = new WaitForSeconds(DelayBetweenItems);

            var count = 0;

            foreach (var context in _itemContexts) {
                Context.Items.Add(context);

                if (count == RevealMaxCount) {
                    yield return new WaitForSeconds(DelayBeforeRevealingAll);
                }

                if (count++ > RevealMaxCount) {
                    continue;
                }

                yield return wait;
            }

            // Only contexts without an icon are loaded; the others are skipped without waiting.
            wait = new WaitForSeconds(DelayBetweenIconLoads);

            foreach (var context in _itemContexts) {
                if (context.Icon != null) {
                    continue;
                }

                context.LoadIcon();

                yield return wait;
            }

            yield return new WaitForSeconds(DelayBeforeMakingStatic);

            ItemScrollView.panel.widgetsAreStatic = true;
        }

        protected abstract void UpdateFiltersContext();

        /// <summary>
        /// Sorts by highest rarity, then highest rating, then type and Id ascending. The final Id
        /// key fixes the order among ties, so it is the same on every rebuild.
        /// </summary>
        protected virtual IOrderedEnumerable<ItemContext> SortedItemContexts(IEnumerable<ItemContext> items)
        {
            return items.OrderByDescending(item => item.Rarity)
                        .ThenByDescending(item => item.Rating)
                        .ThenBy(item => item.Item.Model.type)
                        .ThenBy(item => item.Item.Id);
        }

        protected virtual bool ShowFiltered(Item item)
        {
            return Filter.Show(item);
        }

        /// <summary>
        /// Example: 12 items give ceil(2.4) = 3 rows, raised to the minimum of 4, so 20
        /// placeholders. 23 items give 5 rows, so 25 placeholders.
        /// </summary>
        void UpdatePlaceholderContexts()
        {
            // Stock a minimum amount of placeholders. If the contents grow
            // beyond that amount, add new placeholders back up to the nearest
            // multiple of PlaceholdersPerRow.

            var count = Mathf.Max(PlaceholderMinRows, Mathf.CeilToInt(_itemContexts.Count / (float)PlaceholdersPerRow));

            // Lists longer than RevealMaxCount get no placeholders at all.
            if (_itemContexts.Count > RevealMaxCount) {
                count = 0;
            }

            var placeholders = new List<ItemPlaceholder>();

            for (var i = 0; i < count; ++i) {
                for (var j = 0; j < PlaceholdersPerRow; ++j) {
                    placeholders.Add(new ItemPlaceholder());
                }
            }

            Context.Placeholders.Set(placeholders);
        }

        /// <summary>
        /// Matches by Id, not by reference.
        /// </summary>
        bool IsSelected(Item item)
        {
            return item != null && _selectedItems.Exists(selected => selected.Id == item.Id);
        }

        /// <summary>
        /// Re-adding an item that is already present moves it to the end, making it the newest
        /// entry and the current pick.
        /// </summary>
        void AddToSelection(Item item)
        {
            if (item == null) {
                return;
            }

            _selectedItems.RemoveAll(selected => selected.Id == item.Id);
            _selectedItems.Add(item);
            GetItemContext(item).Selected = true;

            _selected = item;

            UpdateSelectionContext();
        }

        /// <summary>
        /// If the removed item was the current pick, the pick falls back to the most recently added
        /// remaining item, or null when none remain. Example: removing C from A, B, C makes B
        /// current.
        /// </summary>
        void RemoveFromSelection(Item item)
        {
            if (item == null) {
                return;
            }

            _selectedItems.RemoveAll(selected => selected.Id == item.Id);
            GetItemContext(item).Selected = false;

            if (_selected != null && item.Id == _selected.Id) {
                var count = _selectedItems.Count;

                _selected = count > 0 ? _selectedItems[count - 1] : null;
            }

            UpdateSelectionContext();
        }

        /// <summary>
        /// Unmarks each selected context before emptying the list.
        /// </summary>
        void ClearSelection()
        {
            foreach (var item in _selectedItems) {
                GetItemContext(item).Selected = false;
            }

            _selectedItems.Clear();
            _selected = null;

            UpdateSelectionContext();
        }

        /// <summary>
        /// With no pick, Context.Item keeps its previous value and only HasSelected turns false.
        /// </summary>
        protected virtual void UpdateSelectionContext()
        {
            Context.HasSelected = Selected != null;

            if (Selected != null) {
                Context.Item = GetItemContext(Selected);
            }

            UpdateButtonsContext();
        }

        /// <summary>
        /// Upgrade and salvage both require crafting to be unlocked; salvage also needs equipment
        /// that is not equipped.
        /// </summary>
        protected virtual void UpdateButtonsContext()
        {
            Context.MainButtonLabel = Localization.Get("ItemSelectDialogOK");
            Context.MainButtonEnabled = true;
            Context.DetailsButtonEnabled = Selected != null;

            var craftingUnlocked = PersistentSingleton<PlayerManager>.Instance.LocalPlayer.CraftingUnlocked;

            Context.CanUpgrade = craftingUnlocked && Selected != null && Selected.IsUpgradeable;
            Context.CanSalvage = craftingUnlocked && Selected != null && Selected.IsEquipment && !Selected.Equipped;
        }

        void ScrollToTop()
        {
            SpringPanel.Begin(ItemScrollView.gameObject, new Vector2(0.0f, UnityEngine.Random.value), 8.0f);
        }
    }

    // Contexts.

    public class ItemSelectDialogContext : EZData.Context
    {
        /// <summary>
        /// Created by the view model, which passes in the model that receives view events.
        /// </summary>
        public ItemSelectDialogContext(ItemSelectDialogModel model)
        {
            Model = model;
        }

        public ItemSelectDialogModel Model { get; private set; }

        // View model API.

        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        /// <summary>
        /// Presses are ignored while the matching enabled flag is false, so the model only receives
        /// presses of enabled buttons.
        /// </summary>
        public void MainButtonPressed()
        {
            if (MainButtonEnabled) {
                Model.MainButtonPressed();
            }
        }

        public void DetailsButtonPressed()
        {
            if (DetailsButtonEnabled) {
                Model.DetailsButtonPressed();
            }
        }

        public void Back()
        {
            Model.Back();
        }

        // Data.

        readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();

        public EZData.Property<bool> VisibleProperty {
            get {
                return _privateVisibleProperty;
            }
        }

        public bool Visible {
            get {
                return VisibleProperty.GetValue();
            }
            set {
                VisibleProperty.SetValue(value);
            }
        }

        readonly EZData.Property<string> _privateMainButtonLabelProperty = new EZData.Property<string>();

        public EZData.Property<string> MainButtonLabelProperty {
            get {
                return _privateMainButtonLabelProperty;
            }
        }

        public string MainButtonLabel {
            get {
                return MainButtonLabelProperty.GetValue();
            }
            set {
                MainButtonLabelProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateMainButtonEnabledProperty = new EZData.Property<bool>();

        public EZData.Property<bool> MainButtonEnabledProperty {
            get {
                return _privateMainButtonEnabledProperty;
            }
        }

        public bool MainButtonEnabled {
            get {
                return MainButtonEnabledProperty.GetValue();
            }
            set {
                MainButtonEnabledProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateDetailsButtonEnabledProperty = new EZData.Property<bool>();

        public EZData.Property<bool> DetailsButtonEnabledProperty {
            get {
                return _privateDetailsButtonEnabledProperty;
            }
        }

        public bool DetailsButtonEnabled {
            get {
                return DetailsButtonEnabledProperty.GetValue();
            }
            set {
                DetailsButtonEnabledProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateCanUpgradeProperty = new EZData.Property<bool>();

        public EZData.Property<bool> CanUpgradeProperty {
            get {
                return _privateCanUpgradeProperty;
            }
        }

        public bool CanUpgrade {
            get {
                return CanUpgradeProperty.GetValue();
            }
            set {
                CanUpgradeProperty.SetValue(value);
            }
        }

        readonly EZData.Property<bool> _privateCanSalvageProperty = new EZData.Property<bool>();

        public EZData.Property<bool> CanSalvageProperty {
            get {
                return _privateCanSalvageProperty;
            }
        }

        public bool CanSalvage {
            get {
                return CanSalvageProperty.GetValue();
            }
            set {
                CanSalvageProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Filled step by step by the model's reveal coroutine and cleared on Back.
        /// </summary>
        readonly EZData.Collection<ItemContext> _privateItems = new EZData.Collection<ItemContext>(false);

        public EZData.Collection<ItemContext> Items {
            get {
                return _privateItems;
            }
        }

        /// <summary>
        /// Replaced as a whole by UpdatePlaceholderContexts.
        /// </summary>
        readonly EZData.Collection<ItemPlaceholder> _privatePlaceholders = new EZData.Collection<ItemPlaceholder>(false);

        public EZData.Collection<ItemPlaceholder> Placeholders {
            get {
                return _privatePlaceholders;
            }
        }

        /// <summary>
        /// Set by UpdateSelectionContext to the context of the current pick.
        /// </summary>
        public readonly EZData.VariableContext<ItemContext> ItemEzVariableContext = new EZData.VariableContext<ItemContext>(null);

        public ItemContext Item {
            get {
                return ItemEzVariableContext.Value;
            }
            set {
                ItemEzVariableContext.Value = value;
            }
        }

        readonly EZData.Property<bool> _privateHasSelectedProperty = new EZData.Property<bool>();

        public EZData.Property<bool> HasSelectedProperty {
            get {
                return _privateHasSelectedProperty;
            }
        }

        public bool HasSelected {
            get {
                return HasSelectedProperty.GetValue();
            }
            set {
                HasSelectedProperty.SetValue(value);
            }
        }
    }

    /// <summary>
    /// Carries no data; UpdatePlaceholderContexts creates these only to fill rows.
    /// </summary>
    public class ItemPlaceholder : EZData.Context
    {
    }
}
