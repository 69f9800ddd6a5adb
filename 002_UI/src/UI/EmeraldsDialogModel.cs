/*
 * Shows and drives the emeralds dialog. Show closes any open dialog, fetches this model for a
 * prefab, configures it and displays it. Configure puts a hard-currency video context into the
 * bound context and starts a loop that refreshes it once per second. Each button handler closes
 * the dialog before it moves the UI elsewhere or starts the video.
 */
using Service;
using System.Collections;
using UnityEngine;

namespace UI
{
    public class EmeraldsDialogModel : AlertDialogModel
    {
        public GameObject VideoDialog;

        public static bool Show(GameObject prefab)
        {
            if (Manager.Showing) { Manager.Close(); }

            EmeraldsDialogModel dialog = Manager.Get(prefab) as EmeraldsDialogModel;
            // Reports false when the prefab yields no emeralds dialog.
            if (!dialog) { return false; }

            dialog.Configure();
            return Manager.Show(dialog);
        }

        private EmeraldsDialogContext Context
        {
            get { return ViewModel.context as EmeraldsDialogContext; }
        }

        public override void Configure()
        {
            base.Configure();
            Context.Video = new VideoContext(Proto.Currency.HardCurrency,VideoDialog);
            UpdateViewModel();
            // Stopping first keeps a single refresh loop when Configure runs again on the same
            // instance.
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        public void Shop()
        {
            DialogManager.Instance.Close();
            if (ShopScreenModel.Instance != null) { ShopScreenModel.Instance.SetState(UIShopState.Currency); }
        }

        public void Connect()
        {
            DialogManager.Instance.Close();
            UIController.Instance.SetState(UIState.Friends);
            if (FriendsScreenModel.Instance != null) { FriendsScreenModel.Instance.SelectConnect(); }
        }

		public void Watch()
		{
			DialogManager.Instance.Close();
            Context.Video.Watch();
		}

        private void UpdateViewModel()
		{
		}

        private IEnumerator UpdateRoutine()
        {
            var wait = new WaitForSeconds(1.0f);
            while (true)
            {
                Context.Video.UpdateContext();
                yield return wait;
            }
        }
    }
}
