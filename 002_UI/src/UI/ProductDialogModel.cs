/*
 * Drives the product shop dialog. It filters the local player's products through a four-way
 * category selector, wraps each product in a cached ProductContext, and reveals them into the
 * bound list one at a time by coroutine. Show closes any open dialog, sets the selection, filter
 * and cancel callback, then shows. Preload fills the context cache once the player manager is
 * ready. Viewing or buying a product goes through the context events. A non-gacha purchase sets a
 * busy flag that blocks navigation until the purchase task completes. Player and bundle changes
 * refresh the dialog only while it is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Service;
using UnityEngine;

namespace UI
{
    public class ProductDialogModel : DialogModel
    {
        /// <summary>
        /// Minimum number of placeholder rows; each row holds PlaceholdersPerRow cells.
        /// </summary>
        public const int PlaceholderMinRows = 3;
        public const int PlaceholdersPerRow = 3;
        /// <summary>
        /// Extra wait, in seconds, before the reveal starts, applied only when the list was empty.
        /// </summary>
        public const float InitialRevealDelay = 0.5f;
        public const float DelayBetweenItems = 0.1f;

        public UIScrollView ProductScrollView;

        public static void Preload(GameObject prefab)
        {
            var dialog = DialogModel.Manager.Get(prefab) as ProductDialogModel;
            if (dialog == null)
            {
                return;
            }
            // Product contexts need the local player, so the cache is filled only after the player
            // manager reports ready.
            PersistentSingleton<PlayerManager>.Instance.WhenReady().ContinueWith(t  =>
            {
                dialog.Preload();
            });
        }

        public static bool Show(GameObject prefab, PlayerProduct product, ProductSelectCategoryFilter categoryFilter, Action<PlayerProduct> cancelAction = null)
        {
            // Only one dialog is shown at a time, so any current dialog is closed before this one
            // is set up.
            if (DialogModel.Manager.Showing)
            {
                DialogModel.Manager.Close();
            }
            var dialog = DialogModel.Manager.Get(prefab) as ProductDialogModel;
            if (dialog == null)
            {
                return false;
            }
            dialog.Configure(product, categoryFilter, cancelAction);
            return DialogModel.Manager.Show(dialog);
        }

        public ProductDialogViewModel ViewModel { get; set; }

        public override bool Visible
        {
            get { return Context.Visible; }
            set { Context.Visible = value; }
        }

        /// <summary>
        /// The tab checks depend on the filter order fixed by ProductSelectCategoryFilter: gacha,
        /// currency, items, packages.
        /// </summary>
        public bool IsInGachaTab
        {
            get { return _categoryFilter.Index == 0; }
        }

        public bool IsInCurrencyTab
        {
            get { return _categoryFilter.Index == 1; }
        }

        public bool IsInItemsTab
        {
            get { return _categoryFilter.Index == 2; }
        }

        public bool IsInPackagesTab
        {
            get { return _categoryFilter.Index == 3; }
        }

        protected IProductFilter Filter;

        private PlayerProduct _selected;

        private Action<PlayerProduct> _cancelAction;

        /// <summary>
        /// Keyed by product id and never pruned, so each product keeps a single context, with its
        /// handlers, for the whole life of the dialog.
        /// </summary>
        private readonly Dictionary<int, ProductContext> _productContexts = new Dictionary<int, ProductContext>();

        /// <summary>
        /// The products that passed the filter at the last UpdateProductContexts, in player order;
        /// the reveal and price refreshes iterate this list.
        /// </summary>
        private List<ProductContext> _currentContexts;

        private ProductSelectCategoryFilter _categoryFilter;

        private bool _busy;

        protected PlayerProduct Selected
        {
            get { return _selected; }
            // Deselects the old product's context before switching; UpdateSelectionContext then
            // marks the new one as selected and refreshes the bindings.
            set
            {
                if (_selected != null)
                {
                    GetProductContext(_selected).Selected = false;
                }
                _selected = value;
                UpdateSelectionContext();
            }
        }

        /// <summary>
        /// A single one-second wait, reused on every pass of the countdown refresh loop.
        /// </summary>
        private readonly WaitForSeconds _updateWait = new WaitForSeconds(1f);

        protected ProductDialogContext Context
        {
            // ProductDialogViewModel assigns itself in its Awake, and Context reads through it.
            get { return ViewModel.Context; }
        }

        private void Awake()
        {
            if (LCDManager.Enabled)
            {
                PersistentSingleton<LCDManager>.Instance.BundlesEvent += OnLCDBundlesChange;
            }
        }

        private void Start()
        {
            PersistentSingleton<PlayerManager>.Instance.PlayerChangeEvent += OnPlayerChange;
        }

        public override void Configure()
        {
        }

        /// <summary>
        /// The order matters. CleanupViewModel stops every coroutine, so the countdown loop has to
        /// be started last. The filter must also exist before UpdateViewModel runs its deferred
        /// UpdateContext.
        /// </summary>
        protected virtual void Configure(PlayerProduct product, ProductSelectCategoryFilter categoryFilter, Action<PlayerProduct> cancelAction)
        {
            _categoryFilter = categoryFilter;
            _cancelAction = cancelAction;

            Selected = product;
            // The group passes a product only if every member does; here the category selector is
            // the only member, so later Index changes take effect through it.
            Filter = new ProductGroupFilter(new IProductFilter[] { categoryFilter });
            CleanupViewModel();
            UpdateViewModel();
            ScrollToTop();
            // Substring(13) drops the first 13 characters of the current filter's name:
            // ProductFilterGacha becomes Gacha, so the dialog is named ProductGacha.
            Name = "Product" + categoryFilter.Name.Substring(13);
            StartCoroutine(UpdateProductTimesRoutine());
        }

        public void CloseButtonPressed()
        {
            Back();
        }

        /// <summary>
        /// Ignored during a purchase. Otherwise the cancel callback receives the product selected
        /// at that moment, and the revealed list is cleared.
        /// </summary>
        public override void Back()
        {
            if (_busy)
            {
                return;
            }
            base.Back();
            if (_cancelAction != null)
            {
                _cancelAction(_selected);
            }
            CleanupViewModel();
        }

        /// <summary>
        /// Unlike the tab buttons, cycling keeps the current scroll position.
        /// </summary>
        public void CycleTypeFilter()
        {
            if (_busy)
            {
                return;
            }
            _categoryFilter.Next();
            UpdateProductContexts();
        }

        public void SelectGachaProducts()
        {
            if (_busy)
            {
                return;
            }
            _categoryFilter.Index = 0;
            UpdateProductContexts();
            ScrollToTop();
        }

        public void SelectCurrencyProducts()
        {
            if (_busy)
            {
                return;
            }
            _categoryFilter.Index = 1;
            UpdateProductContexts();
            ScrollToTop();
        }

        public void SelectItemProducts()
        {
            if (_busy)
            {
                return;
            }
            _categoryFilter.Index = 2;
            UpdateProductContexts();
            ScrollToTop();
        }

        public void SelectPackageProducts()
        {
            if (_busy)
            {
                return;
            }
            _categoryFilter.Index = 3;
            UpdateProductContexts();
            ScrollToTop();
        }

        private void OnLCDBundlesChange()
        {
            if (!Visible)
            {
                return;
            }
            UpdateProductPrices();
        }

        private void OnPlayerChange(Player old, Player player)
        {
            if (!Visible)
            {
                return;
            }
            UpdatePlayerContext();
        }

        protected override void Show()
        {
            base.Show();
            ScrollToTop();
        }

        private void ScrollToTop()
        {
            SpringPanel.Begin(ProductScrollView.gameObject, new Vector2(0f, UnityEngine.Random.value), 8f);
        }

        private ProductContext GetProductContext(PlayerProduct product)
        {
            if (product == null)
            {
                return null;
            }
            var id = product.Id;
            // Contexts are created on demand, so the Viewed and Purchased handlers are attached
            // once per product id.
            if (!_productContexts.ContainsKey(id))
            {
                _productContexts[id] = CreateProductContext(product);
            }
            var context = _productContexts[id];
            // Cached contexts are refreshed on every lookup, so callers always get current product
            // data.
            context.UpdateProduct();
            return context;
        }

        private ProductContext CreateProductContext(PlayerProduct product)
        {
            var context = new ProductContext(product);
            context.Viewed += OnProductViewed;
            context.Purchased += OnProductPurchased;
            return context;
        }

        private void OnProductViewed(PlayerProduct product)
        {
            Selected = product;
            View(product);
        }

        private void OnProductPurchased(PlayerProduct product)
        {
            Selected = product;
            Purchase(product);
        }

        private void UpdateViewModel()
        {
            // UpdateContext waits until the character manager is ready, so it can run after
            // Configure has already returned.
            PersistentSingleton<CharacterManager>.Instance.WhenReady().ContinueWith(t =>
            {
                UpdateContext();
            });
        }

        private void CleanupViewModel()
        {
            Context.Products.Clear();
            // StopAllCoroutines stops both the reveal and the countdown loops on this component.
            StopAllCoroutines();
        }

        protected virtual void UpdateContext()
        {
            UpdateProductContexts();
            UpdatePlaceholderContexts();
            UpdateSelectionContext();
            UpdatePlayerContext();
        }

        protected virtual void Preload()
        {
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            foreach (var product in player.Products)
            {
                GetProductContext(product);
            }
        }

        protected virtual void UpdateProductContexts()
        {
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            // Goes through ShowFiltered so subclasses can change the rule.
            _currentContexts = player.Products.Where(ShowFiltered).Select(product => GetProductContext(product)).ToList();
            // Restarting by name makes a new reveal replace a running one instead of interleaving
            // with it; stopping by name only matches coroutines started by name.
            StopCoroutine("UpdateProductsRoutine");
            StartCoroutine("UpdateProductsRoutine");
            UpdateFiltersContext();
        }

        private void UpdateProductPrices()
        {
            foreach (var productContext in _currentContexts)
            {
                productContext.UpdatePrice();
            }
        }

        private IEnumerator UpdateProductsRoutine()
        {            
            // A reveal into an empty list first waits InitialRevealDelay. A tab switch clears the
            // list and starts adding at once. For example, 6 products revealed from empty: the
            // first appears at 0.5 s and the sixth at 0.5 + 5 × 0.1 = 1.0 s.
            var previous = Context.Products.Count;
            Context.Products.Clear();
            if (previous == 0)
            {
                yield return new WaitForSeconds(InitialRevealDelay);
            }
            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (var context in _currentContexts)
            {
                Context.Products.Add(context);
                yield return wait;
            }
        }

        protected virtual bool ShowFiltered(PlayerProduct product)
        {
            return Filter.Show(product);
        }

        protected virtual void UpdateFiltersContext()
        {
            Context.TypeFilterName = Localization.Get(_categoryFilter.Name);
            Context.TypeIndex = _categoryFilter.Index;
        }

        private void UpdatePlaceholderContexts()
        {
            // Row count is the larger of 3 and the product count divided by 5, rounded up; cells
            // are rows times 3. For example, 22 products give ceil(4.4) = 5 rows and 15 cells,
            // while 7 products give 3 rows and 9 cells.
            var max = Mathf.Max(PlaceholderMinRows, Mathf.CeilToInt(Context.Products.Count / 5f));
            var placeholders = new List<ProductPlaceholder>();
            for (var i = 0; i < max; ++i)
            {
                for (var j = 0; j < PlaceholdersPerRow; ++j)
                {
                    placeholders.Add(new ProductPlaceholder());
                }
            }
            Context.Placeholders.Set(placeholders);
        }

        protected virtual void UpdateSelectionContext()
        {
            // When nothing is selected, Context.Product is left unchanged and only HasSelected
            // changes.
            Context.HasSelected = Selected != null;
            if (Selected != null)
            {
                Context.Product = GetProductContext(Selected);
                Context.Product.Selected = true;
            }
            UpdateButtonsContext();
        }

        /// <summary>
        /// Empty hook that subclasses can use to set button state after each selection change.
        /// </summary>
        protected virtual void UpdateButtonsContext()
        {
        }

        private void UpdatePlayerContext()
        {
            // The key model ids are read from content constants on every call, each looked up with
            // 0 as the second argument.
            var commonKeyModelID = ContentManager.GetIntConstant("KEY_MODEL_ID_COMMON", 0);
            var standardKeyModelID = ContentManager.GetIntConstant("KEY_MODEL_ID_STANDARD", 0);
            var bestKeyModelID = ContentManager.GetIntConstant("KEY_MODEL_ID_BEST", 0);

            Context.SocialCurrency = CurrencyAmountContext.GetBalance(Proto.Currency.SOCIAL);
            Context.ArenaCurrency = CurrencyAmountContext.GetBalance(Proto.Currency.ARENA_TOKENS);
            Context.CommonKeys = new ItemModelQuantityContext(new Proto.ItemModelQuantity { modelId = commonKeyModelID }, true);
            Context.StandardKeys = new ItemModelQuantityContext(new Proto.ItemModelQuantity { modelId = standardKeyModelID }, true);
            Context.BestKeys = new ItemModelQuantityContext(new Proto.ItemModelQuantity { modelId = bestKeyModelID }, true);
            Context.QuantitiesVisible = IsInGachaTab || IsInItemsTab;
        }

        private void View(PlayerProduct product)
        {
            if (_busy)
            {
                return;
            }
            var context = GetProductContext(product);
            // For an unavailable product, the current dialog is closed and an alert is shown; this
            // dialog is shown again when the alert's button is pressed or the alert is cancelled.
            if (!context.Available)
            {
                DialogManager.Instance.Close();
                DialogManager.ButtonClicked += delegate(string button) { Show(); };
                DialogManager.Cancelled += delegate { Show(); };

                DialogManager.ShowLocalizedAlert("ProductUnavailableDialogTitle", "ProductUnavailableDialogMessage", "ProductUnavailableDialogOK");
                return;
            }
            // An available non-gacha product opens nothing here; only gacha products have their
            // own screen.
            if (product.Category == Proto.Product.Category.GACHA)
            {
                GachaScreenModel.Instance.Show(product, null);
            }
        }

        private void Purchase(PlayerProduct product)
        {
            if (_busy)
            {
                return;
            }
            // Gacha products are bought from their own screen, so buying one just opens that
            // screen through View.
            if (product.Category == Proto.Product.Category.GACHA)
            {
                View(product);
                return;
            }
            // Busy is set before the request and cleared when the task continues, whether it
            // succeeded or not. Only a success reloads the product list.
            SetBusy(true);
            PurchaseManager.Instance.Purchase(product).ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    UpdateProductContexts();
                }
            });
        }

        private void SetBusy(bool value)
        {
            Debug.Log("ProductDialogModel.SetBusy(): " + value);
            _busy = value;
            Context.Busy = value;
            Context.Blocked = value;
            // Also tells UIController that this dialog is busy; each true is paired with a false
            // from the purchase continuation.
            UIController.Instance.SetBusy(this, value);
        }

        private IEnumerator UpdateProductTimesRoutine()
        {
            yield return _updateWait;
            // Loops once a second while this dialog is current, refreshing times on the contexts
            // revealed so far. It ends by itself once another dialog becomes current.
            while (DialogManager.Instance.Current == this)
            {                
                foreach (var productContext in Context.Products.Items)
                {
                    productContext.UpdateTimes();
                }
                yield return _updateWait;
            }
        }
    }
}
