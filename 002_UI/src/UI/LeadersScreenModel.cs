/*
 * Drives the leaders screen. When the UI becomes the Leaders state, the model refreshes the chosen
 * tab, fetches that tab's ally list from the search service once, and reveals the entries into the
 * context one every DelayBetweenItems seconds. Leaving the state removes the back handler and
 * stops reveal coroutines. Each list is cached in a private field, so later visits only reset
 * scrolling and resume an interrupted reveal. While an ally is loading for viewing, _busy blocks
 * tab changes, further views and the back action.
 */
using System.Collections.Generic;
using System.Linq;
using Proto;
using UnityEngine;

namespace UI
{
    public class LeadersScreenModel : MainScreenModel, ILeadersScreenModel
    {
        public const float InitialRevealDelay = 0.5f;
        /// <summary>
        /// Pause after each revealed ally; with 20 allies the whole list appears over about 2
        /// seconds.
        /// </summary>
        public const float DelayBetweenItems = 0.1f;

        public GameObject CharacterSelectDialog;
        public UIScrollView TopRankedScrollView;
        public UIScrollView TopRatedScrollView;

        /// <summary>
        /// Assigned by LeadersScreenViewModel.Awake; Context and IsCurrent read through it, so both
        /// need it set first.
        /// </summary>
        public LeadersScreenViewModel ViewModel { get; set; }

        /// <summary>
        /// True while an ally load is in flight; changed only through SetBusy, which also tells the
        /// UI controller.
        /// </summary>
        private bool _busy;

        /// <summary>
        /// Cached top-ranked contexts, kept across visits; _refreshingTopRanked marks a request
        /// still in flight.
        /// </summary>
        List<AllyContext> _topRanked = new List<AllyContext> ();
        private bool _refreshingTopRanked;

        List<AllyContext> _topRated = new List<AllyContext> ();
        private bool _refreshingTopRated;

        private bool IsInTopRankedTab
        {
            get
            {
                return Context.TabIndex == 0;
            }
        }

        private bool IsInTopRatedTab
        {
            get
            {
                return Context.TabIndex == 1;
            }
        }

        protected override bool IsCurrent
        {
            get
            {
                return ViewModel.IsCurrent;
            }
        }

        private LeadersScreenContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        #region MonoBehaviour Functions

		protected override void Start()
		{
			base.Start ();
			
			// The handler covers every later state change; the direct call sets the initial
			// visibility.
			Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
			ViewModel.UpdateVisibility();
		}

		#endregion

        #region Actions

        public void Back()
        {
            Singleton<UIController>.Instance.SetState(UIState.Arena);
        }

        public void SelectTopRanked()
        {
            if (_busy)
            {
                return;
            }

            // Only the tab index changes here; UpdateViewModel then fetches or reveals the
            // matching list.
            Context.TabIndex = 0;
            UpdateViewModel ();
        }

        public void SelectTopRated()
        {
            if (_busy)
            {
                return;
            }

            Context.TabIndex = 1;
            UpdateViewModel();
        }

        #endregion Actions

        #region View Model

        private void OnGuiStateChanged(UIController controller)
        {
            ViewModel.UpdateVisibility();

            // Refresh screen when entering
            if (ViewModel.IsCurrent)
            {
                UpdateViewModel();
            }
            else
            {
                CleanupViewModel();
            }
        }

        /// <summary>
        /// Loads the full player behind an ally and opens the character select dialog with it; on
        /// failure a localized alert is shown instead. Busy is cleared before either outcome, and a
        /// second view request during the load is ignored.
        /// </summary>
        private void OnView(AllyContext ally)
        {
            if (_busy)
            {
                return;
            }

            SetBusy(true);
            PersistentSingleton<Service.PlayerManager>.Instance.LoadAlly(ally.Ally).ContinueWith(t =>
            {
                SetBusy(false);
                if (t.IsSuccess)
                {
                    ally.SetPlayer (t.Result);
                    CharacterSelectDialogModel.Show(CharacterSelectDialog, ally.Player);
                }
                else
                {
                    DialogManager.ShowLocalizedAlert("AllyViewFailedTitle", "AllyViewFailedMessage", "AllyViewFailedOK");
                }
            });
        }

        private void UpdateViewModel()
        {
            // Registered on every refresh while the screen is current; CleanupViewModel removes it
            // when the screen is left.
            Singleton<UIController>.Instance.AddBackHandler(OnCustomBack);

            // Stops any reveal still running, including the other tab's, before the current tab
            // starts its own.
            StopAllCoroutines ();
            if (IsInTopRankedTab)
            {
                UpdateTopRankedTab ();
            }
            else if (IsInTopRatedTab)
            {
                UpdateTopRatedTab ();
            }

            UpdateUnseenContext();
        }

        private void CleanupViewModel()
        {
            Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);
            StopAllCoroutines();
        }

        /// <summary>
        /// Returns false while busy, leaving the back press unhandled by this screen; otherwise it
        /// moves to the Arena state and reports the press as handled.
        /// </summary>
        private bool OnCustomBack(UIController controller)
        {
            if (_busy)
            {
                return false;
            }

            Back();
            return true;
        }

