/*
 * Dialog that lists the local player's usable allies for a map location and returns the chosen
 * ally through an ok callback, or reports a cancel through a cancel callback. Show closes any open
 * dialog, fetches this model from the manager for the prefab and configures it. Configure sorts
 * the allies, reveals them into the context one at a time, and polls the Facebook context every
 * half second until the dialog leaves. Using or viewing an ally whose player isn't loaded loads it
 * first, and marks the dialog busy so Back and further uses are ignored meanwhile.
 */
using UnityEngine;
using EZData;
using System.Collections;
using Foundation;
using Service;
using Proto;
using System.Collections.Generic;
using System;
using System.Linq;

namespace UI
{
    public class LocationAlliesDialogModel : DialogModel
    {
        public const float DelayBetweenItems = 0.1f;
        public GameObject CharacterSelectDialog;
        public UIScrollView AlliesScrollView;

        private Action<AllyContext> _okAction;
        private Action _cancelAction;
        private bool _busy;

        private List<AllyContext> _allies = new List<AllyContext>();

        /// <summary>
        /// Returns false when the prefab doesn't yield a LocationAlliesDialogModel; otherwise
        /// returns whatever the manager's Show returns.
        /// </summary>
        public static bool Show(GameObject prefab, MapLocationContext location, Action<AllyContext> okAction = null, Action cancelAction = null)
        {
            if (DialogModel.Manager.Showing)
            {
                DialogModel.Manager.Close();
            }
            LocationAlliesDialogModel model = DialogModel.Manager.Get(prefab) as LocationAlliesDialogModel;
            if (model == null)
            {
                return false;
            }
            model.Configure(location, okAction, cancelAction);
            return DialogModel.Manager.Show(model);
        }

        public LocationAlliesDialogViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Resolves through ViewModel, which LocationAlliesDialogViewModel.Awake assigns; before
        /// that, any use of Context throws a NullReferenceException.
        /// </summary>
        protected LocationAlliesDialogContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        public override bool Visible
        {
            get
            {
                return Context.Visible;
            }
            set
            {
                Context.Visible = value;
            }
        }

        public override void Configure()
        {
        }

        public void Configure(MapLocationContext locationContext, Action<AllyContext> okAction, Action cancelAction)
        {
            _okAction = okAction;
            _cancelAction = cancelAction;
            Context.Location = locationContext;
            // Stops the ally reveal and Facebook polling left over from an earlier configuration
            // before both are started again.
            StopAllCoroutines();
            UpdateAllies();
            Context.Facebook.UpdateContext();
            StartCoroutine("UpdateFacebookRoutine");
        }

        public void CloseButtonPressed()
        {
            Back();
        }

        public override void Back()
        {
            if (_busy)
            {
                return;
            }
            StopAllCoroutines();
            base.Back();
            if (_cancelAction != null)
            {
                _cancelAction();
            }
        }

        private void UpdateAllies()
        {
            ScrollToTop(AlliesScrollView);
            // Each previous context gets Cleanup before the list is replaced; only the new
            // contexts get OnUse and OnView handlers below.
            foreach (var context in _allies)
            {
                UnregisterAllyContext(context);
            }
            var player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            // Sort example: a usable, unapproved level-9 ally comes after a usable, approved
            // level-2 ally, because CanUse (true first), then Approved, then level (highest first)
            // all outrank the name, which only breaks the remaining ties alphabetically.
            _allies = player.UsableAllies.Select(ally => new AllyContext(ally)).
                     OrderByDescending(context => context.CanUse).
                     ThenByDescending(context => context.Approved).
                     ThenByDescending(context => context.Ally.level).
                     ThenBy(context => context.Name).
                     ToList();
            Context.HasAllies = _allies.Count > 0;
            foreach (var context in _allies)
            {
                RegisterAllyContext(context);
            }
            StopCoroutine("UpdateAlliesRoutine");
            StartCoroutine("UpdateAlliesRoutine");
        }

        /// <summary>
        /// Clears the bound collection, then adds one ally every DelayBetweenItems seconds; with 5
        /// allies the last one appears after about 0.4 s.
        /// </summary>
        private IEnumerator UpdateAlliesRoutine()
        {
            Context.Allies.Clear();
            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (var context in _allies)
            {
                Context.Allies.Add(context);
                yield return wait;
            }
        }

        private void ScrollToTop(UIScrollView scrollView)
        {
            float offset = UnityEngine.Random.value;
            SpringPanel.Begin(scrollView.gameObject, new Vector2(0, offset), 8f);
        }

        private void RegisterAllyContext(AllyContext context)
        {
            context.OnUse += OnUseAlly;
            context.OnView += OnViewAlly;
        }

        private void UnregisterAllyContext(AllyContext context)
        {
            context.Cleanup();
        }

        private void SetBusy(bool value)
        {
            _busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        private void OnUseAlly(AllyContext ally)
        {
            if (_busy)
            {
                return;
            }
            // An ally whose player is already loaded is selected at once, with no service call and
            // no busy state.
            if (ally.Player != null)
            {
                SelectAlly(ally);
                return;
            }
            SetBusy(true);
            // The busy flag is cleared before the result is checked, so after a failed load the
            // dialog is usable again once the alert appears.
            PersistentSingleton<PlayerManager>.Instance.LoadAlly(ally.Ally).ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    ally.SetPlayer(t.Result);
                    SelectAlly(ally);
                }
                else
                {
                    DialogManager.ShowLocalizedAlert("AllyUseFailedTitle", "AllyUseFailedMessage", "AllyUseFailedOK");
                }
            });
        }

        private void OnViewAlly(AllyContext ally)
        {
            if (ally.Player != null)
            {
                ViewAlly(ally);
                return;
            }
            SetBusy(true);
            PersistentSingleton<PlayerManager>.Instance.LoadAlly(ally.Ally).ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    ally.SetPlayer(t.Result);
                    ViewAlly(ally);
                }
                else
                {
                    DialogManager.ShowLocalizedAlert("AllyViewFailedTitle", "AllyViewFailedMessage", "AllyViewFailedOK");
                }
            });
        }

        /// <summary>
        /// Closes through base.Back rather than Back, so the cancel callback doesn't run and only
        /// the ok callback gets the ally.
        /// </summary>
        private void SelectAlly(AllyContext ally)
        {
            StopAllCoroutines();
            base.Back();
            if (_okAction != null)
            {
                _okAction(ally);
            }
        }

        private void ViewAlly(AllyContext ally)
        {
            // Both the ok and the cancel callback of the character dialog show this dialog again;
            // the selection made there is ignored.
            CharacterSelectDialogModel.Show(CharacterSelectDialog, ally.Player, selected =>
            {
                Show();
            }, selected =>
            {
                Show();
            });
        }

        /// <summary>
        /// Loops with no exit of its own; StopAllCoroutines in Configure, Back and SelectAlly ends
        /// it.
        /// </summary>
        private IEnumerator UpdateFacebookRoutine()
        {
            var wait = new WaitForSeconds(0.5f);
            while (true)
            {
                Context.Facebook.UpdateContext();
                yield return wait;
            }
        }
    }
}
