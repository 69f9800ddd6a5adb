/*
 * Runs the arena energy alert dialog. Show closes any open dialog, gets this model from the
 * prefab, configures it and displays it. Configure builds the video context and starts a loop that
 * refreshes the video state and the recharge countdown once a second. The context's button
 * bindings call Shop, Buy and Watch, and a busy flag keeps Shop and Buy inert while a purchase is
 * in progress.
 */
using System;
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
    /// Model class for the arena energy dialog.
    /// </summary>
    public class ArenaEnergyDialogModel : AlertDialogModel
    {
        /// <summary>
        /// The video dialog prefab.
        /// </summary>
        public GameObject VideoDialog;

        /// <summary>
        /// True from the start of a purchase until its continuation runs; Shop and Buy return early
        /// while it is set, Watch does not check it.
        /// </summary>
        private bool _busy;
        
        /// <summary>
        /// Show the arena energy dialog.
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
            ArenaEnergyDialogModel dialog = model as ArenaEnergyDialogModel;

            // Returns false without showing anything when the prefab's model is not an arena
            // energy dialog.
            if (dialog == null)
            {
                return false;
            }

            // Configure runs before Show so the bound context is filled before the dialog appears.
            dialog.Configure();

            return Manager.Show(dialog);
        }
        
        #region Context

        private ArenaEnergyDialogContext Context
        {
            get
            {
                return ViewModel.context as ArenaEnergyDialogContext;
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
            
            Context.Video = new VideoContext(Proto.Currency.ARENA_ENERGY, VideoDialog);
            
            UpdateViewModel();

            // Stopping first keeps repeated Configure calls from stacking several update loops.
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        /// <summary>
        /// Go to the store.
        /// </summary>
        public void Shop()
        {
            if (_busy)
            {
                return;
            }

            // Closes this dialog first; when no shop screen instance exists, the close is the only
            // effect.
            Singleton<DialogManager>.Instance.Close();
            
            if (ShopScreenModel.Instance != null)
            {
                ShopScreenModel.Instance.SetState(UIShopState.Items);
            }            
        }
        
        /// <summary>
        /// Buy energy.
        /// </summary>
        public void Buy()
        {
            if (_busy)
            {
                return;
            }

            Player player = PlayerManager.Instance.LocalPlayer;
            // The product id comes from a content constant with a default of 0; if the player has
            // no product with that id, Buy returns before setting busy.
            int productID = ContentManager.GetIntConstant("PRODUCT_ID_ARENA_ENERGY", 0);

            if (!player.ProductsById.ContainsKey(productID))
            {
                return;
            }

            PlayerProduct product = player.ProductsById[(int)productID];

            // Busy is set before the purchase starts and cleared only in the continuation, which
            // blocks double purchases.
            SetBusy(true);
            
            PurchaseManager.Instance.Purchase(product).ContinueWith(t =>
            {
                SetBusy(false);
                return;
            });
        }
        
        /// <summary>
        /// Watch a video.
        /// </summary>
        public void Watch()
        {
            Singleton<DialogManager>.Instance.Close();
            Context.Video.Watch(false);            
        }

        #endregion

        #region Private Methods
        
        private void UpdateViewModel()
        {
        }

        /// <summary>
        /// Fills the recharge text. Example: if the player is recharging and
        /// ArenaEnergyRechargeTime is 90 seconds after server time, the text is that 90-second span
        /// from Localize.TimeSpan. If the recharge time has already passed while the flag is still
        /// set, it shows the "recharged" string. When not recharging, it shows the "max" string.
        /// </summary>
        private void UpdateEnergyContext()
        {
            Player player = PlayerManager.Instance.LocalPlayer;
            
            Context.Recharging = player.IsArenaEnergyRecharging;
            
            if (Context.Recharging)
            {
                DateTime rechargeTime = player.ArenaEnergyRechargeTime;
                DateTime serverTime = UserManager.Instance.GetServerTime();
                TimeSpan timeDelta = rechargeTime - serverTime;
                bool isRecharging = serverTime < rechargeTime;
                
                Context.RechargeTime = isRecharging ? Localize.TimeSpan(timeDelta) : Localization.Get("ArenaEnergyDialogRecharged");
            }
            else
            {
                Context.RechargeTime = Localization.Get("ArenaEnergyDialogRechargeMax");
            }
        }

        /// <summary>
        /// Reuses one WaitForSeconds and repeats until StopAllCoroutines or deactivation ends it.
        /// </summary>
        private IEnumerator UpdateRoutine()
        {
            WaitForSeconds wait = new WaitForSeconds(1);
            
            while (true)
            {
                Context.Video.UpdateContext();
                UpdateEnergyContext();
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
