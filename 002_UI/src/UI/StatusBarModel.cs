/*
 * Keeps the status bar in step with the local player and the UI state. Start subscribes to UI
 * state and player change events, sets visibility and fills the context. Each UI state change
 * stops the refresh loop and shows or hides the bar. While the bar is current, it also reseeds the
 * tweened values, refills the context and restarts a once-per-second energy refresh. The Add
 * actions open the matching purchase dialog from the prefab fields when buying is allowed.
 */
using Proto;
using Service;
using System;
using System.Collections;
using UnityEngine;

namespace UI
{
    public class StatusBarModel : UIModel, IStatusBarModel
    {
        public GameObject RatingDialog;
        public GameObject ScrollsDialog;
        public GameObject CoinsDialog;
        public GameObject EmeraldsDialog;

        public StatusBarViewModel ViewModel { get; set; }
        /// <summary>
        /// Reads ViewModel, so it can be used only after StatusBarViewModel.Awake has assigned it.
        /// </summary>
        public StatusBarContext Context { get { return ViewModel.Context; } }

        protected override void Start()
        {
            base.Start();
            UIController.Instance.StateChangedEvent += OnGuiStateChanged;
            PlayerManager.Instance.PlayerChangeEvent += OnPlayerChange;
            UpdateVisibility();
            UpdateViewModel();
            // The wallet update runs only when LCDManager is enabled and its WhenReady result
            // reports success.
            if (LCDManager.Enabled && LCDManager.Instance.WhenReady().IsSuccess)
            {
                LCDManager.Instance.UpdateWallet();
            }
        }

        private void OnDestroy()
        {
            if (PlayerManager.HasExistingInstance)
            {
                PlayerManager.Instance.PlayerChangeEvent -= OnPlayerChange;
            }
        }

        private void OnGuiStateChanged(UIController controller)
        {
            // Stopping first means a state change never leaves an older refresh loop running
            // beside the new one.
            StopAllCoroutines();
            UpdateVisibility();
            // In Countdown, Dungeon or Loading, the bar is hidden and no loop is restarted.
            if (IsCurrent) { InitializeViewModel(); }
        }

        private void InitializeViewModel()
        {
            // Seeding the tweened values before UpdateViewModel starts them at the player's
            // balances rather than at earlier values.
            InitializeValues();
            UpdateViewModel();
            StartCoroutine(UpdateRoutine());
        }

        private void UpdateViewModel()
        {
            UpdateCurrenciesContext();
            UpdatePlayerContext();
        }

        private void OnPlayerChange(Service.Player old, Service.Player player)
        {
            // A player change refreshes level, rating, currencies and energy, but not the can-add
            // flags.
            UpdatePlayerContext();
        }

        public void AddRating()
        {
            if (!Context.CanAddRating) { return; }
            // Both checks must pass: the home scene flag from UpdateCurrenciesContext and the UI
            // controller's CanSetState. Otherwise the press is ignored.
            if (!UIController.Instance.CanSetState) { return; }
            // The dialog's own Show closes any open dialog first and returns false if the prefab
            // yields no rating dialog. The result is not used here.
            RatingDialogModel.Show(RatingDialog);
        }

        public void AddEnergyCurrency()
        {
            if (!Context.CanAddEnergyCurrency) { return; }
            if (!UIController.Instance.CanSetState) { return; }
            ScrollsDialogModel.Show(ScrollsDialog);
        }

        public void AddSoftCurrency()
        {
            if (!Context.CanAddSoftCurrency) { return; }
            if (!UIController.Instance.CanSetState) { return; }
            CoinsDialogModel.Show(CoinsDialog);
        }

        public void AddHardCurrency()
        {
            if (!Context.CanAddHardCurrency) { return; }
            if (!UIController.Instance.CanSetState) { return; }
            EmeraldsDialogModel.Show(EmeraldsDialog);
        }

        private bool IsCurrent
        {
            get
            {
                // Every state other than these three, including None, counts as current.
                switch (UIController.Instance.CurrentState)
                {
                    case UIState.Countdown:
                    case UIState.Dungeon:
                    case UIState.Loading:
                        {
                            return false;
                        }
                    default:
                        {
                            return true;
                        }
                }
            }
        }

        private void UpdateVisibility()
        {
            if (IsCurrent) { ViewModel.Show(); }
            else { ViewModel.Hide(); }
        }