        private void UpdateUnseenContext()
        {
            Service.Player player = PersistentSingleton<Service.PlayerManager>.Instance.LocalPlayer;
            if (player == null)
            {
                return;
            }
        }

        private void SetBusy(bool value)
        {
            _busy = value;
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        #endregion View Model

        #region Top Ranked

        private void UpdateTopRankedTab ()
        {
            ScrollToTop (TopRankedScrollView);

            // A list is only requested once. If a request is in flight or the list is already
            // loaded, only the scroll reset happens, plus a restart of an unfinished reveal.
            if (_refreshingTopRanked || _topRanked.Count > 0)
            {
                // A cached list that was only partly shown, because its reveal was stopped, is
                // revealed again from the start, since the routine clears the bound list first.
                if (!_refreshingTopRanked && Context.TopRanked.Count < _topRanked.Count)
                {
                    StartCoroutine("UpdateTopRankedTabRoutine");
                }
                return;
            }

            // Set before the request so that returning to the tab while waiting does not issue a
            // second one.
            _refreshingTopRanked = true;
            PersistentSingleton<Service.ServiceManager>.Instance.Search.FindTopRanked()
                .ContinueWith(t =>
                {
                    _refreshingTopRanked = false;
                    // A failed result, or one arriving after the screen was left, is dropped; the
                    // cache stays as it was, so on a first load the next visit requests again.
                    if (!t.IsSuccess || !IsCurrent)
                    {
                        return;
                    }

                    // Old contexts are cleaned up before the list is replaced; on a first load
                    // this loop has nothing to do.
                    foreach (AllyContext context in _topRanked)
                    {
                        UnregisterTopRankedContext(context);
                    }

                    // Ascending Rank, so rank 1 is revealed first.
                    _topRanked = t.Result.allies.Select(ally => new AllyContext(ally)).OrderBy(context => context.Rank).ToList();
                    foreach (AllyContext context in _topRanked)
                    {
                        RegisterTopRankedContext(context);
                    }
                    // Stopping by name first means only one reveal routine fills this list at a
                    // time.
                    StopCoroutine("UpdateTopRankedTabRoutine");
                    StartCoroutine("UpdateTopRankedTabRoutine");
                });
        }
        
        private void RegisterTopRankedContext(AllyContext context)
        {
            context.OnView += OnView;
        }

        private void UnregisterTopRankedContext(AllyContext context)
        {
            context.Cleanup();
        }

        /// <summary>
        /// Clears the bound list and re-adds every cached context with a pause after each one, so
        /// entries appear one by one.
        /// </summary>
        private System.Collections.IEnumerator UpdateTopRankedTabRoutine()
        {
            Context.TopRanked.Clear ();

            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (AllyContext context in _topRanked)
            {
                Context.TopRanked.Add (context);
                yield return wait;
            }
        }

        #endregion Top Ranked

        #region Top Rated

        /// <summary>
        /// Same flow as UpdateTopRankedTab, applied to the top-rated list, its flag and its scroll
        /// view.
        /// </summary>
        private void UpdateTopRatedTab ()
        {
            ScrollToTop (TopRatedScrollView);

            if (_refreshingTopRated || _topRated.Count > 0)
            {
                if (!_refreshingTopRated && Context.TopRated.Count < _topRated.Count)
                {
                    StartCoroutine("UpdateTopRatedTabRoutine");
                }
                return;
            }

            _refreshingTopRated = true;
            PersistentSingleton<Service.ServiceManager>.Instance.Search.FindTopRated()
                .ContinueWith(t =>
                {
                    _refreshingTopRated = false;
                    if (!t.IsSuccess || !IsCurrent)
                    {
                        return;
                    }

                    foreach (AllyContext context in _topRated)
                    {
                        UnregisterTopRatedContext(context);
                    }

                    // Descending Rating, so the highest is first; e.g. ratings 40, 95, 70 are
                    // shown as 95, 70, 40.
                    _topRated = t.Result.allies.Select(ally => new AllyContext(ally)).OrderByDescending(context => context.Rating).ToList();
                    foreach (AllyContext context in _topRated)
                    {
                        RegisterTopRatedContext(context);
                    }
                    StopCoroutine("UpdateTopRatedTabRoutine");
                    StartCoroutine("UpdateTopRatedTabRoutine");
                });
        }
        
        private void RegisterTopRatedContext(AllyContext context)
        {
            context.OnView += OnView;
        }

        private void UnregisterTopRatedContext(AllyContext context)
        {
            context.Cleanup();
        }

        private System.Collections.IEnumerator UpdateTopRatedTabRoutine()
        {
            Context.TopRated.Clear ();

            var wait = new WaitForSeconds(DelayBetweenItems);
            foreach (AllyContext context in _topRated)
            {
                Context.TopRated.Add (context);
                yield return wait;
            }
        }

        #endregion Top Rated
    }
}
