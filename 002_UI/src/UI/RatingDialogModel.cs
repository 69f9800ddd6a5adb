/*
 * Shows the rating dialog and routes its buttons. Show closes any open dialog, gets this model for
 * the prefab, configures it and displays it. Each action closes the dialog first, then moves the
 * UI to the map or equip state, or turns the shop to its gacha page when a shop screen exists.
 */
using Service;
using System.Collections;
using UnityEngine;

namespace UI
{
    public class RatingDialogModel : AlertDialogModel
    {
        public GameObject VideoDialog;

        public static bool Show(GameObject prefab)
        {
            if (Manager.Showing) { Manager.Close(); }

            RatingDialogModel dialog = Manager.Get(prefab) as RatingDialogModel;
            // Returns false without showing anything when the prefab does not yield a rating
            // dialog.
            if (!dialog) { return false; }

            dialog.Configure();
            return Manager.Show(dialog);
        }

        private RatingDialogContext Context
        {
            get { return ViewModel.context as RatingDialogContext; }
        }

        public override void Configure()
        {
            base.Configure();
            UpdateViewModel();
            StopAllCoroutines();
            StartCoroutine(UpdateRoutine());
        }

        public void Play()
        {
            DialogManager.Instance.Close();
            UIController.Instance.SetState(UIState.Map);
        }

        public void Equip()
        {
            DialogManager.Instance.Close();
            UIController.Instance.SetState(UIState.Equip);
        }

        public void Shop()
        {
            DialogManager.Instance.Close();
            // With no shop screen instance, this action only closes the dialog.
            if (ShopScreenModel.Instance != null) { ShopScreenModel.Instance.SetState(UIShopState.Gacha); }
        }

        private void UpdateViewModel()
        {
        }

        private IEnumerator UpdateRoutine()
        {
            var wait = new WaitForSeconds(1.0f);
            while (true)
            {
                yield return wait;
            }
        }
    }
}
