/*
 * Drives the bindable state of a watch-a-video-for-reward offer: which currency the video grants,
 * whether the offer is visible and enabled, and how long until the next watch. UpdateContext
 * refreshes that state from the ad manager and from the local player's ad config for the current
 * currency, and callers run it again to keep the countdown current. Watch starts a coroutine that
 * may ask for confirmation, checks the cooldown again, plays the video and then shows rewards or
 * an alert. The returned task is completed with true only after rewards were opened.
 */
using Proto;
using UnityEngine;

namespace UI
{
    public class VideoContext : EZData.Context
    {
        /// <summary>
        /// Auto mode picks the currency on each UpdateContext call rather than fixing it. The
        /// currency starts as None, so Amount stays null until a currency is chosen.
        /// </summary>
        public VideoContext(GameObject videoDialog = null)
        {
            AutoCurrency = true;
            VideoDialog = videoDialog;
            UpdateContext();
        }

        /// <summary>
        /// The currency is fixed here. Passing Currency.None leaves Amount null, because the setter
        /// ignores a value that has not changed.
        /// </summary>
        public VideoContext(Currency currency, GameObject videoDialog = null)
        {
            Currency = currency;
            VideoDialog = videoDialog;
            UpdateContext();
        }

        //  Currency
        public readonly EZData.VariableContext<CurrencyAmountContext> AmountEzVariableContext =
            new EZData.VariableContext<CurrencyAmountContext>(null);
        public CurrencyAmountContext Amount {
            get { return AmountEzVariableContext.Value; }
            set { AmountEzVariableContext.Value = value; }
        }

        //  Visible
        private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
        public EZData.Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
        public bool Visible {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }

        //  Enabled
        private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }
        public bool Enabled {
            get { return EnabledProperty.GetValue(); }
            set { EnabledProperty.SetValue(value); }
        }

        //  NextWatchTime
        private readonly EZData.Property<string> _privateNextWatchTimeProperty = new EZData.Property<string>();
        public EZData.Property<string> NextWatchTimeProperty { get { return _privateNextWatchTimeProperty; } }
        public string NextWatchTime {
            get { return NextWatchTimeProperty.GetValue(); }
            set { NextWatchTimeProperty.SetValue(value); }
        }

        //  Logic
        public Currency Currency {
            get { return _currency; }
            // Only a real change rebuilds Amount, so bindings get a new CurrencyAmountContext for
            // the new currency.
            private set {
                if (_currency == value) {
                    return;
                }
                _currency = value;
                var amount = new CurrencyAmount { currency = Currency };
                Amount = new CurrencyAmountContext(amount);
            }
        }
        public GameObject VideoDialog { get; private set; }
        public bool AutoCurrency { get; private set; }
        private Currency _currency = Currency.None;

        /// <summary>
        /// Order matters: the currency must be chosen first, because visibility and times both read
        /// AdConfig for the current currency. UpdateTimes also runs here so that a fixed-currency
        /// context gets its times.
        /// </summary>
        public void UpdateContext()
        {
            UpdateAutoCurrency();
            UpdateVisible();
            UpdateTimes();
        }
        /// <summary>
        /// The task is completed with false on every path except a successful video, where it gets
        /// true once the reward dialog's task continues.
        /// </summary>
        public Foundation.Task<bool> Watch(bool confirmFirst = true)
        {
            var tcs = new Foundation.TaskCompletionSource<bool>();
            Foundation.TaskManager.StartRoutine(WatchRoutine(tcs, confirmFirst));
            return tcs.Task;
        }

