/*
 * Drives the settings dialog. Configure fills the bound context's language, quality and framerate
 * lists, then UpdateViewModel copies the live settings into the context. Most actions change
 * global state (Localization, the quality manager, SettingsManager's Settings, or the account and
 * social services) and then call UpdateViewModel again. Calls that wait on a task or coroutine
 * wrap themselves in SetBusy, and while Busy is set the dialog refuses to cancel. Two hidden
 * actions count repeated calls and act only in sandbox. The quality warning and delete-save prompt
 * close the open dialog to show an alert, and the quality warning calls Show once answered.
 */
using System.Collections;
using System.Linq;
using Foundation;
using Service;
using UnityEngine;

namespace UI
{
    public class SettingsDialogModel : AlertDialogModel
    {
        #region Constants

        /// <summary>
        /// Ten DeleteSave or CopyLog calls in sandbox are needed before the matching action fires.
        /// </summary>
        public const int ClicksToDeleteSave = 10;
        public const int ClicksToCopyLog = 10;

        /// <summary>
        /// A chosen quality whose integer value is at least this much above the detected quality's
        /// value triggers the warning.
        /// </summary>
        public const int QualityWarningThreshold = 3;

        /// <summary>
        /// Seconds before a link action opens its URL. Invoke calls the target method by its string
        /// name, so those private method names must stay in step with the strings.
        /// </summary>
        private const float CallDelay = 0.5f;

        #endregion

        #region Fields

        /// <summary>
        /// Counters for the hidden sandbox actions. _deleteSaveClicks is also cleared by every
        /// UpdateViewModel, while _copyLogClicks is cleared only after the log is copied.
        /// </summary>
        private int _deleteSaveClicks;
        private int _copyLogClicks;

        #endregion

        #region Construction

        public SettingsDialogModel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// True while an account, invite or social call is pending, and SignalCancelled reads it to
        /// keep the dialog open meanwhile.
        /// </summary>
        public bool Busy { get; private set; }
        
        /// <summary>
        /// Reads the context the view model created for this dialog. The `as` cast yields null for
        /// any other type.
        /// </summary>
        private SettingsDialogContext Context
        {
            get { return ViewModel.context as SettingsDialogContext; }
        }

        private Settings Settings
        {
            get { return SettingsManager.Instance.Settings; }
        }
        
        #endregion

        #region DialogModel

        /// <summary>
        /// Gets this prefab's model from the dialog manager and returns the task ShowTask produces
        /// for it.
        /// </summary>
        public static Task<string> Show(GameObject prefab)
        {
            var model = DialogModel.Manager.Get(prefab) as SettingsDialogModel;
            return DialogModel.Manager.ShowTask(model);
        }

        #endregion
        
        #region Base

        /// <summary>
        /// The lists must be filled before UpdateViewModel, which selects items by index. The
        /// quality entries must stay in Quality.Level order, because UpdateViewModel uses the
        /// level's integer value as the position and clamps negatives to the first entry.
        /// </summary>
        public override void Configure()
        {
            base.Configure();

            // One entry per known language id, in the same order UpdateViewModel scans
            // knownLanguages, so the index it finds lines up with this list.
            Context.Languages.Set(Localization.knownLanguages.Select(id => new LanguageSettingContext(id)));
            Context.Qualities.Set(new[]
            {
                new QualitySettingContext(Quality.Level.Auto),
                new QualitySettingContext(Quality.Level.VeryLow),
                new QualitySettingContext(Quality.Level.Low),
                new QualitySettingContext(Quality.Level.Medium),
                new QualitySettingContext(Quality.Level.High),
                new QualitySettingContext(Quality.Level.VeryHigh)
            });
            // UpdateViewModel picks the entry whose Framerate equals the saved setting. When none
            // matches it falls back to index 0, this automatic entry.
            Context.Framerates.Set(new[]
            {
                new FramerateSettingContext(0, "FramerateAuto"),
                new FramerateSettingContext(20, "Framerate20Fps"),
                new FramerateSettingContext(30, "Framerate30Fps"),
                new FramerateSettingContext(50, "Framerate50Fps"),
                new FramerateSettingContext(60, "Framerate60Fps"),
            });

            UpdateViewModel();
        }

        #endregion
        
        #region Public

        public void ToggleSound()
        {
            Settings.Sound = !Settings.Sound;
            UpdateViewModel();
        }

        public void ToggleMusic()
        {
            // Music can't be toggled while sound is off.
            if (!Settings.Sound) return;
            Settings.Music = !Settings.Music;
            UpdateViewModel();
        }

