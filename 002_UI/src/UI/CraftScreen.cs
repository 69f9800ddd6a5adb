/*
 * Craft screen that routes to the upgrade or salvage screens by button or by horizontal swipe. The
 * model sets a static Instance and keeps visibility in step with UI state changes, while the view
 * model tags itself with the Craft state in Awake and links itself to the model. Swipes are only
 * listened for between Pressed and Released.
 */
using UnityEngine;
using Service;
using EZData;
using Proto;

namespace UI {
    [RequireComponent(typeof(CraftScreenViewModel))]
    public class CraftScreenModel : MainScreenModel, ICraftScreenModel {
        public CraftScreenModel() : base() {
        }

        #region Audio
        public AudioClip SwipeSound;
        #endregion

        #region Context
        public CraftScreenViewModel ViewModel { get; set; }
        
        protected override bool IsCurrent {
            get { return ViewModel.IsCurrent; }
        }
        
        private CraftScreenContext Context {
            get { return ViewModel.Context; }
        }
        #endregion
        
        #region MonoBehaviour
        /// <summary>
        /// Set in Start, so it is null until a model has started, and a later start replaces it.
        /// </summary>
        public static CraftScreenModel Instance { get; private set; }
        protected override void Start() {
            base.Start();
            Instance = this;
            UIController.Instance.StateChangedEvent += OnGUIStateChanged;
            ViewModel.UpdateVisibility();
        }
        #endregion

        #region UI
        private void OnGUIStateChanged(UIController controller) {
            ViewModel.UpdateVisibility();
        }
        
        /// <summary>
        /// Ignored unless this screen is current; a right swipe goes to upgrade and a left swipe to
        /// salvage, each with the swipe sound, and other directions do nothing.
        /// </summary>
        private void OnSwipe(SwipeDirection direction, Vector2 position) {
            if (!ViewModel.IsCurrent) {
                return;
            }
            
            if (direction == SwipeDirection.Right) {
                NGUITools.PlaySound(SwipeSound);
                SelectUpgrade();
            }
            else if (direction == SwipeDirection.Left) {
                NGUITools.PlaySound(SwipeSound);
                SelectSalvage();
            }
        }
        #endregion

        #region Buttons
        public void SelectUpgrade() {
            UIController.Instance.SetState(UIState.Upgrade);
        }
        
        public void SelectSalvage() {
            UIController.Instance.SetState(UIState.Salvage);
        }
        
        /// <summary>
        /// Adds the swipe handler; Released must be called to remove it, since each Pressed adds
        /// another subscription.
        /// </summary>
        public void Pressed() {
            SwipeInput.Instance.SwipeEvent += OnSwipe;
        }
        
        public void Released() {
            SwipeInput.Instance.SwipeEvent -= OnSwipe;
        }
        #endregion
    }

    public class CraftScreenContext : UIRootContext {
        public ICraftScreenModel Model;
        public CraftScreenContext(ICraftScreenModel model) {
            Model = model;
        }
        
        #region Actions
        public void SelectUpgrade() {
            Model.SelectUpgrade();
        }
        
        public void SelectSalvage() {
            Model.SelectSalvage();
        }
        
        public void Pressed() {
            Model.Pressed();
        }
        
        public void Released() {
            Model.Released();
        }
        #endregion
    }

    public class CraftScreenViewModel : UIViewModel {
        public CraftScreenModel Model;
        public CraftScreenViewModel() : base() {
        }

        #region Context
        public CraftScreenContext Context {
            get { return (CraftScreenContext)context; }
        }
        #endregion
 
        #region Initialization
        void Awake() {
            // Marks this view model with UIState.Craft before building the context and linking the
            // model.
            state = UIState.Craft;
            context = new CraftScreenContext(Model);
            View.SetContext(context);
            Model.ViewModel = this;
        }
        #endregion
    }
}
