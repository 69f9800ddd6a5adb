/*
 * Shows the scrolls dialog and keeps its energy details live. Show closes any open dialog, fetches
 * this model for the prefab, configures it and displays it. Configure installs a video context for
 * energy currency, then starts a loop that refreshes that video context and the recharge state
 * every second. Button handlers close the dialog before opening the shop items page, the friends
 * allies list or the video.
 */
using Service;
using System;
using System.Collections;
using UnityEngine;

namespace UI
{
    public class ScrollsDialogModel : AlertDialogModel
    {
        public GameObject VideoDialog;

        public static bool Show(GameObject prefab)
        {
            if (Manager.Showing) { Manager.Close(); }

            ScrollsDialogModel dialog = Manager.Get(prefab) as ScrollsDialogModel;
            if (!dialog) { return false; }

            dialog.Configure();
            return Manager.Show(dialog);
        }

        private ScrollsDialogContext Context
        {
            get { return ViewModel.context as ScrollsDialogContext; }
        }

        public override void Configure()
        {
            base.Configure();
            Context.Video = new VideoContext(Proto.Currency.EnergyCurrency, VideoDialog);
            UpdateViewModel();
            // Stopping first keeps a single refresh loop if Configure runs again.
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        public void Shop()
        {
            DialogManager.Instance.Close();
            if (ShopScreenModel.Instance != null) { ShopScreenModel.Instance.SetState(UIShopState.Items); }
        }

        public void Allies()
        {
            DialogManager.Instance.Close();
            UIController.Instance.SetState(UIState.Friends);
            if (FriendsScreenModel.Instance != null) { FriendsScreenModel.Instance.SelectAllies(); }
        }

        public void Watch()
        {
            DialogManager.Instance.Close();
            Context.Video.Watch();
        }

        private void UpdateViewModel()
        {
        }

        private void UpdateEnergyContext()
        {
            Service.Player player = PlayerManager.Instance.LocalPlayer;
            Context.Recharging = player.IsEnergyRecharging;
            if (Context.Recharging)
            {
                DateTime time = player.EnergyRechargeTime;
                // The recharge time is compared with server time, not with the device clock.
                DateTime now = UserManager.Instance.GetServerTime();
                TimeSpan span = time - now;
                // Example: a recharge time 90 seconds past server now gives a 90-second span for
                // Localize.TimeSpan. Once now reaches that time, the recharged text shows instead.
                bool after = now < time;
                Context.RechargeTime = after ? Localize.TimeSpan(span) : Localization.Get("ScrollsDialogRecharged");
            }
            else
            {
                Context.RechargeTime = Localization.Get("ScrollsDialogRechargeMax");
            }
        }

        private IEnumerator UpdateRoutine()
        {
            var wait = new WaitForSeconds(1.0f);
            while (true)
            {
                Context.Video.UpdateContext();
				UpdateEnergyContext();
                yield return wait;
            }
        }
    }
}
