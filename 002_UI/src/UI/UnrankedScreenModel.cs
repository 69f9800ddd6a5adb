/*
 * Runs the unranked arena screen. It rebuilds the selected tab's list from the local player's
 * data, reveals the items one by one, and handles viewing or fighting an opponent through
 * asynchronous tasks. A UIController state change either rebuilds the screen or tears it down.
 * UpdateViewModel registers a back handler, stops running reveals, rebuilds the active tab and
 * refreshes the unseen counter; CleanupViewModel undoes this. The _busy flag blocks tab switches,
 * views, fights and custom back while a request is pending, and SetBusy mirrors it to the
 * UIController.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Maps;
using Proto;
using Service;
using UnityEngine;
using Player = Service.Player;

namespace UI
{
    public class UnrankedScreenModel : MainScreenModel, IUnrankedScreenModel
    {
        public const float InitialRevealDelay = 0.5f;
        /// <summary>
        /// Seconds between revealed items. The first item appears at once and each later one after
        /// one more delay, so ten items finish after about 0.9 s.
        /// </summary>
        public const float DelayBetweenItems = .1f;

        /// <summary>
        /// Assigned by UnrankedScreenViewModel.Awake; Context and IsCurrent both dereference it.
        /// </summary>
        public UnrankedScreenViewModel ViewModel {get; set;}

        public GameObject CharacterSelectDialog;
        public GameObject LocationEnterDialog;

        public UIScrollView OpponentsScrollView;
        public UIScrollView LeaderboardScrollView;
        public UIScrollView ResultsScrollView;
        public UITable OpponentsTable;

        /// <summary>
        /// Hold the contexts that currently have handlers attached, so the next rebuild can clean
        /// them up before replacing them.
        /// </summary>
        List<AllyContext> _opponents = new List<AllyContext>();
        List<AllyContext> _leaderboard = new List<AllyContext>();
        List<ArenaResultContext> _results = new List<ArenaResultContext>();

        /// <summary>
        /// Set by OnFightOpponent and read later by EnterDungeonRequest when Fight builds the
        /// request.
        /// </summary>
        AllyContext _opponent;
        private bool _busy;

        /// <summary>
        /// Delegates to the view model, so "current" means the UI state matches this screen's
        /// state.
        /// </summary>
        protected override bool IsCurrent
        {
            get
            {
                return ViewModel.IsCurrent;
            }
        }

        UnrankedScreenContext Context
        {
            get
            {
                return ViewModel.Context;
            }
        }

        bool IsInOpponentsTab
        {
            get
            {
                return Context.TabIndex == 0;
            }
        }

        bool IsInLeaderboardTab
        {
            get
            {
                return Context.TabIndex == 1;
            }
        }

        bool IsInResultsTab
        {
            get
            {
                return Context.TabIndex == 2;
            }
        }

        static PlayerManager PlayerManager
        {
            get
            {
                return PersistentSingleton<PlayerManager>.Instance;
            }
        }

        static CampaignService CampaignService
        {
            get
            {
                return PersistentSingleton<ServiceManager>.Instance.Campaign;
            }
        }

        /// <summary>
        /// The view model's visibility is applied once here, because later updates only arrive
        /// through the state change event.
        /// </summary>
        protected override void Start ()
        {
            base.Start();

            UIController uiController = Singleton<UIController>.Instance;
            uiController.StateChangedEvent += OnGuiStateChanged;

            PlayerManager playerManager = PersistentSingleton<PlayerManager>.Instance;
            playerManager.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;

            ViewModel.UpdateVisibility();
        }

        private void OnDestroy()
        {
            // Unsubscribes only while a PlayerManager instance exists.
            if (PersistentSingleton<PlayerManager>.HasExistingInstance)
            {
                PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
            }
        }

        protected override void Update()
        {
            base.Update();

            // The table is repositioned every frame while the opponents tab is shown with no
            // opponents.
            if (ViewModel.IsCurrent && IsInOpponentsTab && !Context.HasOpponents)
            {
                OpponentsTable.Reposition();
            }
        }

        public void Back()
        {
            Singleton<UIController>.Instance.SetState(UIState.Arena);
        }

        public void SelectOpponents()
        {
            // Tab switches are ignored while a load or fight request is pending, so the list
            // cannot change under an open request.
            if (_busy) return;
            Context.TabIndex = 0;
            UpdateViewModel();
        }

        public void SelectLeaderboard()
        {
            if (_busy) return;
            Context.TabIndex = 1;
            UpdateViewModel();
        }

        public void SelectResults()
        {
            if (_busy) return;
            Context.TabIndex = 2;
            UpdateViewModel();
        }

        void OnGuiStateChanged(UIController controller)
        {
            // Visibility is updated first. A screen that has become current then rebuilds its
            // active tab; otherwise it drops its back handler, opponents and reveals.
            ViewModel.UpdateVisibility();

            if (ViewModel.IsCurrent)
            {
                UpdateViewModel();
            }
            else
            {
                CleanupViewModel();
            }
        }

        void OnViewOpponent(AllyContext ally)
        {
            // Guarded by the same busy flag as fighting, so only one ally load or dungeon entry
            // runs at a time.
            if (_busy) return;

            SetBusy(true);

            PlayerManager.LoadAlly(ally.Ally)
                .ContinueWith(t =>
                {
                    // Busy is cleared before the outcome is checked, so both success and failure
                    // release the screen.
                    SetBusy(false);

                    if (t.IsSuccess)
                    {
                        ally.SetPlayer(t.Result);
                        CharacterSelectDialogModel.Show(CharacterSelectDialog, ally.Player);
                    }
                    else
                    {
                        DialogManager.ShowLocalizedAlert("AllyViewFailedTitle",
                                                      "AllyViewFailedMessage",
                                                      "AllyViewFailedOK");
                    }
                });
        }

        void OnPlayerUnseenChanged(Player player)
        {
            UpdateUnseenContext();
        }

        void UpdateViewModel()
        {
            Singleton<UIController>.Instance.AddBackHandler(OnCustomBack);

            // Stops any reveal still adding items for the tab shown before. This affects only
            // coroutines on this component.
            StopAllCoroutines();

            if (IsInOpponentsTab)
            {
                UpdateOpponentsTab();
            }
            else if (IsInLeaderboardTab)
            {
                UpdateLeaderboardTab();
            }
            else if (IsInResultsTab)
            {
                UpdateResultsTab();
            }

            UpdateUnseenContext();
        }

        void CleanupViewModel()
        {
            Singleton<UIController>.Instance.RemoveBackHandler(OnCustomBack);
            Context.Opponents.Clear();
            StopAllCoroutines();
        }

        bool OnCustomBack(UIController controller)
        {
            if (_busy)
            {
                return false;
            }

            Back();
            return true;
        }

        /// <summary>
        /// With no local player yet, the counter keeps its previous value.
        /// </summary>
        void UpdateUnseenContext()
        {
            Player local = PlayerManager.LocalPlayer;
            if (local == null)
            {
                return;
            }

            Context.ResultsCounter = local.UnseenUnrankedArenaResults.Count();
        }

        void SetBusy(bool value)
        {
            _busy = value;
            // Both the local guard and the controller's busy state change together, keyed by this
            // component.
            Singleton<UIController>.Instance.SetBusy(this, value);
        }

        void UpdateOpponentsTab()
        {
            // Old contexts are cleaned up before the list is replaced, so handlers from the
            // previous build do not stay attached.
            ScrollToTop(OpponentsScrollView);

            foreach (AllyContext context in _opponents)
            {
                UnregisterOpponentContext(context);
            }

            Player local = PlayerManager.LocalPlayer;

            // Approved allies are sorted by name. An empty ally list yields HasOpponents false and
            // an empty table.
            _opponents =
                local.ApprovedAllies
                     .Select(ally => new AllyContext(ally))
                     .OrderBy(context => context.Name)
                     .ToList();
            Context.HasOpponents = _opponents.Count > 0;

            foreach (AllyContext context in _opponents)
            {
                RegisterOpponentContext(context);
            }

            // Stopping by name only affects the coroutine started by name on the next line, which
            // restarts the reveal from an empty collection.
            StopCoroutine("UpdateOpponentsTabRoutine");
            StartCoroutine("UpdateOpponentsTabRoutine");
        }

        private void RegisterOpponentContext(AllyContext context)
        {
            context.OnView += OnViewOpponent;
            context.OnUse += OnFightOpponent;
        }

        private void UnregisterOpponentContext(AllyContext context)
        {
            context.Cleanup();
        }

        IEnumerator UpdateOpponentsTabRoutine()
        {
            Context.Opponents.Clear();
            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);
            foreach (AllyContext context in _opponents)
            {
                Context.Opponents.Add(context);
                yield return wait;
            }
        }

        void UpdateLeaderboardTab()
        {
            ScrollToTop(LeaderboardScrollView);

            foreach (AllyContext context in _leaderboard)
            {
                UnregisterLeaderboardContext(context);
            }

            // The counter is captured by the Select lambda and incremented once per ally after
            // sorting. For example, ratings 80, 65 (local) and 50 get ranks 1, 2 and 3. It
            // restarts at 1 on every rebuild.
            int rank = 1;

            Player local = PlayerManager.LocalPlayer;

            // The local player is appended as an ally. Because the sort is stable, on equal
            // ratings allies listed earlier rank ahead of the local player.
            _leaderboard = local.ApprovedAllies
                                .Concat(new Ally[]{local.ToAlly()})
                                .OrderByDescending(ally => ally.rating)
                                .Select(ally => new AllyContext(ally, rank++))
                                .ToList();

            foreach (AllyContext context in _leaderboard)
            {
                RegisterLeaderboardContext(context);
            }

            StopCoroutine("UpdateLeaderboardTabRoutine");
            StartCoroutine("UpdateLeaderboardTabRoutine");
        }

        private void RegisterLeaderboardContext(AllyContext context)
        {
            context.OnView += OnViewOpponent;
            context.OnUse += OnFightOpponent;
        }

        private void UnregisterLeaderboardContext(AllyContext context)
        {
            context.Cleanup();
        }

        IEnumerator UpdateLeaderboardTabRoutine()
        {
            Context.Leaderboard.Clear();

            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);
            foreach (AllyContext context in _leaderboard)
            {
                Context.Leaderboard.Add(context);
                yield return wait;
            }
        }

        void UpdateResultsTab()
        {
            ScrollToTop(ResultsScrollView);

            foreach (ArenaResultContext context in _results)
            {
                UnregisterResultContext(context);
            }

            Player local = PlayerManager.LocalPlayer;
            // Results without an opponent are dropped, because each result context wires handlers
            // onto its Opponent. The rest are ordered newest first.
            _results = local.UnrankedArenaResults
                            .Where(result => result.opponent != null)
                            .OrderByDescending(result => result.timestamp)
                            .Select(result => new ArenaResultContext(result))
                            .ToList();

            foreach (ArenaResultContext context in _results)
            {
                RegisterResultContext(context);
            }

            StopCoroutine("UpdateResultsTabRoutine");
            StartCoroutine("UpdateResultsTabRoutine");
        }

        private void RegisterResultContext(ArenaResultContext context)
        {
            context.Opponent.OnView += OnViewOpponent;
            context.Opponent.OnUse += OnFightOpponent;
        }

        private void UnregisterResultContext(ArenaResultContext context)
        {
            context.Cleanup();
        }

        IEnumerator UpdateResultsTabRoutine()
        {
            Context.Results.Clear();

            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);
            foreach (ArenaResultContext context in _results)
            {
                Context.Results.Add(context);
                yield return wait;
            }
        }

        /// <summary>
        /// The chosen ally is remembered for EnterDungeonRequest, and the map must be ready before
        /// the enter dialog can show the unranked arena location.
        /// </summary>
        void OnFightOpponent(AllyContext ally)
        {
            if (_busy) return;

            _opponent = ally;
            SetBusy(true);

            AutoSingleton<MapManager>.Instance.WhenReady().ContinueWith(
                t =>
                {
                    SetBusy(false);

                    // The task result is used without a success check.
                    MapModel map = t.Result;
                    MapScreenModel screenModel = MapScreenModel.Instance;
                    MapLocationContext location = new MapLocationContext(screenModel, map.UnrankedArena);
                    LocationEnterDialogModel.Show(LocationEnterDialog, location, Fight, null, ally);
                }
            );
        }

        /// <summary>
        /// The busy flag is set only after the cost check, so an unaffordable fight just shows the
        /// energy alert.
        /// </summary>
        void Fight(MapLocationModel location)
        {
            if (_busy) return;

            Player local = PlayerManager.LocalPlayer;
            if (!local.CanAfford(location.Cost))
            {
                OpenArenaEnergyDialog(location);
                return;
            }

            SetBusy(true);

            DialogManager.ShowLocalizedSpinnerAlert("UnrankedEnteringDungeon");

            PlayerEnterDungeon request = EnterDungeonRequest(location);

            CampaignService.EnterDungeon(request, false).ContinueWith(
                task =>
                {
                    // The spinner is closed and busy is cleared before the fault check, so a
                    // failed entry leaves the screen usable. Only success updates the player and
                    // starts the location's scene.
                    SetBusy(false);
                    Singleton<DialogManager>.Instance.Close();

                    if (task.IsFaulted) return;

                    PlayerManager.UpdatePlayer(task.Result).ContinueWith(t2 =>
                    {
                        Singleton<SceneManager>.Instance.Play(location.Id);
                    });
                }
            );
        }

        /// <summary>
        /// Builds the request from the location, the ally stored in _opponent, and the ids of every
        /// non-null party slot.
        /// </summary>
        PlayerEnterDungeon EnterDungeonRequest(MapLocationModel location)
        {
            Player local = PlayerManager.LocalPlayer;

            PlayerEnterDungeon request = new PlayerEnterDungeon();
            request.locationId = location.Id;
            request.allyPlayerId = _opponent.Ally.playerId;
            foreach (PlayerCharacter character in local.Party)
            {
                if (character != null)
                {
                    request.characterIds.Add(character.Data.id);
                }
            }

            return request;
        }

        void OpenArenaEnergyDialog(MapLocationModel location)
        {
            DialogManager.ShowLocalizedAlert("NeedArenaEnergyDialogTitle",
                                             "NeedArenaEnergyDialogMessage",
                                             "NeedArenaEnergyDialogOK");
        }
    }
}
