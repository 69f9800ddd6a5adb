/*
 * Drives a connecting indicator that shows whether the game is busy and a message naming why. On
 * Start the model sets the UI state to Loading and subscribes to change events from the service,
 * asset, product, scene, LCD and ad managers; every one of these events funnels into
 * UpdateConnecting, which recomputes both values from the managers' current state rather than from
 * the event arguments. ConnectingViewModel creates the bound context in Awake and links itself to
 * the model, which Start then relies on.
 */
using UnityEngine;
using EZData;
using Service;
using Assets;
using Foundation;

namespace UI {
    [RequireComponent(typeof(ConnectingViewModel))]
    public class ConnectingModel : UIModel, IConnectingModel {
        public ConnectingModel() : base() {
        }

        #region Context
        public ConnectingViewModel ViewModel { get; set; }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Visibility is refreshed once here and again on each later UI state change.
        /// </summary>
        protected override void Start() {
            base.Start();

            UIController.Instance.StateChangedEvent += OnGUIStateChanged;
            ViewModel.UpdateVisibility();

            UIController.Instance.SetState(UIState.Loading);

            ServiceManager.Instance.ActiveRequestCountChangeEvent += OnActiveCountChange;
            ServiceManager.Instance.ConnectedChangeEvent += OnConnectedChange;

            AssetManager.Instance.ActiveRequestCountChanged += OnActiveCountChange;

            ProductManager.Instance.ActivePurchasesCountChangeEvent += OnActiveCountChange;

            SceneManager.Instance.LoadLevelEvent += OnLoadLevel;

            LCDManager.Instance.BusyEvent += OnLcdBusyChange;
            AdManager.Instance.BusyEvent += OnAdBusyChange;

            // Initial computation, so the indicator is correct before any event fires.
            UpdateConnecting();
        }

        /// <summary>
        /// Unsubscribes only from managers whose HasExistingInstance is true, checking each one
        /// before touching its Instance.
        /// </summary>
        void OnDestroy() {
            if(ProductManager.HasExistingInstance) {
                ProductManager.Instance.ActivePurchasesCountChangeEvent -= OnActiveCountChange;
            }
            if(ServiceManager.HasExistingInstance) {
                ServiceManager.Instance.ActiveRequestCountChangeEvent -= OnActiveCountChange;
                ServiceManager.Instance.ConnectedChangeEvent -= OnConnectedChange;
            }
            if(LCDManager.HasExistingInstance) {
                LCDManager.Instance.BusyEvent -= OnLcdBusyChange;
            }
            if(AdManager.HasExistingInstance) {
                AdManager.Instance.BusyEvent -= OnAdBusyChange;
            }
        }
        #endregion
        
        #region UI
        private void OnGUIStateChanged(UIController controller) {
            ViewModel.UpdateVisibility();
        }
        #endregion
        #region Activity
        /// <summary>
        /// Shared by the request, asset and purchase counters; the old and new values are ignored
        /// because UpdateConnecting reads all counters again.
        /// </summary>
        private void OnActiveCountChange(int oldValue, int newValue) {
            UpdateConnecting();
        }

        private void OnConnectedChange(bool value) {
            UpdateConnecting();
        }

        private void OnLoadLevel(string level) {
            UpdateConnecting();
        }

        private void OnLcdBusyChange(bool busy) {
            UpdateConnecting();
        }

        private void OnAdBusyChange(bool busy) {
            UpdateConnecting();
        }

        /// <summary>
        /// Busy is true when any of the three counters is above zero or the LCD or ad flag is set;
        /// being disconnected alone does not set it. The message follows a fixed priority: not
        /// connected, level loading, purchases, server requests, assets, LCD, ad. Example:
        /// connected with 1 server request and 3 asset loads shows ConnectingToServer. When none
        /// applies, the previous message is kept.
        /// </summary>
        private void UpdateConnecting() {
            bool connected = ServiceManager.Instance.Connected;
            int activeRequestCount = ServiceManager.Instance.ActiveRequestCount;
            int activeAssetCount = AssetManager.Instance.ActiveRequestCount;
            int activePurchases = ProductManager.Instance.ActivePurchasesCount;
            bool lcdBusy = LCDManager.Instance.Busy;
            bool adBusy = AdManager.Instance.Busy;
            ViewModel.Context.Busy = activeRequestCount > 0 || activeAssetCount > 0 || activePurchases > 0 || lcdBusy || adBusy;
            
            if(!connected) {
                ViewModel.Context.Message = Localization.Get("ConnectingNotConnected");
            } else if(SceneManager.Instance.Loading) {
                ViewModel.Context.Message = Localization.Get("ConnectingLoadingLevel");
            } else if (activePurchases > 0) {
                ViewModel.Context.Message = Localization.Get("ConnectingPurchasing");
            } else if(activeRequestCount > 0) {
                ViewModel.Context.Message = Localization.Get("ConnectingToServer");
            } else if(activeAssetCount > 0) {
                ViewModel.Context.Message = Localization.Get("ConnectingLoadingAssets");
            } else if(lcdBusy) {
                ViewModel.Context.Message = Localization.Get("ConnectingLcdBusy");
            } else if(adBusy) {
                ViewModel.Context.Message = Localization.Get("ConnectingAdBusy");
            }
        }
        #endregion
    }

    public class ConnectingContext : UIRootContext {
        public IConnectingModel Model;
        public ConnectingContext(IConnectingModel model) {
            Model = model;
        }
        
        #region Busy Property
        private readonly Property<bool> _privateBusyProperty = new Property<bool>();
        
        public Property<bool> BusyProperty {
            get { return _privateBusyProperty; }
        }
        
        public bool Busy {
            get { return BusyProperty.GetValue(); }
            set { BusyProperty.SetValue(value); }
        }
        #endregion        
                
        #region Message Property
        private readonly Property<string> _privateMessageProperty = new Property<string>();
        
        public Property<string> MessageProperty {
            get { return _privateMessageProperty; }
        }
        
        public string Message {
            get { return MessageProperty.GetValue(); }
            set { MessageProperty.SetValue(value); }
        }
        #endregion   
    }

    public class ConnectingViewModel : UIViewModel {
        public ConnectingModel Model;
        public ConnectingViewModel() : base() {
        }

        #region Context
        public ConnectingContext Context {
            get { return (ConnectingContext)context; }
        }

        /// <summary>
        /// Returns true regardless of UI state.
        /// </summary>
        public override bool IsCurrent {
            get { return true; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Creates the context before giving it to View and linking the model, whose Start uses
        /// ViewModel.
        /// </summary>
        void Awake() {
            context = new ConnectingContext(Model);
            View.SetContext(context);
            Model.ViewModel = this;
        }
        #endregion
    }
}