        public void SetLanguage(string value)
        {
            // An unchanged id returns early, so reselecting the current item during a refresh does
            // nothing more.
            if (Equals(Localization.language, value)) return;
            Localization.language = value;
            Settings.Language = value;
            UpdateViewModel();
        }

        public void SetQuality(Quality.Level value)
        {
            // Same early return as SetLanguage. The warning below is checked only when the level
            // actually changed.
            if (Equals(Quality.QualityManager.Instance.SpecifiedLevel, value)) return;
            Quality.QualityManager.Instance.SpecifiedLevel = value;
            UpdateViewModel();

            // Display a warning message if the new quality level is a lot higher 
            // than the detected quality level for this device.
            var specifiedQuality = Quality.QualityManager.Instance.SpecifiedLevel;
            var detectedQuality = Quality.QualityManager.Instance.DetectedQuality;
            // Compares the integer values of the two enums; below the threshold no warning
            // appears.
            if ((int) specifiedQuality - (int) detectedQuality >= QualityWarningThreshold)
            {
                DisplayQualityWarning();
            }
        }

        public void SetFramerate(int value)
        {
            if (Equals(Settings.Framerate, value)) return;
            Settings.Framerate = value;
            UpdateViewModel();
        }

        public void TermsOfUseClicked()
        {
            // Delayed by CallDelay, calling the private method through Invoke by name.
            Invoke("TermsOfUseExecute", CallDelay);
        }

        public void PrivacyPolicyClicked()
        {
            Invoke("PrivacyPolicyExecute", CallDelay);
        }

        public void SupportClicked()
        {
            Invoke("SupportExecute", CallDelay);
        }

        public void LoadAccount()
        {
            // The continuation ignores the task's outcome and only clears busy.
            SetBusy(true);
            LCDManager.Instance.LoadAccount()
                .ContinueWith(t => SetBusy(false));
        }

        public void LinkAccount()
        {
            SetBusy(true);
            LCDManager.Instance.LinkAccount()
                .ContinueWith(t => SetBusy(false));
        }

        public void InviteFriend()
        {
            SetBusy(true);
            LCDManager.Instance.Invite()
                .ContinueWith(t => { 
                    SetBusy(false);
                });
        }
        public void CopyInfo() {
            // Formats from the context's last-refreshed values rather than asking the services
            // again.
            UniPasteBoard.SetClipBoardString(string.Format("User ID: {0}, Version: {1}", Context.UserId, Context.Version));
        }

        public void DeleteSave()
        {
            // Outside sandbox the call does nothing and the count does not advance.
            if (!LCDManager.Instance.IsSandbox) return;
            // Pre-increment: calls one to nine return early, and the tenth reaches 10 and shows
            // the prompt, after which the count restarts.
            if (++_deleteSaveClicks < ClicksToDeleteSave) return;
            DeleteSavePrompt();
            _deleteSaveClicks = 0;
        }
        
        public void CopyLog()
        {
            if (!LCDManager.Instance.IsSandbox) return;
            if (++_copyLogClicks < ClicksToCopyLog) return;
            CopyLogToClipboard();
            _copyLogClicks = 0;
        }

        public void SignInToSocial()
        {
            // Runs as a coroutine so it can wait across frames for the social service.
            StartCoroutine(SignInToSocialRoutine());
        }

        public void SignOutOfSocial()
        {
            SocialManager.Instance.SignOut();
            UpdateViewModel();
        }

        /// <summary>
        /// Ignores cancel while Busy, so the dialog stays open under a pending account or social
        /// call.
        /// </summary>
        protected override void SignalCancelled()
        {
            if (Busy) return;
            base.SignalCancelled();
        }
        
        #endregion
        
        #region Private

        /// <summary>
        /// Keeps the model flag, the bound context and the UI controller's busy state for this
        /// dialog in step.
        /// </summary>
        private void SetBusy(bool value)
        {
            Busy = value;
            Context.Busy = value;
            UIController.Instance.SetBusy(this, value);
        }

        private IEnumerator SignInToSocialRoutine()
        {
            SetBusy(true);
            // Busy stays on while the coroutine yields once per frame until SocialManager reports
            // Initialized.
            SocialManager.Instance.SignIn();
            while (!SocialManager.Instance.Initialized) yield return null;
            SetBusy(false);
            UpdateViewModel();
        }