        /// <summary>
        /// Tries Premium, Standard, ArenaEnergy and Energy in that order and keeps the first whose
        /// cooldown has passed. For example, if Premium is cooling down and Standard is ready,
        /// Standard is chosen. If none is ready it falls back to Premium, so Premium's countdown is
        /// the one shown.
        /// </summary>
        private void UpdateAutoCurrency()
        {
            if (!AutoCurrency) {
                return;
            }
            if (!PersistentSingleton<AdManager>.Instance.IsReady) {
                Visible = false;
                return;
            }
            Currency = Currency.Premium;
            UpdateTimes();
            if (Enabled) {
                return;
            }
            Currency = Currency.Standard;
            UpdateTimes();
            if (Enabled) {
                return;
            }
            Currency = Currency.ArenaEnergy;
            UpdateTimes();
            if (Enabled) {
                return;
            }
            Currency = Currency.Energy;
            UpdateTimes();
            if (Enabled) {
                return;
            }
            Currency = Currency.Premium;
            UpdateTimes();
        }
        /// <summary>
        /// If there is no ad config for the currency, Visible keeps its previous value. Premium
        /// offers also need LCDManager.Enabled to be true.
        /// </summary>
        private void UpdateVisible()
        {
            if (!PersistentSingleton<AdManager>.Instance.IsReady) {
                Visible = false;
                return;
            }
            if (AdConfig == null) {
                return;
            }
            Visible = AdConfig.visible;
            if (Currency == Currency.Premium) {
                Visible = (Visible && LCDManager.Enabled);
            }
        }
        /// <summary>
        /// Compares the config's next-available timestamp with server time. If the video is
        /// available at 12:05 and the server says 12:00, Enabled is false and NextWatchTime formats
        /// a five-minute span; once it is available the span is zero. With no config, both values
        /// stay unchanged.
        /// </summary>
        private void UpdateTimes()
        {
            if (AdConfig == null) {
                return;
            }
            var availableTime = Service.Timestamp.GetDateTime(AdConfig.nextAvailableTimestamp);
            var serverTime = PersistentSingleton<Service.UserManager>.Instance.GetServerTime();
            Enabled = (availableTime <= serverTime);
            var span = (Enabled ? new System.TimeSpan(0) : (availableTime - serverTime));
            NextWatchTime = Localize.TimeSpan(span);
        }
        /// <summary>
        /// The dialog text keys are this prefix plus Title, Message or OK, for example
        /// VideoDialogStandardTitle. Any other currency, including None, uses the Premium keys.
        /// </summary>
        private string GetVideoDialogPrefix()
        {
            switch (Currency) {
                case Currency.Premium: {
                    return "VideoDialogPremium";
                }
                case Currency.Standard: {
                    return "VideoDialogStandard";
                }
                case Currency.Energy: {
                    return "VideoDialogEnergy";
                }
                case Currency.ArenaEnergy: {
                    return "VideoDialogArenaEnergy";
                }
            }
            return "VideoDialogPremium";
        }
        private System.Collections.IEnumerator WatchRoutine(Foundation.TaskCompletionSource<bool> tcs, bool confirmFirst)
        {
            // VideoDialog is only set by the constructors; without it there is no confirmation
            // prefab, so the watch fails at once.
            if (VideoDialog == null) {
                Debug.LogError("VideoContext.WatchRoutine(): Some dialogs were missing.");
                tcs.SetResult(false);
                yield break;
            }
            // Closes any open dialog so that the confirmation or the video starts with no other
            // dialog on screen.
            Singleton<DialogManager>.Instance.Close();
            if (confirmFirst) {
                var prefix = GetVideoDialogPrefix();
                VideoDialogModel.ShowLocalized(VideoDialog, Currency, prefix+"Title", prefix+"Message", prefix+"OK");
                var watchRequested = false;
                // The last button clicked before the dialog closes decides the outcome; any button
                // other than Positive counts as declining.
                DialogManager.ButtonClicked += (button => {
                    watchRequested = Equals(button, "Positive");
                });
                // Waits one frame at a time until the confirmation dialog has closed.
                while (Singleton<DialogManager>.Instance.Showing) {
                    yield return null;
                }
                if (!watchRequested) {
                    tcs.SetResult(false);
                    yield break;
                }
            }
            // The cooldown is checked again here because time passes while the confirmation is
            // open.
            UpdateTimes();
            if (!Enabled) {
                const string VERB = ("VideoDisabledMessage");
                var format = Localization.Get(VERB);
                // The countdown text is passed into the localized format as its first argument.
                var message = string.Format(format, NextWatchTime);
                Foundation.TaskManager.StartRoutine(AlertRoutine(tcs, "VideoDisabledTitle", message, "VideoDisabledOK"));
                yield break;
            }
            var tVideo = PersistentSingleton<AdManager>.Instance.Video(Currency);
            // Checks the video task once per frame instead of blocking the main thread.
            while (tVideo.IsRunning) {
                yield return null;
            }
            if (tVideo.IsFaulted) {
                Foundation.TaskManager.StartRoutine(AlertRoutine(tcs, "VideoFailedTitle", "VideoFailedMessage", "VideoFailedOK"));
            }
            else if (tVideo.Result.Status == AdManager.AdStatus.Unavailable) {
                Foundation.TaskManager.StartRoutine(AlertRoutine(tcs, "VideoUnavailableTitle", "VideoUnavailableMessage", "VideoUnavailableOK"));
            }
            else if (tVideo.Result.Status == AdManager.AdStatus.Aborted) {
                Foundation.TaskManager.StartRoutine(AlertRoutine(tcs, "VideoAbortedTitle", "VideoAbortedMessage", "VideoAbortedOK"));
            }
            else if (tVideo.Result.Status == AdManager.AdStatus.Success) {
                var result = tVideo.Result;
                // The watch task is completed only after the reward dialog's task continues, so
                // callers see true after the rewards were shown.
                Singleton<RewardManager>.Instance.OpenRewards(result.Rewards, "VideoClaimedMessageFormat", "VideoClaimedTitle", "VideoClaimedOK").ContinueWith(t => {
                    tcs.SetResult(true);
                });
            }
            else {
                // Any other status completes the task with false without showing an alert.
                tcs.SetResult(false);
            }
        }
        /// <summary>
        /// Completes the watch task with false only after the user dismisses the alert, so callers
        /// keep waiting while it is on screen.
        /// </summary>
        private System.Collections.IEnumerator AlertRoutine(Foundation.TaskCompletionSource<bool> tcs,
                                                            string title, string message, string ok)
        {
            DialogManager.ShowLocalizedAlert(title, message, ok);
            while (Singleton<DialogManager>.Instance.Showing) {
                yield return null;
            }
            tcs.SetResult(false);
        }

        /// <summary>
        /// Returns null when there is no local player; otherwise it returns the player's config for
        /// the current currency, which callers also check for null.
        /// </summary>
        private PlayerAdConfig AdConfig
        {
            get
            {
                Service.Player local = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
                if (local == null)
                    return null;

                return local.GetAdConfigForCurrency(Currency);
            }
        }
    }
}
