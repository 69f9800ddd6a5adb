/*
 * Logic for the arena hub screen. At Start it subscribes to UI state changes and syncs its
 * visibility. On each change it updates visibility, then either refreshes the screen (when Arena
 * is current) or removes its back handler. A refresh registers a back handler that returns Home,
 * loads any missing backdrop textures asynchronously, and sets the unseen ranked and unranked
 * counters. ArenaScreenViewModel assigns ViewModel in its Awake, and both IsCurrent and Context
 * depend on it.
 */
using Foundation;
using Proto;
using Service;
using System.Linq;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
    /// <summary>
    /// Arena screen model.
    /// </summary>
    public class ArenaScreenModel : MainScreenModel, IArenaScreenModel
    {
        //---------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------
        #region Properties
        
        /// <summary>
        /// View model class instance.
        /// </summary>
        public ArenaScreenViewModel ViewModel { get; set; }

        /// <summary>
        /// Gets a value indicating whether this screen is current.
        /// </summary>
        protected override bool IsCurrent
        {
            // Current-ness is decided by the view model, which knows its own UI state.
            get
            {
                return ViewModel.IsCurrent;
            }
        }
        
        #endregion
        
        //---------------------------------------------------------------------
        // Private Properties
        //--------------------------------------------------------------------- 
        
        #region Private Properties
        
        private ArenaScreenContext Context
        {
            get
            {
                // Context is reached through ViewModel, so it is unavailable until
                // ArenaScreenViewModel.Awake has assigned ViewModel.
                return ViewModel.Context;
            }
        }
        
        #endregion

        //---------------------------------------------------------------------
        // Init
        //---------------------------------------------------------------------
        #region Init
        protected override void Start()
        {
            // Base start-up runs first; the subscription then catches later changes, and the
            // explicit UpdateVisibility syncs with the state already active before any change
            // event arrives.
            base.Start();
            Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
            ViewModel.UpdateVisibility();
        }

        #endregion
        
        //---------------------------------------------------------------------
        // Event Handlers
        //---------------------------------------------------------------------
        #region Event Handlers
        #region gui state

        private void OnGuiStateChanged(UIController controller)
        {
            // Visibility is updated on every state change, whether or not this screen is current.
            ViewModel.UpdateVisibility();
            
            if (ViewModel.IsCurrent)
            {
                UpdateViewModel();
            }
            else
            {
                // Leaving the arena state removes the custom back handler, so back presses
                // elsewhere no longer go Home through this screen.
                CleanupViewModel();
            }
        }
        #endregion
        #endregion
        
        //---------------------------------------------------------------------
        // Public Interface
        //---------------------------------------------------------------------
        #region Public Interface
        #region methods

        public void Back()
        {
            Singleton<UIController>.Instance.SetState(UIState.Home);
        }

        public void ShowLeaders()
        {
            Singleton<UIController>.Instance.SetState(UIState.Leaders);
        }

        public void ShowRanked()
        {
            Singleton<UIController>.Instance.SetState(UIState.Ranked);
        }

        public void ShowUnranked()
        {
            Singleton<UIController>.Instance.SetState(UIState.Unranked);
        }

        public void ShowComingSoon()
        {
            DialogManager.ShowLocalizedAlert("ArenaComingSoonDialogTitle",
                                             "ArenaComingSoonDialogMessage",
                                             "ArenaComingSoonDialogOK");
        }

        #endregion methods
        #endregion Public Interface



        //---------------------------------------------------------------------
        // Private Interface
        //---------------------------------------------------------------------
        #region Private Interface
        
        /// <summary>
        /// Updates the view model.
        /// </summary>
        private void UpdateViewModel()
        {
            // While the arena screen is current, the back action is routed to OnCustomBack.
            Singleton<UIController>.Instance.AddBackHandler(OnCustomBack);
            
            UpdateCardBackdrops();
            UpdateUnseenContext();
        }

        /// <summary>
        /// Cleanup the view model.
        /// </summary>
        private void CleanupViewModel()
        {
            Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);
        }
        
        /// <summary>
        /// Back handler.
        /// </summary>
        /// <param name="controller">GUI controller.</param>
        private bool OnCustomBack(UIController controller)
        {
            // Always returns true after switching to Home.
            Back();
            return true;
        }
        
        /// <summary>
        /// Updates the card backdrops.
        /// </summary>
        private void UpdateCardBackdrops()
        {
            // Each asset path comes from a content constant, with the prefab path shown used as
            // the default.
            string leadersBackdrop = ContentManager.GetStringConstant("ARENA_LEADERS_BACKDROP", "Arena/Prefabs/ArenaButtonLeaders.prefab");        
            string rankedBackdrop = ContentManager.GetStringConstant("ARENA_RANKED_BACKDROP", "Arena/Prefabs/ArenaButtonRanked.prefab");
            string unrankedBackdrop = ContentManager.GetStringConstant("ARENA_UNRANKED_BACKDROP", "Arena/Prefabs/ArenaButtonUnranked.prefab");
            string comingSoonBackdrop = ContentManager.GetStringConstant("ARENA_COMINGSOON_BACKDROP", "Arena/Prefabs/ArenaButtonComingSoon.prefab");

            // Each of the four loads runs asynchronously and only for a still-empty slot; its
            // continuation copies the loaded ItemIcon's Icon texture into the context.
            if (Context.LeadersBackdrop == null)
            {
                Assets.AssetManager.LoadAs<ItemIcon>(leadersBackdrop).ContinueWith(t =>
                {
                    Texture2D texture = t.Result.Icon;
                    Context.LeadersBackdrop = texture;
                    return texture;
                });
            }

            if (Context.RankedBackdrop == null)
            {
                Assets.AssetManager.LoadAs<ItemIcon>(rankedBackdrop).ContinueWith(t =>
                {
                    Texture2D texture = t.Result.Icon;
                    Context.RankedBackdrop = texture;
                    return texture;
                });
            }

            if (Context.UnrankedBackdrop == null)
            {
                Assets.AssetManager.LoadAs<ItemIcon>(unrankedBackdrop).ContinueWith(t =>
                {
                    Texture2D texture = t.Result.Icon;
                    Context.UnrankedBackdrop = texture;
                    return texture;
                });
            }

            if (Context.ComingSoonBackdrop == null)
            {
                Assets.AssetManager.LoadAs<ItemIcon>(comingSoonBackdrop).ContinueWith(t =>
                {
                    Texture2D texture = t.Result.Icon;
                    Context.ComingSoonBackdrop = texture;
                    return texture;
                });
            }
        }

        #endregion Private Interface
        #region UnseenContext
        
        /// <summary>
        /// Updates the unseen context.
        /// </summary>
        private void UpdateUnseenContext()
        {
            Player player = PlayerManager.Instance.LocalPlayer;
            
            // With no local player the counters keep their previous values.
            if (player == null)
            {
                return;
            }
            
            // Count() walks each unseen sequence on every refresh.
            Context.RankedCounter = player.UnseenRankedArenaResults.Count();
            Context.UnrankedCounter = player.UnseenUnrankedArenaResults.Count();
        }
        
        #endregion
    }
}
