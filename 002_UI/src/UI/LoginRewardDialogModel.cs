/*
 * Login reward dialog that lists the player's login rewards, scrolls to the first unclaimed one
 * and lets the player claim whatever is claimable. Show returns a task that completes with the
 * clicked button label, or with null on cancel; Configure creates that task's source and rebuilds
 * the context from the local player. Claiming marks every reward seen, calls the item service,
 * updates the player, opens the reward presentation and then completes the task with the positive
 * button. Selecting a reward entry opens its popup and closes the popup of the previous selection.
 */
using UnityEngine;
using EZData;
using System.Collections;
using Foundation;
using Service;
using System.Collections.Generic;
using System;
using System.Linq;

namespace UI
{
    public class LoginRewardDialogModel : AlertDialogModel
    {
        public const float InitialRevealDelay = 0.5f;
        public const float DelayBetweenItems = 0.1f;
        public GameObject ItemPopupPrefab;
        public GameObject EntryPopupPrefab;
        public UIScrollView RewardsScrollView;
        public UIGrid RewardsGrid;

        private List<LoginRewardContext> _rewards = new List<LoginRewardContext>();
        private TaskCompletionSource<string> _tcs;
        /// <summary>
        /// Blocks a second Claim while the service call or the reward presentation is running.
        /// </summary>
        private bool _busy;
        private PackEntryContext _selectedEntry;

        /// <summary>
        /// False after a dungeon, without a local player, or when the inventory is full; otherwise
        /// true only if there are unseen login rewards.
        /// </summary>
        public static bool ShouldShowAtStartup
        {
            get
            {
                if (Singleton<SceneManager>.Instance.WasDungeon)
                {
                    return false;
                }
                if (!Service.PlayerManager.HasLocalPlayer)
                {
                    return false;
                }
                var player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
                if (player.InventoryFull)
                {
                    return false;
                }
                return player.UnseenLoginRewards.Any();
            }
        }

        public static Task<string> Show(GameObject prefab)
        {
            if (DialogModel.Manager.Showing)
            {
                DialogModel.Manager.Close();
            }
            LoginRewardDialogModel dialog = DialogModel.Manager.Get(prefab) as LoginRewardDialogModel;
            DialogModel.Manager.Show(dialog);
            // The task comes from whatever completion source exists after Show; Configure creates
            // a new source each time it runs.
            return dialog._tcs.Task;
        }

        public LoginRewardDialogContext Context
        {
            get
            {
                return ViewModel.context as LoginRewardDialogContext;
            }
        }

        public override void Configure()
        {
            base.Configure();
            _tcs = new TaskCompletionSource<string>();
            UpdateViewModel();
            ScrollToCurrentRow();
        }

