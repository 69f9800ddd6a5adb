/*
 * Runs the ranked arena screen, which has three tabs chosen by Context.TabIndex: leagues,
 * leaderboard and results. When the UI state changes to this screen, UpdateViewModel refreshes the
 * energy and league data, rebuilds the lists for the open tab and starts a loop that refreshes
 * once a second; leaving the screen clears the bound leagues list and stops every coroutine. Each
 * tab first builds private context lists and hooks their view events, then a coroutine copies them
 * into the bound lists one item at a time for a staggered reveal. A shared _busy flag, set around
 * async work such as loading the map, loading an ally or entering a dungeon, blocks tab switches
 * and most actions until that work finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Maps;

using Service;

using UnityEngine;

namespace UI
{
    public class RankedScreenModel : MainScreenModel, IRankedScreenModel
    {
        public const float InitialRevealDelay = 0.5f;
        /// <summary>
        /// Seconds between items in the reveal coroutines. With 10 leagues the first appears at
        /// once and the tenth after 9 waits, about 0.9 s later.
        /// </summary>
        public const float DelayBetweenItems = 0.1f;
        
        public GameObject LocationEnterDialog;
        public GameObject ArenaEnergyDialog;
        public GameObject ArenaShieldDialog;
        public GameObject CharacterSelectDialog;
        public GameObject LeagueInfoDialog;
        
        public UIScrollView LeaguesScrollView;
        public UIScrollView LeaderboardScrollView;
        public UIScrollView ResultsScrollView;
        
        public UITable LeaguesTable;
        public UITable LeaderboardTable;
        public UITable ResultsTable;

        public RankedScreenViewModel ViewModel { get; set; }

        /// <summary>
        /// One context for every league in content, with the highest placementPoints first; rebuilt
        /// each time the leagues tab updates.
        /// </summary>
        private List<LeagueContext> _leagues = new List<LeagueContext>();
        /// <summary>
        /// The player's earlier leagues, newest season first, shown at the end of the results tab.
        /// </summary>
        private List<LeagueContext> _previous = new List<LeagueContext>();

        /// <summary>
        /// Top players from the last leaderboard response. While this list holds anything, the
        /// leaderboard tab replays it instead of sending a new request.
        /// </summary>
        private List<AllyContext> _leaderboard = new List<AllyContext>();
        private List<AllyContext> _neighbours = new List<AllyContext>();

        private List<ArenaResultContext> _results = new List<ArenaResultContext>();
        
        /// <summary>
        /// True while a leaderboard request is in flight, so switching back to the tab does not
        /// send a second one.
        /// </summary>
        private bool _refreshingLeaderboard;

        /// <summary>
        /// Change this only through SetBusy, which also tells UIController, so both busy states
        /// stay in step.
        /// </summary>
        private bool _busy;

        protected override bool IsCurrent
        {
            get { return ViewModel.IsCurrent; }
        }

        private RankedScreenContext Context
        {
            get { return ViewModel.Context; }
        }

        private bool IsInLeaguesTab
        {
            // Tab indexes are 0 for leagues, 1 for leaderboard and 2 for results; other values
            // match no tab.
            get { return Context.TabIndex == 0; }
        }

        private bool IsInLeaderboardTab
        {
            get { return Context.TabIndex == 1; }
        }

        private bool IsInResultsTab
        {
            get { return Context.TabIndex == 2; }
        }

        private static PlayerManager PlayerManager
        {
            get { return PersistentSingleton<PlayerManager>.Instance; }
        }

        private static CampaignService CampaignService
        {
            get { return PersistentSingleton<ServiceManager>.Instance.Campaign; }
        }

        #region MonoBehaviour

        protected override void Start()
        {
            base.Start();

            // Everything the screen shows is rebuilt from OnGuiStateChanged. This subscription is
            // what makes the screen fill in when it becomes current.
            UIController.Instance.StateChangedEvent += OnGuiStateChanged;

            PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent += OnPlayerUnseenChanged;

            ViewModel.UpdateVisibility();
        }

        private void OnDestroy()
        {
            // HasExistingInstance is checked first so teardown touches Instance only when a
            // PlayerManager already exists.
            if (PersistentSingleton<PlayerManager>.HasExistingInstance)
            {
                PersistentSingleton<PlayerManager>.Instance.PlayerUnseenChangeEvent -= OnPlayerUnseenChanged;
            }
        }

        protected override void Update()
        {
            base.Update();
            
            // Only the open tab's table is repositioned, once per frame, so items added by the
            // reveal coroutines are laid out as they arrive.
            if (!ViewModel.IsCurrent) {
                return;
            }
            
            if (IsInLeaguesTab) {
                LeaguesTable.Reposition();
            }
            else if (IsInLeaderboardTab) {
                LeaderboardTable.Reposition();
            }
            else if (IsInResultsTab) {
                ResultsTable.Reposition();
            }
        }

        #endregion

        #region RankedScreenController Interface

        public void Back()
        {
            UIController.Instance.SetState(UIState.Arena);
        }
        
        public void SelectLeagues()
        {
            // Every tab switch goes through the full UpdateViewModel, which also restarts the
            // once-a-second loop.
            if (_busy) {
                return;
            }
            Context.TabIndex = 0;
            UpdateViewModel();
        }

        public void SelectLeaderboard()
        {
            // The leaderboard request uses the player's LeagueId, so this tab stays closed until
            // UpdateLeagueContext finds a league.
            if (_busy || !Context.HasLeague) {
                return;
            }
            Context.TabIndex = 1;
            UpdateViewModel();
        }

        public void SelectResults()
        {
            // HasResults is true when there is at least one ranked result or one previous league.
            if (_busy || !Context.HasResults) {
                return;
            }
            Context.TabIndex = 2;
            UpdateViewModel();
        }

        public void Fight()
        {
            if (_busy) {
                return;
            }

            // Busy is cleared inside the continuation, once the map is ready, so the location
            // dialog opens with input enabled again.
            SetBusy(true);
            
            AutoSingleton<MapManager>.Instance.WhenReady().ContinueWith(map =>
            {
                SetBusy(false);
                
                // Get location model for ranked arena location
                MapModel mapModel = map.Result;

                MapScreenModel mapScreen = MapScreenModel.Instance;

                MapLocationModel location = mapModel.RankedArena;

                MapLocationContext context = new MapLocationContext(mapScreen, location);
                
                // The dialog calls EnterFight back with the chosen location.
                LocationEnterDialogModel.Show(LocationEnterDialog, context, EnterFight);
            });
        }

        public void AddEnergyCurrency()
        {
            // Both the context flag and UIController.CanSetState must allow it, or the tap is
            // ignored.
            if (!Context.CanAddEnergyCurrency || !UIController.Instance.CanSetState) {
                return;
            }
            
            ArenaEnergyDialogModel.Show(ArenaEnergyDialog);
        }

        public void AddShield()
        {
            if (!Context.CanAddShield || !UIController.Instance.CanSetState) {
                return;
            }
            
            ArenaShieldDialogModel.Show(ArenaShieldDialog);
        }

        #endregion

        #region Event Handlers

        private void OnGuiStateChanged(UIController controller)
        {
            // Visibility is updated first so that ViewModel.IsCurrent reflects the new state
            // before choosing between rebuild and cleanup.
            ViewModel.UpdateVisibility();

            if (ViewModel.IsCurrent) {
                UpdateViewModel();
            }
            else {
                CleanupViewModel();
            }
        }

        private void OnViewOpponent(AllyContext ally)
        {
            if (_busy) {
                return;
            }

            SetBusy(true);
            
            // Fetches the full player behind the leaderboard or result entry. On success it is
            // stored on the ally context before the character dialog opens; any failure shows a
            // localized alert.
            PersistentSingleton<PlayerManager>.Instance.LoadAlly(ally.Ally).ContinueWith(t =>
            {
                SetBusy(false);
                
                if (t.IsSuccess) {
                    ally.SetPlayer(t.Result);
                    CharacterSelectDialogModel.Show(CharacterSelectDialog, ally.Player);
                }
                else {
                    DialogManager.ShowLocalizedAlert("AllyViewFailedTitle", "AllyViewFailedMessage", "AllyViewFailedOK");
                }
            });
        }

        private void OnViewLeague(LeagueContext league)
        {
            if (_busy) {
                return;
            }
            LeagueInfoDialogModel.Show(LeagueInfoDialog, league);
        }

        private void OnPlayerUnseenChanged(Player player)
        {
            UpdateUnseenContext();
        }

        #endregion

        #region View Model

        private void UpdateViewModel()
        {
            // Registers the custom back handler, which returns to the arena unless the screen is
            // busy.
            UIController.Instance.AddBackHandler(OnCustomBack);

            // Stops the previous update loop and any unfinished reveal, so items from a tab that
            // was open before do not keep arriving in its bound lists.
            StopAllCoroutines();

            UpdateEnergyContext();
            UpdateLeagueContext();

            if (IsInLeaguesTab) {
                UpdateLeaguesTab();
            }
            else if (IsInLeaderboardTab) {
                UpdateLeaderboardTab();
            }
            else if (IsInResultsTab) {
                UpdateResultsTab();
            }
            
            UpdateUnseenContext();
            
            // Started last, so after each rebuild exactly one new refresh loop runs.
            StartCoroutine(UpdateRoutine());
        }

        private void CleanupViewModel()
        {
            UIController.Instance.RemoveBackHandler(OnCustomBack);

            // Only the leagues list is emptied here; the leaderboard and results lists keep their
            // items until their tab coroutines clear them.
            Context.Leagues.Clear();
            
            StopAllCoroutines();
        }

        private bool OnCustomBack(UIController controller)
        {
            if (_busy) {
                // Returning false leaves the back press unhandled while an async call is pending;
                // true means it was handled.
                return false;
            }

            Back();
            return true;
        }
        
        private void UpdateUnseenContext()
        {
            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            if (player == null) {
                return;
            }

            // Feeds the results tab badge: the number of ranked results the player has not seen
            // yet.
            Context.ResultsCounter = player.UnseenRankedArenaResults.Count();
        }

        private void SetBusy(bool value)
        {
            _busy = value;
            UIController.Instance.SetBusy(this, value);
        }
        
        #endregion

        #region League Context

        private void UpdateLeagueContext()
        {
            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            Proto.League league = player.League;
            
            // The constant falls back to 5 when content does not define it; a level 4 player with
            // minimum 5 is locked.
            Context.MinLevel = ContentManager.GetIntConstant("ARENA_RANKED_MIN_LEVEL", 5);
            Context.Locked = player.Level < Context.MinLevel;
            Context.HasLeague = league != null;
            Context.CanAddShield = league != null;
            Context.RankingPoints = player.RankingPoints;
            // Net change over every ranked result, e.g. results worth +12, -5 and +8 give 15.
            Context.RankingPointsDelta = player.RankedArenaResults.Sum(r => r.points);
            Context.HasResults = player.RankedArenaResults.Count > 0 || player.PreviousLeagues.Count > 0;

            if (league != null) {
                if (Context.League != null) {
                    // The old league context is unhooked before it is replaced, so it no longer
                    // opens the league dialog.
                    UnregisterLeagueContext(Context.League);
                }
                Context.League = new LeagueContext(league, true);
                Context.Rank = new AllyContext(player.ToAlly());
                // MyLeagues and MyRanks each hold just the player's current league and own rank
                // entry.
                Context.MyLeagues.Set(Context.League);
                Context.MyRanks.Set(Context.Rank);
                RegisterLeagueContext(Context.League);
            }
            else {
                Context.League = null;
                Context.Rank = null;
                Context.MyLeagues.Clear();
                Context.MyRanks.Clear();
            }
        }

        #endregion

        #region Update

        private IEnumerator UpdateRoutine()
        {
            WaitForSeconds updateWait = new WaitForSeconds(1);

            // The first refresh comes one second after the loop starts, because UpdateViewModel
            // has just refreshed everything.
            yield return updateWait;

            // Runs until the screen stops being current or StopAllCoroutines ends it; each pass
            // updates the player's league, every listed league and the energy display.
            while (IsCurrent) {
                if (Context.League != null) {
                    Context.League.UpdateContext();
                }
                foreach (LeagueContext league in _leagues) {
                    league.UpdateContext();
                }
                foreach (LeagueContext league in Context.MyLeagues.Items) {
                    league.UpdateContext();
                }
                UpdateEnergyContext();
                yield return updateWait;
            }
        }

        #endregion

        #region Energy Context

        private void UpdateEnergyContext()
        {
            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            int energy = player.ArenaEnergy;

            Context.EnergyCurrency = energy;
            
            int threshold = ContentManager.GetIntConstant("ARENA_ENERGY_LOW_THRESHOLD", 3);

            Context.EnergyEmpty = player.IsArenaEnergyEmpty;
            // Low means from 1 up to the threshold (default 3): energy 2 is low, while energy 0 is
            // not low and is handled by the empty case.
            Context.EnergyLow = energy > 0 && energy <= threshold;
            Context.EnergyCurrencyMax = player.ArenaEnergyRechargeMax;
            Context.EnergyMax = player.IsArenaEnergyRechargeMax;

            if (Context.EnergyEmpty) {
                DateTime serverTime = PersistentSingleton<UserManager>.Instance.GetServerTime();
                DateTime nextReset = player.ArenaEnergyRechargeTime;
                
                TimeSpan resetDuration = nextReset - serverTime;
                
                // While the recharge time is still ahead, the countdown to it replaces the energy
                // count. Once it has passed, the low format with the counts is shown.
                if (serverTime < nextReset) {
                    Context.EnergyCurrencyText = Localize.TimeSpan(resetDuration);
                }
                else {
                    string text = Localization.Get("ArenaEnergyLowFormat");
                    Context.EnergyCurrencyText = string.Format(text, Context.EnergyCurrency, Context.EnergyCurrencyMax);
                }
            }
            else {
                string key;

                // The low format takes precedence over the max format, which takes precedence over
                // the normal one. In every format {0} is current energy and {1} is the recharge
                // maximum.
                if (Context.EnergyLow) {
                    key = "ArenaEnergyLowFormat";
                }
                else if (Context.EnergyMax) {
                    key = "ArenaEnergyMaxFormat";
                }
                else {
                    key = "ArenaEnergyFormat";
                }
                
                string text = Localization.Get(key);
                
                Context.EnergyCurrencyText = string.Format(text, Context.EnergyCurrency, Context.EnergyCurrencyMax);
            }
        }

        #endregion

        #region Leagues Tab

        private void UpdateLeaguesTab()
        {
            ScrollToTop(LeaguesScrollView);

            // Old contexts are unhooked before the list is replaced, so discarded entries stop
            // calling OnViewLeague.
            foreach (LeagueContext previous in _leagues) {
                UnregisterLeagueContext(previous);
            }
            
            Content content = PersistentSingleton<ContentManager>.Instance.Content;
            _leagues = content.Data.leagues.OrderByDescending(league => league.placementPoints).Select(league => new LeagueContext(league, true)).ToList();

            // In the descending order, every league listed after the active one is marked
            // complete. For leagues with 300, 200 and 100 placement points, where 200 is active,
            // only the 100 league is marked; the active league itself is not.
            bool activeNext = false;
            
            foreach (LeagueContext league in _leagues) {
                if (activeNext) {
                    league.IsComplete = true;
                }

                if (league.IsActive) {
                    activeNext = true;
                }
            }

            foreach (LeagueContext context in _leagues) {
                RegisterLeagueContext(context) ;
            }
            
            // The string form is used for both calls so StopCoroutine can find and stop the reveal
            // started by name.
            StopCoroutine("UpdateLeaguesTabRoutine");
            StartCoroutine("UpdateLeaguesTabRoutine");
        }

        private IEnumerator UpdateLeaguesTabRoutine()
        {
            // The bound list is emptied first, so the reveal always starts from nothing, even when
            // shown again from cache.
            Context.Leagues.Clear();

            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);
            
            foreach (LeagueContext context in _leagues) {
                Context.Leagues.Add(context);
                yield return wait;
            }
        }

        private void RegisterLeagueContext(LeagueContext context)
        {
            context.OnView += OnViewLeague;
        }
        
        private void UnregisterLeagueContext(LeagueContext context)
        {
            // Assigning null removes every handler on OnView, not just OnViewLeague.
            context.OnView = null;
        }
        
        #endregion

        #region Leaderboard Tab

        private void UpdateLeaderboardTab()
        {
            ScrollToTop(LeaderboardScrollView);

            // The scroll still happens, but the list fills only when the pending request
            // completes.
            if (_refreshingLeaderboard) {
                return;
            }
            
            if (_leaderboard.Count > 0) {
                StopCoroutine("UpdateLeaderboardTabRoutine");
                StartCoroutine("UpdateLeaderboardTabRoutine");
            }
            else {
                Player local = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

                _refreshingLeaderboard = true;
                
                PersistentSingleton<ServiceManager>.Instance.League.Leaderboard(local.LeagueId).ContinueWith(t =>
                {
                    _refreshingLeaderboard = false;

                    // On failure the old lists and counts stay as they were, and the flag is
                    // already cleared so a later visit can retry.
                    if (t.IsFaulted) {
                        return;
                    }
                    
                    foreach (AllyContext previous in _leaderboard) {
                        UnregisterLeaderboardContext(previous);
                    }
                    foreach (AllyContext previous in _neighbours) {
                        UnregisterLeaderboardContext(previous);
                    }

                    // topPlayers become the leaderboard and nearPlayers the neighbours. The counts
                    // are set before the reveal so the view can size itself before the items
                    // arrive.
                    _leaderboard = t.Result.topPlayers.Select(ally => new AllyContext(ally)).ToList();
                    _neighbours = t.Result.nearPlayers.Select(ally => new AllyContext(ally)).ToList();

                    Context.LeaderboardCount = _leaderboard.Count;
                    Context.NeighbourCount = _neighbours.Count;

                    foreach (AllyContext context in _leaderboard) {
                        RegisterLeaderboardContext(context);
                    }
                    foreach (AllyContext context in _neighbours) {
                        RegisterLeaderboardContext(context);
                    }
                    
                    StopCoroutine("UpdateLeaderboardTabRoutine");
                    StartCoroutine("UpdateLeaderboardTabRoutine");
                });
            }
        }

        private void RegisterLeaderboardContext(AllyContext context)
        {
            context.OnView += OnViewOpponent;
        }

        private void UnregisterLeaderboardContext(AllyContext context)
        {
            context.Cleanup();
        }
        
        private IEnumerator UpdateLeaderboardTabRoutine()
        {
            Context.Leaderboard.Clear();
            Context.Neighbours.Clear();

            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);

            // The top players are added first, then the neighbours, each item one
            // DelayBetweenItems after the last.
            foreach (AllyContext context in _leaderboard) {
                Context.Leaderboard.Add(context);
                yield return wait;
            }
            foreach (AllyContext context in _neighbours) {
                Context.Neighbours.Add(context);
                yield return wait;
            }
        }
        
        #endregion
        
        #region Results Tab

        private void UpdateResultsTab()
        {
            ScrollToTop(ResultsScrollView);

            foreach (ArenaResultContext context in _results) {
                UnregisterResultContext(context);
            }
            foreach (LeagueContext result in _previous) {
                UnregisterPreviousLeagueContext(result);
            }
            
            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;
            
            // Results with no opponent are dropped, since RegisterResultContext hooks the
            // opponent's view event. The rest are ordered newest timestamp first.
            _results = player.RankedArenaResults
                .Where(result => result.opponent != null)
                .OrderByDescending(result => result.timestamp)
                .Select(result => new ArenaResultContext(result))
                .ToList();

            // Previous leagues are shown newest season first, each built with false where current
            // leagues pass true.
            _previous = player.PreviousLeagues
                .OrderByDescending(league => league.season)
                .Select(league => new LeagueContext(league, false))
                .ToList();

            Context.PreviousCount = _previous.Count;
            Context.ResultsCount = _results.Count;
            
            foreach (ArenaResultContext context in _results) {
                RegisterResultContext(context);
            }
            foreach (LeagueContext context in _previous) {
                RegisterPreviousLeagueContext(context);
            }
            
            StopCoroutine("UpdateResultsTabRoutine");
            StartCoroutine("UpdateResultsTabRoutine");
        }

        private void RegisterResultContext(ArenaResultContext context)
        {
            // Tapping an opponent in a result opens the same character view as a leaderboard
            // entry.
            context.Opponent.OnView += OnViewOpponent;
        }

        private void UnregisterResultContext(ArenaResultContext context)
        {
            context.Cleanup();
        }
        
        private void RegisterPreviousLeagueContext(LeagueContext context)
        {
            context.OnView += OnViewLeague;
        }

        private void UnregisterPreviousLeagueContext(LeagueContext context)
        {
            context.OnView = null;
        }

        private IEnumerator UpdateResultsTabRoutine()
        {
            Context.Results.Clear();
            Context.Previous.Clear();

            WaitForSeconds wait = new WaitForSeconds(DelayBetweenItems);

            // Results are revealed before previous leagues, which is the order the tab lists them.
            foreach (ArenaResultContext context in _results) {
                Context.Results.Add(context);
                yield return wait;
            }
            foreach (LeagueContext context in _previous) {
                Context.Previous.Add(context);
                yield return wait;
            }
        }

        #endregion
        
        #region Enter Ranked Dungeon

        private void EnterFight(MapLocationModel location)
        {
            // Also guarded because this runs as a dialog callback, after Fight has already cleared
            // busy.
            if (_busy) {
                return;
            }

            Player player = PersistentSingleton<PlayerManager>.Instance.LocalPlayer;

            // CanAfford checks the location's cost against the player; when it fails, an alert is
            // shown and no request is sent.
            if (!player.CanAfford(location.Cost)) {
                // not enough arena energy, tell the user
                OpenArenaEnergyDialog(location);
            }
            else {
                SetBusy(true);
                DialogManager.ShowLocalizedSpinnerAlert("RankedEnteringDungeon");

                Proto.PlayerEnterDungeon request = EnterDungeonRequest(location);

                // Busy is cleared and the spinner closed before the result is checked, so a
                // failure just returns to the screen without further action.
                CampaignService.EnterDungeon(request, false).ContinueWith(task =>
                {
                    SetBusy(false);
                    
                    Singleton<DialogManager>.Instance.Close();

                    if (task.IsFaulted) {
                        return;
                    }

                    // The scene starts only after the player data from the response has been
                    // applied, and it starts whether or not that update succeeds.
                    PlayerManager.UpdatePlayer(task.Result).ContinueWith(t2 =>
                    {
                        Singleton<SceneManager>.Instance.Play(location.Id);
                    });
                });
            }
        }

        private Proto.PlayerEnterDungeon EnterDungeonRequest(MapLocationModel location)
        {
            Player player = PlayerManager.LocalPlayer;

            // need to let server know who the player's selected team is for this dungeon
            Proto.PlayerEnterDungeon request = new Proto.PlayerEnterDungeon {
                locationId = location.Id
            };

            // Empty party slots are skipped, so a three-slot party with a null middle slot sends
            // two character ids.
            foreach (var c in player.Party) {
                if (c != null) {
                    request.characterIds.Add(c.Data.id);
                }
            }

            return request;
        }
        
        private void OpenArenaEnergyDialog(MapLocationModel location)
        {
            DialogManager.ShowLocalizedAlert("NeedArenaEnergyDialogTitle", "NeedArenaEnergyDialogMessage", "NeedArenaEnergyDialogOK");
        }
        
        #endregion
    }
}
