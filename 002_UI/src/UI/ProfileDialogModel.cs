/*
 * Drives the profile dialog, where the player and each character can change name. Configure and
 * every later refresh build fresh NameChangeContexts for the player and the player's characters
 * and subscribe OnPurchase to each. The character entries are then copied into the binding
 * collection one by one. OnPurchase checks the cost, asks for the new name in NameChangeDialog
 * and, on confirmation, sends the change through ServiceManager while a busy flag blocks the
 * dialog's buttons and further purchases. After the server answers, the player is patched, a
 * result message is shown and the dialog is rebuilt and shown again.
 */
using Foundation;
using Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI
{
    public class ProfileDialogModel : AlertDialogModel
    {
        #region Constants

        /// <summary>
        /// Seconds between adding successive character entries to the bound list.
        /// </summary>
        public const float DelayBetweenItems = 0.1f;

        #endregion

        #region Inspector

        public GameObject NameChangeDialog;
        public UIScrollView ProfileScrollView;

        #endregion

        #region Members

        private List<NameChangeContext> _characterNameChanges = new List<NameChangeContext>();
        /// <summary>
        /// True while a name-change request is in flight; buttons, cancel and new purchases are
        /// ignored while it is set.
        /// </summary>
        private bool _busy;

        #endregion

        #region Public Methods

        /// <summary>
        /// Fetches the dialog instance for the prefab from the dialog manager; the task yields the
        /// label of the button that closed the dialog.
        /// </summary>
        public static Task<string> Show(GameObject prefab)
        {
            ProfileDialogModel model = DialogModel.Manager.Get(prefab) as ProfileDialogModel;
            return DialogModel.Manager.ShowTask(model);
        }

        #endregion

        #region Private Properties

        private ProfileDialogContext Context
        {
            get { return ViewModel.context as ProfileDialogContext; }
        }

        #endregion

        #region DialogModel

        public override void Configure()
        {
            base.Configure();

            UpdateViewModel();
        }

        /// <summary>
        /// While busy, clicks are dropped so the dialog cannot close in the middle of a request.
        /// </summary>
        protected override void SignalClicked(string buttonLabel)
        {
            if (_busy)
            {
                return;
            }

            base.SignalClicked(buttonLabel);
        }

        protected override void SignalCancelled()
        {
            if (_busy)
            {
                return;
            }

            base.SignalCancelled();
        }

        #endregion

        #region Private methods
        
        private void UpdateAndShow()
        {
            UpdateViewModel();
            Show();
        }

        private void UpdateViewModel()
        {
            ScrollToTop(ProfileScrollView);
            UpdatePlayerNameChange();
            UpdateCharacterNameChanges();

            // PlayerNameChange was just reassigned, so it is non-null here; the notice shows when
            // the player's change or any character's change is free.
            Context.ShowFreeAlert = Context.PlayerNameChange.IsFree || _characterNameChanges.Any(c => c.IsFree);
        }

        private void UpdatePlayerNameChange()
        {
            // The old entry's handlers are dropped before it is replaced, so a stale entry cannot
            // start a purchase.
            if (Context.PlayerNameChange != null)
            {
                UnregisterNameChangeContext(Context.PlayerNameChange);
            }

            Player player = PlayerManager.Instance.LocalPlayer;
            Context.PlayerNameChange = new NameChangeContext(player);

            RegisterNameChangeContext(Context.PlayerNameChange);
        }

        private void UpdateCharacterNameChanges()
        {
            foreach (var characterContext in _characterNameChanges)
            {
                UnregisterNameChangeContext(characterContext);
            }

            Player player = PlayerManager.Instance.LocalPlayer;
            _characterNameChanges = player.Characters.Select(c => new NameChangeContext(c)).ToList();
            
            foreach (var characterContext in _characterNameChanges)
            {
                RegisterNameChangeContext(characterContext);
            }

            // Restarts the staggered fill so an earlier run cannot keep adding entries from the
            // replaced list; the string form is needed because StopCoroutine by name only stops
            // coroutines that were started by name.
            StopCoroutine("UpdateNameChangesRoutine");
            StartCoroutine("UpdateNameChangesRoutine");
        }

        private IEnumerator UpdateNameChangesRoutine()
        {
            // Clearing first means each run rebuilds the bound list from empty; for example, three
            // characters appear at 0, 0.1 and 0.2 seconds.
            Context.CharacterNameChanges.Clear();
            var wait = new WaitForSeconds(DelayBetweenItems);
            
            foreach (var context in _characterNameChanges)
            {
                Context.CharacterNameChanges.Add(context);
                yield return wait;
            }
        }
        
        private void RegisterNameChangeContext(NameChangeContext context)
        {
            context.OnPurchase += OnPurchase;
        }

        private void UnregisterNameChangeContext(NameChangeContext context)
        {
            // Setting the event to null removes every handler, not only OnPurchase.
            context.OnPurchase = null;
        }

        private void OnPurchase(NameChangeContext context)
        {
            // Ignores taps while a change is already being sent.
            if (_busy)
            {
                return;
            }

            Player player = PlayerManager.Instance.LocalPlayer;
            // Free changes skip the cost check; a paid change the player cannot afford shows a
            // message and then reopens this dialog.
            if (!context.IsFree && !player.CanAfford(context.Cost.CurrencyAmount))
            {
                DialogManager.LocalizedOkTask("NameChangeCantAffordDialog").ContinueWith(t => { Show(); });
                return;
            }

            NameChangeDialogModel.Show(NameChangeDialog, context).ContinueWith(t =>
            {
                // A failed dialog task or any button other than the positive one just reopens the
                // profile.
                if (t.IsSuccess && t.Result == DialogModel.PositiveButton)
                {
                    PurchaseNameChange(context);
                }
                else
                {
                    Show();
                }
            });
        }

        private void PurchaseNameChange(NameChangeContext context)
        {
            // An entry with a non-null Character sends the change to the character service;
            // otherwise the player's own name is changed.
            if (context.Character != null)
            {
                PurchaseCharacterNameChange(context);
            }
            else
            {
                PurchasePlayerNameChange(context);
            }
        }

        private void PurchasePlayerNameChange(NameChangeContext context)
        {
            // Busy is set before the spinner appears, so the dialog's buttons stay locked for the
            // whole request.
            SetBusy(true);
            DialogManager.ShowLocalizedSpinnerAlert("ProfileChangingName");

            ServiceManager.Instance.Player.ChangeName(context.DesiredName).ContinueWith(t =>
            {
                // Busy is cleared as soon as the reply arrives, before any result message is
                // shown.
                SetBusy(false);
                
                // A faulted request skips the player patch and only shows the failure message
                // before rebuilding the dialog.
                if (t.IsFaulted)
                {
                    DialogManager.LocalizedOkTask("NameChangeHouseFailed").ContinueWith(tOk => { UpdateAndShow(); });
                    return;
                }

                string dialogKey;
            
                // Only PROFANE and TAKEN failures get their own message; every other reply falls
                // through to the completion message.
                if (!t.Result.success && t.Result.reason == Proto.NameChangeResult.FailureReason.PROFANE)
                {
                    dialogKey = "NameChangeProfane";
                }
                else if (!t.Result.success && t.Result.reason == Proto.NameChangeResult.FailureReason.TAKEN)
                {
                    dialogKey = "NameChangeTaken";
                }
                else
                {
                    dialogKey = "NameChangeHouseComplete";
                }
                
                // The wallet display is refreshed only for paid changes and only when LCDManager
                // is enabled.
                if (LCDManager.Enabled && !context.IsFree)
                {
                    LCDManager.Instance.UpdateWallet();
                }

                // The returned patch is applied even when the change was refused, and the message
                // waits until that update finishes; once the message is closed, the whole dialog
                // is rebuilt and reshown.
                PlayerManager.Instance.UpdatePlayer(t.Result.patch).ContinueWith(tPlayer =>
                {
                    return DialogManager.LocalizedOkTask(dialogKey).ContinueWith(tOk => { UpdateAndShow(); });
                });
            });
        }

        private void PurchaseCharacterNameChange(NameChangeContext context)
        {
            SetBusy(true);
            DialogManager.ShowLocalizedSpinnerAlert("ProfileChangingName");

            var characterId = context.Character.Id;
           
            ServiceManager.Instance.Character.ChangeName(characterId, context.DesiredName).ContinueWith(t =>
            {
                SetBusy(false);
                
                if (t.IsFaulted)
                {
                    DialogManager.LocalizedOkTask("NameChangeHeroFailed").ContinueWith(tOk => { UpdateAndShow(); });
                    return;
                }

                string dialogKey;
            
                // Same message choice as for the player's name, with the hero-specific completion
                // key.
                if (!t.Result.success && t.Result.reason == Proto.NameChangeResult.FailureReason.PROFANE)
                {
                    dialogKey = "NameChangeProfane";
                }
                else if (!t.Result.success && t.Result.reason == Proto.NameChangeResult.FailureReason.TAKEN)
                {
                    dialogKey = "NameChangeTaken";
                }
                else
                {
                    dialogKey = "NameChangeHeroComplete";
                }
                
                if (LCDManager.Enabled && !context.IsFree)
                {
                    LCDManager.Instance.UpdateWallet();
                }

                PlayerManager.Instance.UpdatePlayer(t.Result.patch).ContinueWith(tPlayer =>
                {
                    return DialogManager.LocalizedOkTask(dialogKey).ContinueWith(tOk => { UpdateAndShow(); });
                });
            });
        }

        private void SetBusy(bool value)
        {
            _busy = value;
            // The UI controller is told as well, keyed by this dialog.
            UIController.Instance.SetBusy(this, value);
        }

        protected void ScrollToTop(UIScrollView scrollView)
        {
            // Scroll to a Random position, because UIScrollView can't handle
            // animations across a situation wherein the ScrollView is off view
            // at the time of the Scroll.

            SpringPanel.Begin(scrollView.gameObject, new Vector2(0f, UnityEngine.Random.value), 8f);
        }

        #endregion
    }
}