        private void InitializeValues()
        {
            var player = PlayerManager.Instance.LocalPlayer;
            // With no local player, the previous values stay.
            if (player == null) { return; }

            // Each balance is copied only when its key exists, so a missing currency keeps its old
            // tweened value.
            if (player.Currencies.ContainsKey(Proto.Currency.SoftCurrency))
            {
                Context.SoftCurrencyTweened = player.Currencies[Proto.Currency.SoftCurrency];
            }
            if (player.Currencies.ContainsKey(Proto.Currency.HardCurrency))
            {
                Context.HardCurrencyTweened = player.Currencies[Proto.Currency.HardCurrency];
            }
            if (player.Currencies.ContainsKey(Proto.Currency.EnergyCurrency))
            {
                Context.EnergyCurrencyTweened = player.Currencies[Proto.Currency.EnergyCurrency];
            }
            Context.LevelProgressTweened = player.Data.xp / Mathf.Max((float)player.Data.requiredXP, 1f);
        }

        private void UpdateCurrenciesContext()
        {
			// Only allow buying currency on the home scene
            bool stateAllowed = SceneManager.Instance.IsHome;
            // Rating uses the same home scene flag as the three currencies.
            Context.CanAddRating = stateAllowed;
            Context.CanAddHardCurrency = stateAllowed;
            Context.CanAddSoftCurrency = stateAllowed;
            Context.CanAddEnergyCurrency = stateAllowed;
        }

        private void UpdatePlayerContext()
        {
            var player = PlayerManager.Instance.LocalPlayer;
            if (player == null) { return; }

            Context.Level = player.Data.level;
            Context.Xp = player.Data.xp;
            Context.RequiredXp = player.Data.requiredXP;
            Context.LevelProgress = player.Data.xp / Mathf.Max((float)player.Data.requiredXP, 1f);

            Context.Rating = player.Rating;

            if (player.Currencies.ContainsKey(Proto.Currency.SoftCurrency))
            {
                Context.SoftCurrency = player.Currencies[Proto.Currency.SoftCurrency];
            }
            if (player.Currencies.ContainsKey(Proto.Currency.HardCurrency))
            {
                Context.HardCurrency = player.Currencies[Proto.Currency.HardCurrency];
            }

            // Energy is refreshed last, through the same method the one-second loop calls.
            UpdateEnergyContext();
        }

        private void UpdateEnergyContext()
        {
            var player = PlayerManager.Instance.LocalPlayer;
            if (player == null) { return; }

            var energyCurrency = player.Energy;
            Context.EnergyCurrency = energyCurrency;

            int energyLowThreshold = ContentManager.GetIntConstant("ENERGY_LOW_THRESHOLD", 3);
            Context.EnergyEmpty = player.IsEnergyEmpty;
            Context.EnergyLow = energyCurrency > 0 && energyCurrency <= energyLowThreshold;
            Context.EnergyCurrencyMax = player.EnergyRechargeMax;
            Context.EnergyMax = player.IsEnergyRechargeMax;

            if (Context.EnergyEmpty)
            {
                DateTime time = player.EnergyRechargeTime;
                DateTime now = UserManager.Instance.GetServerTime();
                TimeSpan span = time - now;
                // Example: a recharge time 40 seconds after server now shows a 40-second
                // countdown. Once server now reaches that time, the low format is used instead,
                // even though energy is still flagged empty.
                if (now < time)
                {
                    Context.EnergyCurrencyText = Localize.TimeSpan(span);
                }
                else
                {
                    string format = Localization.Get("StatusBarEnergyLowFormat");
                    Context.EnergyCurrencyText = string.Format(format, Context.EnergyCurrency, Context.EnergyCurrencyMax);
                }
            }
            else
            {
                // Low is checked before max, so the low format wins if both are true.
                string format = Localization.Get(Context.EnergyLow ? "StatusBarEnergyLowFormat" : Context.EnergyMax ? "StatusBarEnergyMaxFormat" : "StatusBarEnergyFormat");
                Context.EnergyCurrencyText = string.Format(format, Context.EnergyCurrency, Context.EnergyCurrencyMax);
            }
        }

        private IEnumerator UpdateRoutine()
        {
            var wait = new WaitForSeconds(1.0f);
            // The loop ends by itself once the UI moves to Countdown, Dungeon or Loading.
            while (IsCurrent)
            {
                UpdateEnergyContext();
                yield return wait;
            }
        }
    }
}
