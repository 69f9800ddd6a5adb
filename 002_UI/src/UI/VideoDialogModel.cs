/*
 * Shows a confirmation dialog for a video offer. The text keys are localized first, then a reused
 * dialog instance is configured with its own VideoContext, which refreshes once per second while
 * the coroutine runs.
 */
namespace UI
{
    public class VideoDialogModel : AlertDialogModel
    {
        //  Static
        public static bool ShowLocalized(UnityEngine.GameObject prefab, Proto.Currency currency,
                                         string title, string message, string positiveButton)
        {
            return Show(prefab, currency, Localization.Get(title), Localization.Get(message), Localization.Get(positiveButton));
        }
        public static bool Show(UnityEngine.GameObject prefab, Proto.Currency currency,
                                string title, string message, string positiveButton)
        {
            // Closes any dialog already showing, so only this one is displayed.
            if (DialogModel.Manager.Showing) {
                DialogModel.Manager.Close();
            }
            var dialog = DialogModel.Manager.Get(prefab) as VideoDialogModel;
            dialog.Configure(currency, title, message, positiveButton);
            return DialogModel.Manager.Show(dialog);
        }

        //  Instance
        public VideoDialogContext Context { get { return ViewModel.context as VideoDialogContext; } }

        public void Configure(Proto.Currency currency, string title, string message, string positiveButton)
        {
            Configure(title, message, positiveButton, true);
            // This VideoContext gets no VideoDialog, so it keeps the given currency, and its own
            // Watch would fail at once.
            Context.Video = new VideoContext(currency);
            Context.ShowEffects = true;
            // Stops a refresh loop left over from an earlier use of this instance, so only one
            // loop runs.
            StopAllCoroutines();
            StartCoroutine(UpdateVideoRoutine());
        }
        private System.Collections.IEnumerator UpdateVideoRoutine()
        {
            // Uses one wait object for every pass; each pass refreshes the offer state so the
            // countdown and Enabled follow server time.
            var wait = new UnityEngine.WaitForSeconds(1f);
            while (true) {
                Context.Video.UpdateContext();
                yield return wait;
            }
        }
    }
}