        /// <summary>
        /// Recomputes the displayed values from the live sources. The language index is the
        /// position of Localization.language in knownLanguages, or 0 if absent. The quality index
        /// is the specified level's integer clamped to at least 0. The framerate index is the first
        /// entry whose Framerate equals the saved one, else 0. For example, a saved 30 picks index
        /// 2, and a saved 45 falls back to the automatic entry at 0.
        /// </summary>
        private void UpdateViewModel()
        {
            var currentLanguage = Localization.language;
            var knownLanguagesCount = Localization.knownLanguages.Length;
            var languageIndex = 0;
            for (int i = 0; i < knownLanguagesCount; i++)
            {
                if (!Localization.knownLanguages[i].Equals(currentLanguage)) continue;
                languageIndex = i;
                break;
            }

            var qualityLevel = Quality.QualityManager.Instance.SpecifiedLevel;
            var qualityIndex = Mathf.Max(0, (int) qualityLevel);

            var targetFramerate = Settings.Framerate;
            var framerateIndex = 0;
            // Copies the items into a list so they can be read by position.
            var framerates = Context.Framerates.Items.ToList();
            for (int i = 0; i < framerates.Count; i++)
            {
                if (framerates[i].Framerate != targetFramerate) continue;
                framerateIndex = i;
                break;
            }

            var settings = SettingsManager.Instance.Settings;
            // Each SelectItem runs before SelectedItem.Name is read, so the name shown matches the
            // new selection.
            Context.Languages.SelectItem(languageIndex);
            Context.Language = Context.Languages.SelectedItem.Name;

            Context.Qualities.SelectItem(qualityIndex);
            Context.Quality = Context.Qualities.SelectedItem.Name;

            Context.Framerates.SelectItem(framerateIndex);
            Context.Framerate = Context.Framerates.SelectedItem.Name;

            Context.Sound = settings.Sound;
            Context.Music = settings.Music;

            Context.UserId = UserManager.Instance.UserId;
            Context.SocialSignedIn = SocialManager.Instance.Authenticated;
            Context.Version = ContentManager.Instance.Version;
            // MusicEnabled follows Sound, not Music, so the music control is enabled only while
            // sound is on.
            Context.MusicEnabled = settings.Sound;

            // Any refresh restarts the delete-save count, so the ten calls must come with no
            // setting change between them.
            _deleteSaveClicks = 0;
        }

        private void DisplayQualityWarning()
        {
            var message = Localization.Get("SettingsQualityWarningDialogMessage");

            var detectedQuality = Quality.QualityManager.Instance.DetectedQuality;
            // First throws if no list entry has the detected level, so the detected quality must
            // be one of the six listed levels.
            var detectedQualityName = Context.Qualities.Items
                .First(q => q.Level == detectedQuality).Name;

            // The localized message is a format string: {0} takes the chosen quality's name and
            // {1} the detected one's.
            message = string.Format(message, Context.Quality, detectedQualityName);

            // Closes the open dialog before the alert. The handlers below call Show once the alert
            // is answered or cancelled.
            DialogManager.Instance.Close();

            DialogManager.ButtonClicked += OnQualityWarningDialogClicked;
            DialogManager.Cancelled += OnQualityWarningDialogCancelled;
            DialogManager.ShowLocalizedAlert("SettingsQualityWarningDialogTitle", message,
                "SettingsQualityWarningDialogOK");
        }
        
        private void OnQualityWarningDialogClicked(string button)
        {
            Show();
        }
        
        private void OnQualityWarningDialogCancelled()
        {
            Show();
        }

        private void DeleteSavePrompt()
        {
            DialogManager.Instance.Close();
            DialogManager.ButtonClicked += OnDeleteSaveDialogClicked;
            DialogManager.ShowLocalizedAlert("SettingsDeleteSaveDialogTitle", "SettingsDeleteSaveDialogMessage",
                "SettingsDeleteSaveDialogOK", "SettingsDeleteSaveDialogCancel");
        }

        private void OnDeleteSaveDialogClicked(string button)
        {
            // Only the positive button proceeds. The server reset runs first, and prefs are wiped
            // and the scene reloaded only if that task did not fault.
            if (!Equals(button, PositiveButton)) return;
            ServiceManager.Instance.Player.ResetMe().ContinueWith(t =>
            {
                if (t.IsFaulted) return;
                PlayerPrefs.DeleteAll();
                SceneManager.Instance.Reload();
            });
        }

        private void TermsOfUseExecute()
        {
            // Reached only through Invoke by name; the URL comes from localization under a fixed
            // key.
            Application.OpenURL(Localization.Get("TermsOfUseUrl"));
        }

        private void PrivacyPolicyExecute()
        {
            Application.OpenURL(Localization.Get("PrivacyPolicyUrl"));
        }

        private void SupportExecute()
        {
            Application.OpenURL(Localization.Get("SupportUrl"));
        }

        private void CopyLogToClipboard()
        {
            // Reached from CopyLog after ten sandbox calls.
            LogManager.Instance.CopyToClipboard();
        }
        
        #endregion
    }
}