        public void Claim()
        {
            if (_busy)
            {
                return;
            }
            var player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
            var inventoryFull = player.InventoryFull;
            // With nothing claimable or a full inventory, the button acts as OK: the dialog
            // cancels and the task completes with null.
            var claim = player.ClaimableRewards.Any() && !inventoryFull;
            if (!claim)
            {
                SignalCancelled();
                return;
            }
            AllRewardsSeen();
            SetBusy(true);
            PersistentSingleton<ServiceManager>.Instance.Item.ClaimLoginRewards().ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    PersistentSingleton<PlayerManager>.Instance.UpdatePlayer(t.Result.playerOrPatch);
                    OpenRewards(t.Result, "LoginRewardsClaimMessageFormat", "LoginRewardsClaimTitle", "LoginRewardsClaimOK");
                }
                else
                {
                    // On failure the current dialog is closed before the failure alert opens.
                    Singleton<DialogManager>.Instance.Close();
                    DialogManager.ShowLocalizedAlert("LoginRewardsClaimFailedTitle", "LoginRewardsClaimFailedMessage", "LoginRewardsClaimFailedOK");
                }
            });
        }

        protected override void SignalClicked(string buttonLabel)
        {
            base.SignalClicked(buttonLabel);
            if (_tcs != null)
            {
                _tcs.SetResult(buttonLabel);
                // Clearing the source means only the first click or cancel completes the task;
                // later signals reach only the base.
                _tcs = null;
            }
        }

        protected override void SignalCancelled()
        {
            base.SignalCancelled();
            if (_tcs != null)
            {
                _tcs.SetResult(null);
                _tcs = null;
            }
        }

        private void ScrollToCurrentRow()
        {
            // The first unclaimed reward decides the row; when all rewards are claimed the view
            // scrolls to the top.
            var currentReward = _rewards.FirstOrDefault(r => !r.Claimed);
            if (currentReward == null)
            {
                ScrollToTop(RewardsScrollView, 0);
                return;
            }
            var current = _rewards.IndexOf(currentReward);
            // Integer division gives the grid row: index 7 with 5 per line is row 1, so the target
            // offset is one cellHeight.
            var row = current / RewardsGrid.maxPerLine;
            ScrollToTop(RewardsScrollView, row * RewardsGrid.cellHeight);
        }

        private void ScrollToTop(UIScrollView scrollView, float offset = 0)
        {
            // Random.value adds between 0 and 1 to the target offset.
            float newOffset = offset + UnityEngine.Random.value;
            SpringPanel.Begin(scrollView.gameObject, new Vector2(0, newOffset), 8f);
        }

        private void SetBusy(bool value)
        {
            _busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        private void UpdateViewModel()
        {
            UpdatePlayerContext();
            UpdateRewardContexts();
        }

        private void UpdatePlayerContext()
        {
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            var inventoryFull = player.InventoryFull;
            Context.InventoryFull = inventoryFull;

            // The Claim label appears only when something is claimable and the inventory has room,
            // matching the check in Claim.
            var buttonKey = player.ClaimableRewards.Any() && !inventoryFull ? "LoginRewardsClaim" : "LoginRewardsOK";
            Context.RightButtonLabel = Localization.Get(buttonKey);

            var streakKey = player.MissedRewards.Any() ? "LoginRewardsMissed" : "LoginRewardsPrompt";
            Context.Message = Localization.Get(streakKey);

            // Message priority: a full inventory beats a reset reason, which beats the missed or
            // prompt text set above.
            switch (player.Data.loginRewardsResetReason)
            {
                case Proto.Player.LoginRewardsResetReason.Expired:
                    Context.Message = Localization.Get("LoginRewardsResetExpired");
                    break;
                case Proto.Player.LoginRewardsResetReason.Completed:
                    Context.Message = Localization.Get("LoginRewardsResetCompleted");
                    break;
            }

            if (inventoryFull)
            {
                Context.Message = Localization.Get("LoginRewardsInventoryFull");
            }
        }

        private void UpdateRewardContexts()
        {
            // Old entries lose their selection handlers before the list is rebuilt, so they no
            // longer change _selectedEntry.
            foreach (var context in _rewards)
            {
                context.Entry.OnSelected = null;
                context.Entry.OnDeselected = null;
            }
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            _rewards = player.Data.loginRewards.Select(r => new LoginRewardContext(r)).ToList();
            StopCoroutine("UpdateRewardsRoutine");
            StartCoroutine("UpdateRewardsRoutine");
            foreach (var context in _rewards)
            {
                context.Entry.OnSelected += OnEntrySelected;
                context.Entry.OnDeselected += OnEntryDeselected;
                // Item entries get the item popup; all other entries get the generic entry popup.
                context.Entry.PopupPrefab = (context.Entry.Item != null) ? ItemPopupPrefab : EntryPopupPrefab;
            }
            // Clears any selection left from before; an old entry that is still selected is
            // deselected and its popup destroyed.
            SetSelectedEntry(null);
        }
        private void OnEntrySelected(PackEntryContext context)
        {
            SetSelectedEntry(context);
        }

        private void OnEntryDeselected(PackEntryContext context)
        {
            SetSelectedEntry(null);
        }

        /// <summary>
        /// Keeps at most one entry selected: the old entry is deselected, popup included, before
        /// the new one is selected.
        /// </summary>
        private void SetSelectedEntry(PackEntryContext context)
        {
            if (_selectedEntry != null)
            {
                DeselectEntry(_selectedEntry);
            }
            _selectedEntry = context;
            if (_selectedEntry != null)
            {
                SelectEntry(_selectedEntry);
            }
        }

        private void SelectEntry(PackEntryContext context)
        {
            context.Selected = true;
            if (context.PopupPrefab != null)
            {
                context.Popup = Instantiate(context.PopupPrefab) as GameObject;
            }
        }

        private void DeselectEntry(PackEntryContext context)
        {
            context.Selected = false;
            if (context.PopupPrefab != null)
            {
                // Destroy runs only when a popup prefab exists, matching SelectEntry, which
                // creates a popup only in that case.
                Destroy(context.Popup);
            }
        }

        private void AllRewardsSeen()
        {
            foreach (var context in _rewards)
            {
                context.Seen();
            }
        }

        private IEnumerator UpdateRewardsRoutine()
        {
            Context.LoginRewards.Clear();
            // Waits 0.5 s, then adds one reward every 0.1 s; with ten rewards the last one appears
            // about 1.4 s after the start.
            yield return new WaitForSeconds(InitialRevealDelay);
            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (var context in _rewards)
            {
                Context.LoginRewards.Add(context);
                yield return wait;
            }
        }

        private void OpenRewards(Proto.PlayerPackOpenResult result, string format, string title, string ok)
        {
            SetBusy(true);
            Singleton<RewardManager>.Instance.OpenRewards(result.rewards, format, title, ok).ContinueWith(t =>
            {
                SetBusy(false);
                // The task completes with the positive button once the reward presentation ends.
                SignalClicked(PositiveButton);
            });
        }
    }
}
