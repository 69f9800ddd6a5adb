/*
 * Runs the arena shield alert dialog. Show closes any open dialog, gets this model from the
 * prefab, configures it and displays it. Configure fills the league context once and starts a loop
 * that refreshes that league context every second. Shop closes the dialog and opens the shop's
 * Items state, and Buy buys the shield product, with a busy flag blocking a second purchase until
 * the first completes.
 */
using System.Collections;
using System.Collections.Generic;

using EZData;
using Foundation;
using Proto;
using Service;
using UnityEngine;
using Player = Service.Player;
using PlayerProduct = Service.PlayerProduct;

namespace UI
{
    /// <summary>
    /// Model class for the arena shield dialog.
    /// </summary>
    public class ArenaShieldDialogModel : AlertDialogModel
    {
        /// <summary>
        /// Set from the start of a purchase until its continuation; only Buy checks it here.
        /// </summary>
        private bool _busy;

        /// <summary>
        /// Show the arena shield dialog.
        /// </summary>
        /// <param name="prefab">The prefab.</param>
        /// <returns>True if dialog displayed.</returns>
        public static bool Show(GameObject prefab)
        {
            // Any dialog already on screen is closed first, so this dialog replaces it.
            if (Manager.Showing)
            {
                // Close dialog that is currently being displayed.
                Manager.Close();
            }
            
            DialogModel model = Manager.Get(prefab);
            ArenaShieldDialogModel dialog = model as ArenaShieldDialogModel;
            
            // Returns false without showing anything when the prefab's model is not an arena
            // shield dialog.
            if (dialog == null)
            {
                return false;
            }
            
            dialog.Configure();
            
            return Manager.Show(dialog);
        }
        
        #region Context

        private ArenaShieldDialogContext Context
        {
            get
            {
                return ViewModel.context as ArenaShieldDialogContext;
            }
        }
        
        #endregion
        
        #region Model

        /// <summary>
        /// Configure the dialog.
        /// </summary>
        public override void Configure()
        {
            base.Configure();
            
            UpdateViewModel();

            // Stopping first keeps repeated Configure calls from running several refresh loops.
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        /// <summary>
        /// Go to the store.
        /// </summary>
        public void Shop()
        {
            // Closes the dialog even when no shop screen instance exists to switch.
            Singleton<DialogManager>.Instance.Close();
            
            if (ShopScreenModel.Instance != null)
            {
                ShopScreenModel.Instance.SetState(UIShopState.Items);
            }
        }

        /// <summary>
        /// Buy a shield.
        /// </summary>
        public void Buy()
        {
            if (_busy)
            {
                return;
            }
            
            Player player = PlayerManager.Instance.LocalPlayer;
            // The product id comes from a content constant with a default of 0; if the player has
            // no such product, Buy returns before setting busy.
            int productID = ContentManager.GetIntConstant("PRODUCT_ID_ARENA_SHIELD", 0);
            
            if (!player.ProductsById.ContainsKey(productID))
            {
                return;
            }
            
            PlayerProduct product = player.ProductsById[(int)productID];
            
            // Busy is set before the purchase and cleared only when its continuation runs.
            SetBusy(true);
            
            PurchaseManager.Instance.Purchase(product).ContinueWith(t =>
            {
                SetBusy(false);
                return;
            });
        }

        #endregion

        #region Private Methods
        
        private void UpdateViewModel()
        {
            UpdateLeagueContext();
        }
        
        private void UpdateLeagueContext()
        {
            Player player = PlayerManager.Instance.LocalPlayer;
            League league = player.League;
            // Without a league, HasLeague is false and League is null, which the update loop
            // relies on.
            Context.HasLeague = league != null;
            
            Context.League = league != null ? new LeagueContext(league, true) : null;
        }

        private IEnumerator UpdateRoutine()
        {
            WaitForSeconds wait = new WaitForSeconds(1);
            
            while (true)
            {
                // HasLeague guards the null League; it is set only in Configure, so the loop does
                // not pick up a league gained afterwards.
                if (Context.HasLeague)
                {
                    Context.League.UpdateContext();
                }
                
                yield return wait;
            }
        }
        
        private void SetBusy(bool value)
        {
            _busy = value;
            // Passes this model as the busy owner to UIController.
            Singleton<UIController>.Instance.SetBusy(this, value);
        }
        
        #endregion
    }
}
