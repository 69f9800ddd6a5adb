/*
 * Runs one dungeon session in the scene. Start resolves the location, and InitializeDungeon waits
 * for the player and content, then builds the Dungeon object, the DungeonSimulator and the left
 * player before handing off to PlayDungeon. PlayDungeon loops room by room through Combat and then
 * one of Defeat, Victory or Advance, until Started is cleared or a ServiceException is stored.
 * Each cleared room appends a CompleteDungeonRoom to dungeonRoomCompletionParams, and the whole
 * list goes to the server in one batched call on victory, defeat or forfeit. Service Tasks are
 * polled from coroutines frame by frame, and their player data is applied through
 * PlayerManager.UpdatePlayer before any scene change.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using System.Linq;

using Foundation;


using Proto;

using Service;

using Stories;

using UI;

using UnityEngine;
using Character = Proto.Character;

namespace Dungeons {
    /// <summary>
    /// A scene component reached through Singleton&lt;DungeonManager&gt;; once StartSimulation has
    /// run, its FixedUpdate drives the simulator.
    /// </summary>
    public class DungeonManager : Singleton<DungeonManager> {
        public delegate void DungeonManagerEventHandler();
        /// <summary>
        /// Receives the player being replaced, which is null the first time a side is set, and the
        /// new one.
        /// </summary>
        public delegate void DungeonManagerPlayerChangeEventHandler(DungeonPlayer previous, DungeonPlayer current);
        public delegate void DungeonManagerResultEventHandler(PlayerDungeonResult result);

        /// <summary>
        /// Raised by SetLeftPlayer and SetRightPlayerModel only after the new player has its
        /// simulation and death handler in place.
        /// </summary>
        public event DungeonManagerPlayerChangeEventHandler LeftPlayerChangedEvent;
        public event DungeonManagerPlayerChangeEventHandler RightPlayerChangedEvent;

        /// <summary>
        /// LoadedEvent fires only the first time combat is ready. StartedEvent fires whenever
        /// PlayDungeon moves Started from false to true, and that includes the restart after a
        /// revive.
        /// </summary>
        public event DungeonManagerEventHandler CreatedEvent;
        public event DungeonManagerEventHandler LoadedEvent;
        public event DungeonManagerEventHandler StartedEvent;
        /// <summary>
        /// EnterCombatEvent fires before the characters walk in. StartCombatEvent fires after the
        /// board is enabled and simulator combat has begun. EndCombatEvent fires when either side's
        /// characters are all dead.
        /// </summary>
        public event DungeonManagerEventHandler EnterCombatEvent;
        public event DungeonManagerEventHandler StartCombatEvent;
        public event DungeonManagerEventHandler EndCombatEvent;
        /// <summary>
        /// AdvanceEvent fires before a room is left. RoomCompleteEvent carries only that room's
        /// loot. DungeonVictoryEvent fires before the server call, and DungeonCompleteEvent carries
        /// the server's victory result.
        /// </summary>
        public event DungeonManagerEventHandler AdvanceEvent;
        public event DungeonManagerResultEventHandler RoomCompleteEvent;
        public event DungeonManagerResultEventHandler DungeonCompleteEvent;
        public event DungeonManagerEventHandler DungeonVictoryEvent;
        /// <summary>
        /// Carries the server result for a PvP defeat and null for a PvE defeat.
        /// </summary>
        public event DungeonManagerResultEventHandler DungeonFailedEvent;

        /// <summary>
        /// Choices after a defeat, handled by AcceptDefeat. Revive continues the current room,
        /// Retry re-enters the dungeon, and Retreat and Abandon leave it. Only Retreat sets the
        /// retreat flag in the room request.
        /// </summary>
        public enum DefeatOption {
            Retreat,
            Abandon,
            Retry,
            Revive
        }

        /// <summary>
        /// Tick duration given to the simulator in CreateSimulation. Singleplayer combat also uses
        /// it as the turn duration, with a start delay of 0.
        /// </summary>
        public int SimulatorTickDuration = 20;
        /// <summary>
        /// When true, nothing here creates the left player, simulation creation and start are
        /// mirrored to DungeonManagerImmediate, and the turn simulator is not marked offline.
        /// </summary>
        public bool Multiplayer = false;

        public int DefaultLocationId = 1;
        public int DefaultCampaignId = 1;
        public string DefaultAllyPlayerId;

        public DungeonLosses Losses = new DungeonLosses();
        // PVP dungeonV2 does not account for timeouts in between rooms and will fail.
        // PVE will complete after each room and thus completes one room late.
        // Save the success for each room and then batch every player at the end.
        private List<CompleteDungeonRoom> dungeonRoomCompletionParams = new List<CompleteDungeonRoom>();

        /// <summary>
        /// Read from the content constant CHARACTER_SEPARATION_DISTANCE, with 0 as the fallback,
        /// cast to int and passed to the DungeonSimulator constructor. Content must already be set
        /// when this is read.
        /// </summary>
        public int CharacterDistance {
            get { return (int)Content.GetNumericConstant("CHARACTER_SEPARATION_DISTANCE", 0); }
        }

        /// <summary>
        /// Incremented after each combat the left player survives, by the number of characters the
        /// right player had.
        /// </summary>
        public int EnemiesDefeated { get; private set; }

        /// <summary>
        /// Taken from SceneState in Start, or from the local player's saved dungeon when the scene
        /// value is zero or less.
        /// </summary>
        public int LocationId { get; private set; }

        /// <summary>
        /// Looked up from content on every read rather than cached.
        /// </summary>
        public MapLocation Location
        {
            get { return ContentManager.Instance.Content.DungeonLocations[LocationId]; }
        }

        /// <summary>
        /// The local player's dungeon state, assigned once PlayerManager is ready. It supplies the
        /// dungeon id, the room id, per-room seeds, room loot, and the party and board sent back to
        /// the server.
        /// </summary>
        public Service.DungeonState State { get; private set; }

        public DungeonSimulator Simulator { get; private set; }

        public TurnSynchronizer TurnSynchronizer { get; private set; }

        public Dungeon Dungeon { get; private set; }

        public DungeonPlayer LeftPlayer { get; private set; }

        public DungeonPlayer RightPlayer { get; private set; }

        public bool Loaded { get; private set; }

        public bool Singleplayer {
            get { return !Multiplayer; }
        }

        public bool Started { get; private set; }

        /// <summary>
        /// True from Simulator.StartCombat until OnAllCharactersDead; Combat waits for it to go
        /// false.
        /// </summary>
        public bool InCombat { get; private set; }

        public Service.Content Content { get; private set; }

        /// <summary>
        /// Stored when a service call faults. Any non-null value stops the PlayDungeon loop after
        /// its current step.
        /// </summary>
        public Service.ServiceException ServiceException { get; private set; }

        /// <summary>
        /// Set only after the player update has completed, on victory, on a PvP defeat, or after an
        /// accepted defeat.
        /// </summary>
        public PlayerDungeonResult DungeonResult { get; private set; }

        /// <summary>
        /// Grows by each room's loot in Advance across the whole run.
        /// </summary>
        public List<PlayerReward> Rewards { get; private set; }

        /// <summary>
        /// Gates FixedUpdate. StartSimulation sets it and Advance clears it, so the next room's
        /// Combat has to start turns again.
        /// </summary>
        private bool simulationStarted;
        /// <summary>
        /// Set by Forfeit and cleared again if the forfeit call faults. While it is set, Advance,
        /// Victory and Defeat return at once, so no further room, victory or defeat step runs while
        /// the forfeit is in flight.
        /// </summary>
        private bool forfeiting;

        #region Lifecycle

        /// <summary>
        /// Both branches resolve a MapLocation and start the same InitializeDungeon coroutine; they
        /// differ only in where LocationId comes from.
        /// </summary>
        private void Start() {
            Rewards = new List<PlayerReward>();
            LocationId = SceneState.Instance.LocationId;

            // If no dungeon was passed via scene, we are logged in and bounced right into the dungeon screen
            if (LocationId <= 0) {
                Debug.LogWarning("Dungeon id not passed into scene, this is unexpected.");
                // Falls back to the dungeon location saved on the local player.
                LocationId = PlayerManager.Instance.LocalPlayer.Data.dungeon.locationId;
                MapLocation location = ContentManager.Instance.Content.DungeonLocations[LocationId];
                StartCoroutine(InitializeDungeon(location));
            } else {
                MapLocation location = ContentManager.Instance.Content.DungeonLocations[LocationId];
                StartCoroutine(InitializeDungeon(location));
            }
        }

        /// <summary>
        /// Steps the simulator on Unity's fixed timestep, only between StartSimulation and the next
        /// Advance.
        /// </summary>
        private void FixedUpdate() {
            if (simulationStarted) {
                Simulator.Update();
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Returns early when the same player is passed again, which keeps the death handler from
        /// being subscribed twice. The new player gets its simulation before the change event
        /// fires, and the death handler moves from the previous player to the new one.
        /// </summary>
        public void SetLeftPlayer(DungeonPlayer player) {
            if (LeftPlayer == player) {
                return;
            }

            DungeonPlayer previous = LeftPlayer;
            LeftPlayer = player;
            player.CreateSimulation(Simulator, Content);

            player.AllCharactersDeadEvent += OnAllCharactersDead;

            if (previous != null) {
                previous.AllCharactersDeadEvent -= OnAllCharactersDead;
            }

            if (LeftPlayerChangedEvent != null) {
                LeftPlayerChangedEvent(previous, LeftPlayer);
            }
        }

        #endregion

        #region API

        /// <summary>
        /// Checks the left player's id first, then the right player's, and returns null when
        /// neither matches. Both players must already exist, because each Id is read.
        /// </summary>
        public DungeonPlayer GetPlayer(string id) {
            return LeftPlayer.Id == id ? LeftPlayer : RightPlayer.Id == id ? RightPlayer : null;
        }

        /// <summary>
        /// Returns RightPlayer for the left player, and LeftPlayer for any other argument,
        /// including null or a player outside this dungeon.
        /// </summary>
        public DungeonPlayer GetOpponentPlayer(DungeonPlayer player) {
            return (player == LeftPlayer) ? RightPlayer : LeftPlayer;
        }

        /// <summary>
        /// Begins turns on the local simulator and, in multiplayer, on DungeonManagerImmediate with
        /// the same timings. The flag is set last, so FixedUpdate only ticks once turns have begun.
        /// </summary>
        public void StartSimulation(int turnStartDelay, int turnDuration) {
            Simulator.Turns.Begin(turnStartDelay, turnDuration);

            if (Multiplayer) {
                DungeonManagerImmediate.Instance.StartSimulation(turnStartDelay, turnDuration);
            }

            simulationStarted = true;
        }

        /// <summary>
        /// Reached through OnTurnsPausedChanged. It pauses simulator combat and both players, so
        /// both players must exist by then.
        /// </summary>
        public void PauseSimulation() {
            Simulator.PauseCombat();
            LeftPlayer.Pause();
            RightPlayer.Pause();
        }

        public void ResumeSimulation() {
            Simulator.ResumeCombat();
            LeftPlayer.Resume();
            RightPlayer.Resume();
        }

        /// <summary>
        /// Sends every room saved so far, without the current room, in one batched forfeit. On
        /// failure the flag is cleared so the room loop can carry on. On success the player is
        /// updated, time resumes and the scene returns home. The returned task completes when the
        /// first continuation returns, before the player update and the scene change have finished.
        /// </summary>
        public Task Forfeit() {
            TrackDungeonPlay("Forfeit");

            forfeiting = true;

            CompleteDungeonParams request = new CompleteDungeonParams();

            request.rooms.AddRange(dungeonRoomCompletionParams);

            return ServiceManager.Instance.Campaign.BatchDungeonForfeit(State.Data.dungeonId, request).ContinueWith(task => {
                if (task.IsFaulted) {
                    forfeiting = false;
                    return;
                }
                PlayerManager.Instance.UpdatePlayer(task.Result.playerOrPatch).ContinueWith(t2 => {
                    TimeManager.Instance.Resume();
                    SceneManager.Instance.Home();
                });
            });
        }

        /// <summary>
        /// Revive, Retreat, Abandon and Retry each run AcceptDefeat as a coroutine and expose its
        /// outcome through a TaskCompletionSource. It completes with true on success, or fails with
        /// the stored ServiceException when a service call faults.
        /// </summary>
        public Task<bool> Revive() {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            StartCoroutine(AcceptDefeat(DefeatOption.Revive, tcs));
            return tcs.Task;
        }

        public Task<bool> Retreat() {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            StartCoroutine(AcceptDefeat(DefeatOption.Retreat, tcs));
            return tcs.Task;
        }

        /// <summary>
        /// With targetState left at None the player exits the dungeon; any other value goes home to
        /// that UI state.
        /// </summary>
        public Task<bool> Abandon(UIState targetState = UIState.None) {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            StartCoroutine(AcceptDefeat(DefeatOption.Abandon, tcs, targetState));
            return tcs.Task;
        }

        public Task<bool> Retry() {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            StartCoroutine(AcceptDefeat(DefeatOption.Retry, tcs));
            return tcs.Task;
        }

        /// <summary>
        /// Does nothing while Dungeon is null, for example before CreateDungeon has finished or
        /// after it has failed.
        /// </summary>
        public void PauseAdvance() {
            if (Dungeon != null) {
                Dungeon.PauseAdvance();
            }
        }

        public void ResumeAdvance() {
            if (Dungeon != null) {
                Dungeon.ResumeAdvance();
            }
        }

        #endregion

        /// <summary>
        /// Subscribed in CreateSimulation. It mirrors the turn simulator's pause flag onto
        /// simulator combat and both players.
        /// </summary>
        private void OnTurnsPausedChanged(TurnsSimulator turnsSimulator) {
            if (turnsSimulator.TurnsPaused) {
                PauseSimulation();
            } else {
                ResumeSimulation();
            }
        }

        /// <summary>
        /// Applies the combat clock's new TimeScale to both players' active characters, so both
        /// must exist when the scale changes.
        /// </summary>
        private void OnCombatTimeScaleChanged(TimeSimulator simulator) {
            LeftPlayer.ActiveCharacter.SetTimeScale(simulator.TimeScale);
            RightPlayer.ActiveCharacter.SetTimeScale(simulator.TimeScale);
        }

        /// <summary>
        /// Subscribed on both sides, so either side losing every character ends combat. Clearing
        /// InCombat releases the wait loop in Combat, which then uses LeftPlayer.IsAlive to tell a
        /// win from a loss.
        /// </summary>
        private void OnAllCharactersDead(DungeonPlayer player) {
            InCombat = false;
            if (EndCombatEvent != null) {
                EndCombatEvent();
            }
        }

        #region Coroutines

        /// <summary>
        /// The order matters. State and Content must be set before CreateDungeon and
        /// CreateSimulation read them, and the simulator must exist before the left player is
        /// built, since the DungeonPlayer constructor and CreateSimulation both use it.
        /// </summary>
        private IEnumerator InitializeDungeon(MapLocation location) {
            Task<Service.Player> playerManagerTask = PlayerManager.Instance.WhenReady();
            while (!playerManagerTask.IsCompleted) {
                yield return new WaitForEndOfFrame();
            }

            State = PlayerManager.Instance.LocalPlayer.Dungeon;
            Content = ContentManager.Instance.Content;

            yield return StartCoroutine(CreateDungeon());

            // The implicit bool check is false when CreateDungeon left Dungeon unset after a
            // failed load or a missing asset. In that case initialization stops and the error
            // dialog takes over.
            if (!Dungeon) {
                Debug.LogError("Failed to create dungeon with id: " + location.dungeonId);
                ShowInitializationErrorDialog();
                yield break;
            }

            CreateSimulation(location);

            // In multiplayer nothing here creates the left player, so LeftPlayer must already be
            // set by the time the next line reads it.
            if (Singleplayer) {
                yield return StartCoroutine(CreateLeftPlayer(State.Data.player));
            }
            // The board stays off until StartCombat or ResumeCombat enables it.
            LeftPlayer.BoardManager.SetEnabled(false);

            while (!StoryManager.Instance.Loaded) {
                yield return new WaitForEndOfFrame();
            }

            yield return StartCoroutine(PlayDungeon());
        }

        private void ShowInitializationErrorDialog() {
            DialogManager.ShowLocalizedAlert("DungeonInitErrorTitle", "DungeonInitErrorMessage", "DungeonInitErrorOK");
            DialogManager.ButtonClicked += OnErrorDialogClicked;
            DialogManager.Cancelled += OnErrorDialogCancelled;
        }

        private void OnErrorDialogClicked(string button) {
            Forfeit();
        }

        private void OnErrorDialogCancelled() {
            Forfeit();
        }

        /// <summary>
        /// Each pass handles one room: it fights if the room has an enemy, then chooses defeat,
        /// victory or advance. Victory and Defeat clear Started to end the loop, and a stored
        /// ServiceException also ends it. resume is true only for the first pass after a revive, so
        /// only that combat keeps the current enemy and uses ResumeCombat.
        /// </summary>
        private IEnumerator PlayDungeon(bool resume = false) {
            SetStarted();

            // Waiting for the intro story scene to end before starting music. The intro story calls
            // deactivate on the music player to stop the default menu music during the intro.
            AutoSingleton<MusicManager>.Instance.PlayTrack("Combat", true);

            while (Started && ServiceException == null) {
                if (Dungeon.Room.HasEnemy) {
                    yield return StartCoroutine(Combat(resume));
                    resume = false;
                }

                if (LeftPlayer.IsDead) {
                    yield return StartCoroutine(Defeat());
                } else if (Dungeon.Complete) {
                    yield return StartCoroutine(Victory());
                } else {
                    yield return StartCoroutine(Advance());
                }
            }
        }

        /// <summary>
        /// On resume the existing right player is kept; otherwise the room's enemy model replaces
        /// it. The coroutine then waits, in order, for both players to load, for the simulation to
        /// start and for the board layout to finish, before marking the manager loaded.
        /// </summary>
        private IEnumerator Combat(bool resume) {
            if (Singleplayer && !resume) {
                SetRightPlayerModel(Dungeon.Room.GetEnemyPlayerModel());
            }

            while (!PlayersLoaded()) {
                yield return null;
            }

            // Singleplayer starts turns here with no delay. In multiplayer the next loop waits
            // until StartSimulation is called.
            if (Singleplayer && !simulationStarted) {
                StartSimulation(0, SimulatorTickDuration);
            }

            while (!simulationStarted) {
                yield return null;
            }

            while (!LeftPlayer.BoardManager.LayoutComplete) {
                yield return null;
            }
            SetLoaded();

            if (resume) {
                yield return StartCoroutine(ResumeCombat());
            } else {
                yield return StartCoroutine(StartCombat());
            }

            // Waits until OnAllCharactersDead clears InCombat.
            while (InCombat) {
                yield return new WaitForEndOfFrame();
            }
            Simulator.EndCombat();

            // On the final room the win pose and notice are skipped here, because Victory plays
            // its own.
            if (LeftPlayer.IsAlive && !Dungeon.Complete) {
                LeftPlayer.ActiveCharacter.Win();
                NotificationManager.Instance.ShowCombatNotification(Localization.Get("DungeonVictory"));
            }
            // Counted even on the final room. For example, beating a room with three enemy
            // characters adds 3.
            if (LeftPlayer.IsAlive) {
                EnemiesDefeated += RightPlayer.Characters.Count;
            }

            // If a match was in progress when combat ended, waits for it to finish and then
            // another half second before disabling the board. A further 2 seconds pass before the
            // caller moves on.
            bool matching = LeftPlayer.BoardManager.IsMatching;
            while (LeftPlayer.BoardManager.IsMatching) {
                yield return new WaitForEndOfFrame();
            }
            if (matching) {
                yield return new WaitForSeconds(0.5f);
            }
            LeftPlayer.BoardManager.SetEnabled(false);

            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Used after a revive. The enemy is kept, the left player is revived, and after 1 second
        /// the board and combat resume without the entry sequence.
        /// </summary>
        private IEnumerator ResumeCombat() {
            LeftPlayer.Revive();
            yield return new WaitForSeconds(1f);
            LeftPlayer.BoardManager.SetEnabled(true);

            InCombat = true;
            Simulator.StartCombat();
        }

        /// <summary>
        /// Entry sequence: camera switch, both players initialized from the room's two sides, the
        /// left character enters, and the right enters once the game state stops blocking it. After
        /// 3 seconds both challenge; after 2 more the fight notice shows, the board is enabled and
        /// combat starts. StartCombatEvent fires only after InCombat is true.
        /// </summary>
        private IEnumerator StartCombat() {
            CameraController.Instance.CombatMode();
            LeftPlayer.InitializeCombat(Dungeon.Room.Left);
            RightPlayer.InitializeCombat(Dungeon.Room.Right);

            if (EnterCombatEvent != null) {
                EnterCombatEvent();
            }

            LeftPlayer.ActiveCharacter.EnterCombat();

            while (Simulator.GameState.DisableEnemyEnter) {
                yield return new WaitForEndOfFrame();
            }

            RightPlayer.ActiveCharacter.EnterCombat();

            yield return new WaitForSeconds(3.0f);
            LeftPlayer.ActiveCharacter.Challenge();
            RightPlayer.ActiveCharacter.Challenge();

            yield return new WaitForSeconds(2);
            NotificationManager.Instance.ShowCombatNotification(Localization.Get("DungeonFight"));
            LeftPlayer.BoardManager.SetEnabled(true);

            InCombat = true;
            Simulator.StartCombat();

            if (StartCombatEvent != null) {
                StartCombatEvent();
            }
        }

        /// <summary>
        /// The next room id is read before Dungeon.Advance moves Room on, so the seed applied
        /// afterwards belongs to the room being entered. Turns are stopped and simulationStarted is
        /// cleared so the next Combat starts a fresh turn run.
        /// </summary>
        private IEnumerator Advance() {
            if (forfeiting) {
                yield break;
            }

            if (AdvanceEvent != null) {
                AdvanceEvent();
            }

            // Only the first exit of the current room is followed.
            int nextRoomId = Dungeon.Room.Model.Data.exits[0];

            Simulator.Turns.Stop();
            simulationStarted = false;
            LeftPlayer.BoardManager.SetEnabled(false);

            //Apply rewards of this room first, because upcoming result dialog might show up (level up etc)
            CompleteDungeonRoom complete = GetDungeonRoomCompleteParams(Dungeon.Room.Model.Id);
            dungeonRoomCompletionParams.Add(complete);
            PlayerDungeonResult result = new PlayerDungeonResult();
            // Copies the loot entry whose roomId matches this room into the result and into the
            // running Rewards list.
            result.rewards.AddRange(State.Data.roomLoot.Find(r => r.roomId == complete.dungeonRoomId).loot);
            Rewards.AddRange(result.rewards);
            if (RoomCompleteEvent != null) {
                RoomCompleteEvent(result);
            }

            yield return StartCoroutine(Dungeon.Advance());

            // Reseeds the simulator for the new room from State's per-room seeds.
            int seed = State.RoomSeeds[nextRoomId].seed;
            Simulator.SetRandomSeed(seed);

            State.Data.roomId = PlayerManager.Instance.LocalPlayer.Dungeon.Data.roomId;
        }

        /// <summary>
        /// Clears Started so PlayDungeon stops, then plays the win track and pose. It adds the
        /// final room to the batch and reports victory with whether every left character survived
        /// and the simulator's elapsed seconds. forfeiting is checked again after the 2-second
        /// pose, because a forfeit can begin during that wait.
        /// </summary>
        private IEnumerator Victory() {
            if (forfeiting) {
                yield break;
            }

            Started = false;

            if (DungeonVictoryEvent != null) {
                DungeonVictoryEvent();
            }

            AutoSingleton<MusicManager>.Instance.PlayTrack("Win", true);
            NotificationManager.Instance.ShowCombatNotification(Localization.Get("DungeonVictory"));
            LeftPlayer.BoardManager.SetEnabled(false);

            if (LeftPlayer.ActiveCharacter) {
                LeftPlayer.ActiveCharacter.Win();
                yield return new WaitForSeconds(2);
            }

            if (forfeiting) {
                yield break;
            }

            TrackDungeonPlay("Victory");

            dungeonRoomCompletionParams.Add(GetDungeonRoomCompleteParams(Dungeon.Room.Model.Id));

            CompleteDungeonParams dungeonVictoryParams = new CompleteDungeonParams();
            dungeonVictoryParams.rooms.AddRange(dungeonRoomCompletionParams);

            Task<PlayerDungeonResult> dungeonVictory = ServiceManager.Instance.Campaign.BatchDungeonVictory(State.Data.dungeonId, LeftPlayer.AllCharactersAlive, Simulator.TimeSeconds, dungeonVictoryParams);

            while (!dungeonVictory.IsCompleted) {
                yield return new WaitForEndOfFrame();
            }

            if (dungeonVictory.IsFaulted) {
                ServiceException = dungeonVictory.Exception as ServiceException;
                // User will be notified via common error handling
                yield break;
            }

            if (DungeonCompleteEvent != null) {
                DungeonCompleteEvent(dungeonVictory.Result);
            }

            // The level comparison runs before UpdatePlayer, so it reads the level from before the
            // update. For example, a result level of 12 against a stored 11 tracks a level-up to
            // 12, while 11 against 11 tracks nothing.
            int newLevel = dungeonVictory.Result.newLevel;
            bool levelUp = newLevel > PlayerManager.Instance.LocalPlayer.Data.level;
            if (levelUp) {
                TrackLevelUp(newLevel);
            }

            Task<PlayerOrPatch> t = PlayerManager.Instance.UpdatePlayer(dungeonVictory.Result.playerOrPatch);
            while (!t.IsCompleted) {
                yield return new WaitForEndOfFrame();
            }

            DungeonResult = dungeonVictory.Result;
        }

        /// <summary>
        /// Only PvP reports the defeat to the server here, and takes in the player it answers. In PvE
        /// the report waits for the player's choice through AcceptDefeat, and DungeonFailedEvent
        /// receives null. Clearing Started ends the PlayDungeon loop.
        /// </summary>
        private IEnumerator Defeat() {
            if (forfeiting) {
                yield break;
            }

            Started = false;

            AutoSingleton<MusicManager>.Instance.PlayTrack("Lose", true);
            NotificationManager.Instance.ShowCombatNotification(Localization.Get("DungeonDefeat"));
            RightPlayer.ActiveCharacter.Win();

            yield return new WaitForSeconds(2);

            if (Simulator.IsPvP) {
                CompleteDungeonParams dungeonDefeatParams = new CompleteDungeonParams();
                dungeonDefeatParams.rooms.AddRange(dungeonRoomCompletionParams);
                // Unlike Victory, the current room is added only to this request and not to the
                // saved list.
                dungeonDefeatParams.rooms.Add(GetDungeonRoomCompleteParams(Dungeon.Room.Model.Id));

                Task<PlayerDungeonResult> defeat = ServiceManager.Instance.Campaign.BatchDungeonDefeat(State.Data.dungeonId, dungeonDefeatParams);

                while (!defeat.IsCompleted) {
                    yield return new WaitForEndOfFrame();
                }

                if (DungeonFailedEvent != null) {
                    DungeonFailedEvent(defeat.Result);
                }
                // If PvP defeat fails, user will be notified via common error handling, but they've still lost
                if (!defeat.IsFaulted) {
                    Task<PlayerOrPatch> t = PlayerManager.Instance.UpdatePlayer(defeat.Result.playerOrPatch);
                    while (!t.IsCompleted) {
                        yield return new WaitForEndOfFrame();
                    }
                    DungeonResult = defeat.Result;
                }
            } else if (DungeonFailedEvent != null) {
                DungeonFailedEvent(null);
            }
        }

        /// <summary>
        /// Revive calls the revive service, updates the player and restarts PlayDungeon in resume
        /// mode. The other options send a batched defeat that includes the current room marked with
        /// the option, update the player and store DungeonResult; Retry then re-enters the dungeon,
        /// while Retreat and Abandon leave. Each failed service call stores the exception, fails
        /// tcs and stops.
        /// </summary>
        private IEnumerator AcceptDefeat(DefeatOption option, TaskCompletionSource<bool> tcs, UIState targetState = UIState.None) {
            // Turns the option into the outcome label used for analytics; a value outside the four
            // options gives Unknown.
            string optionText = option == DefeatOption.Retreat
                ? "Retreat"
                : option == DefeatOption.Abandon ? "Abandon" : option == DefeatOption.Retry ? "Retry" : option == DefeatOption.Revive ? "Revive" : "Unknown";

            TrackDungeonPlay(optionText);

            if (option.Equals(DefeatOption.Revive)) {
                Task<PlayerOrPatch> t = ServiceManager.Instance.Campaign.Revive();

                while (!t.IsCompleted) {
                    yield return new WaitForEndOfFrame();
                }

                if (t.IsFaulted) {
                    ServiceException = t.Exception as ServiceException;
                    tcs.SetException(ServiceException);
                    yield break;
                }

                // When LCDManager is enabled, its wallet is updated before the player data is
                // applied.
                if (LCDManager.Enabled) {
                    LCDManager.Instance.UpdateWallet();
                }

                Task<PlayerOrPatch> pt = PlayerManager.Instance.UpdatePlayer(t.Result);

                while (!pt.IsCompleted) {
                    yield return new WaitForEndOfFrame();
                }

                // Starts a new PlayDungeon run with resume set; tcs completes without waiting for
                // that run.
                StartCoroutine(PlayDungeon(true));

                tcs.SetResult(true);
            } else {

                CompleteDungeonParams dungeonDefeatParams = new CompleteDungeonParams();

                dungeonDefeatParams.rooms.AddRange(dungeonRoomCompletionParams);
                // Only this path passes the option, so a Retreat sets retreat on the current
                // room's entry.
                dungeonDefeatParams.rooms.Add(GetDungeonRoomCompleteParams(Dungeon.Room.Model.Id, option));

                Task<PlayerDungeonResult> task = ServiceManager.Instance.Campaign.BatchDungeonDefeat(State.Data.dungeonId, dungeonDefeatParams);

                while (!task.IsCompleted) {
                    yield return new WaitForEndOfFrame();
                }

                if (task.IsFaulted) {
                    ServiceException = task.Exception as ServiceException;
                    tcs.SetException(ServiceException);
                    yield break;
                }

                Task<PlayerOrPatch> updatePlayerTask = PlayerManager.Instance.UpdatePlayer(task.Result.playerOrPatch);

                while (!updatePlayerTask.IsCompleted) {
                    yield return new WaitForEndOfFrame();
                }

                DungeonResult = task.Result;

                if (option == DefeatOption.Retry) {
                    // After the defeat has been recorded, Retry asks the service to enter the
                    // dungeon again and applies that player data before Replay reloads the scene.
                    Task<PlayerOrPatch> enter = ServiceManager.Instance.Campaign.ReEnterDungeon();

                    while (!enter.IsCompleted) {
                        yield return new WaitForEndOfFrame();
                    }

                    if (enter.IsFaulted) {
                        ServiceException = enter.Exception as ServiceException;
                        tcs.SetException(ServiceException);
                        yield break;
                    }

                    updatePlayerTask = PlayerManager.Instance.UpdatePlayer(enter.Result);

                    while (!updatePlayerTask.IsCompleted) {
                        yield return new WaitForEndOfFrame();
                    }

                    SceneManager.Instance.Replay();
                    tcs.SetResult(true);
                } else {
                    if (targetState == UIState.None) {
                        SceneManager.Instance.ExitDungeon();
                    } else {
                        SceneManager.Instance.Home(targetState);
                    }
                    tcs.SetResult(true);
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// False until both players exist and each one reports Loaded.
        /// </summary>
        private bool PlayersLoaded() {
            if (LeftPlayer == null || RightPlayer == null) {
                return false;
            }

            return LeftPlayer.Loaded && RightPlayer.Loaded;
        }

        /// <summary>
        /// The old enemy is unsubscribed, removed and destroyed before the new one is built, so
        /// only one right player is subscribed to deaths at a time. The new player gets its
        /// simulation and death handler before the change event fires.
        /// </summary>
        private void SetRightPlayerModel(DungeonPlayerModel playerModel) {
            DungeonPlayer previous = RightPlayer;
            if (previous != null) {
                previous.AllCharactersDeadEvent -= OnAllCharactersDead;
                previous.Remove();
                previous.Destroy();
            }

            RightPlayer = new DungeonPlayer(playerModel, Simulator.IsPvP);
            RightPlayer.CreateSimulation(Simulator, Content);
            RightPlayer.AllCharactersDeadEvent += OnAllCharactersDead;

            if (RightPlayerChangedEvent != null) {
                RightPlayerChangedEvent(previous, RightPlayer);
            }
        }

        /// <summary>
        /// Captures the board and party from State, the room id, and the local player's turn
        /// commands from the simulator. retreat is true only for DefeatOption.Retreat, so no option
        /// or Abandon both give false. Performance is filled in from the left player only in PvP
        /// and is null otherwise.
        /// </summary>
        private CompleteDungeonRoom GetDungeonRoomCompleteParams(int roomId, DefeatOption? option = null) {
            CompleteDungeonRoom request = new CompleteDungeonRoom();

            request.boardState = State.Data.player.board;
            request.partyState = State.Data.player.party;
            request.dungeonRoomId = roomId;
            request.retreat = (option.HasValue && option.Value == DefeatOption.Retreat);
            request.performance = Simulator.IsPvP ? LeftPlayer.Simulator.Performance.ToProto() : null;
            List<SimulationCommand> commands = Simulator.Turns.GetPlayerCommands(State.Data.player.playerId);
            request.commands.AddRange(commands);

            return request;
        }

        /// <summary>
        /// Guarded so StartedEvent fires only when Started actually changes from false to true.
        /// </summary>
        private void SetStarted() {
            if (Started) {
                return;
            }

            Started = true;

            if (StartedEvent != null) {
                StartedEvent();
            }
        }

        /// <summary>
        /// Guarded so LoadedEvent fires only once; later rooms leave Loaded true.
        /// </summary>
        private void SetLoaded() {
            if (Loaded) {
                return;
            }

            Loaded = true;

            if (LoadedEvent != null) {
                LoadedEvent();
            }
        }

        #endregion

        #region Builders

        /// <summary>
        /// The seed comes from State's seed for the current room. Any arena type other than Default
        /// counts as PvP. The turn simulator is registered with NetManager when an instance exists,
        /// wrapped in a TurnSynchronizer, and marked offline in singleplayer.
        /// </summary>
        private void CreateSimulation(MapLocation location) {
            int seed = State.RoomSeeds[State.Data.roomId].seed;
            bool isPvP = (location.arenaType != MapLocation.ArenaType.Default);
            Simulator = new DungeonSimulator(seed, CharacterDistance, isPvP);
            Simulator.SetTickDuration(SimulatorTickDuration);
            Simulator.CombatTime.TimeScaleChangedEvent += OnCombatTimeScaleChanged;

            if (Multiplayer) {
                DungeonManagerImmediate.Instance.CreateSimulation(State);
            }

            if (PhotonSingleton<NetManager>.HasInstance) {
                PhotonSingleton<NetManager>.Instance.RegisterTurnsSimulator(Simulator.Turns);
            }

            TurnSynchronizer = new TurnSynchronizer(Simulator.Turns);
            Simulator.Turns.PausedChangedEvent += OnTurnsPausedChanged;
            Simulator.Turns.Offline = Singleplayer;
        }

        /// <summary>
        /// Builds the model from the proto data with false as its second argument, waits for it to
        /// load, then hands a new DungeonPlayer built on it to SetLeftPlayer.
        /// </summary>
        private IEnumerator CreateLeftPlayer(Proto.DungeonPlayer data) {
            DungeonPlayerModel model = new DungeonPlayerModel(data, false);

            Task task = model.Load();
            while (!task.IsCompleted) {
                yield return null;
            }

            SetLeftPlayer(new DungeonPlayer(model, Simulator.IsPvP));
        }

        /// <summary>
        /// On a faulted load, or a model with no Dungeon asset, it logs and returns with Dungeon
        /// unset, which InitializeDungeon detects. Otherwise it takes a pooled object that has a
        /// Dungeon component, initializes it with the model and State, and raises CreatedEvent.
        /// </summary>
        private IEnumerator CreateDungeon() {
            Task<DungeonModel> tDungeon = Load(State);
            while (!tDungeon.IsCompleted) {
                yield return null;
            }
            if (tDungeon.IsFaulted) {
                Debug.LogError("Failed to load dungeon with id " + State.Data.dungeonId + ": " + tDungeon.Exception);
                yield break;
            }

            DungeonModel model = tDungeon.Result;

            if (!model.Dungeon) {
                Debug.LogError("Dungeon with id " + State.Data.dungeonId + " does not specify a Dungeon asset (could be the wrong type).");
                yield break;
            }

            Dungeon = ObjectPool.Instance.GetObjectWithComponent<Dungeon>(model.Dungeon);
            Dungeon.Initialize(model, State);

            if (CreatedEvent != null) {
                CreatedEvent();
            }
            yield return null;
        }

        /// <summary>
        /// Chains four steps: wait for content, build a DungeonModel, run that model's Load, unwrap
        /// the inner task, and return the loaded model. A failure while building or loading the
        /// model shows up as a fault on the returned task.
        /// </summary>
        private Task<DungeonModel> Load(Service.DungeonState dungeonState) {
            return ContentManager.Instance.WhenReady().ContinueWith(t => { return CreateModel(dungeonState); }).ContinueWith(t => { return t.Result.Load(); }).Unwrap().ContinueWith(
                t => { return t.Result; }
            );
        }

        private DungeonModel CreateModel(Service.DungeonState dungeonState) {
            return new DungeonModel(dungeonState);
        }

        #endregion

        #region Analytics

        /// <summary>
        /// Gathers analytics for one outcome. An ally counts as used when any party member is an
        /// Avatar whose playerId is not the local player's. Items are counted per rarity filter and
        /// split by the skill filter into equipment and spells, and substances add up their
        /// quantities. A currency missing from the dictionary counts as 0.
        /// </summary>
        private void TrackDungeonPlay(string outcome) {
            bool usedAlly = State.Data.player.party.members.Any(member => {
                return (member.character.type == Character.Type.Avatar && member.character.playerId != PlayerManager.Instance.LocalPlayer.Data.id);
            });

            ItemSkillsFilter skillFilter = new ItemSkillsFilter();
            ItemSubstancesFilter substanceFilter = new ItemSubstancesFilter();
            ItemRarityFilter commonFilter = new ItemRarityFilter("ItemFilterCommon", ItemModelRarity.Type.One);
            ItemRarityFilter uncommonFilter = new ItemRarityFilter("ItemFilterUncommon", ItemModelRarity.Type.Two);
            ItemRarityFilter rareFilter = new ItemRarityFilter("ItemFilterRare", ItemModelRarity.Type.Three);
            ItemRarityFilter exoticFilter = new ItemRarityFilter("ItemFilterExotic", ItemModelRarity.Type.Four);
            ItemRarityFilter legendaryFilter = new ItemRarityFilter("ItemFilterLegendary", ItemModelRarity.Type.Five);
            // Example: an item that passes both the rare filter and the skill filter is counted in
            // rareSpells and not in rareEquipment.
            int commonEquipment = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return commonFilter.Show(item) && !skillFilter.Show(item);
            });
            int uncommonEquipment = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return uncommonFilter.Show(item) && !skillFilter.Show(item);
            });
            int rareEquipment = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return rareFilter.Show(item) && !skillFilter.Show(item);
            });
            int exoticEquipment = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return exoticFilter.Show(item) && !skillFilter.Show(item);
            });
            int legendaryEquipment = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return legendaryFilter.Show(item) && !skillFilter.Show(item);
            });
            int commonSpells = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return commonFilter.Show(item) && skillFilter.Show(item);
            });
            int uncommonSpells = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return uncommonFilter.Show(item) && skillFilter.Show(item);
            });
            int rareSpells = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return rareFilter.Show(item) && skillFilter.Show(item);
            });
            int exoticSpells = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return exoticFilter.Show(item) && skillFilter.Show(item);
            });
            int legendarySpells = PlayerManager.Instance.LocalPlayer.Items.Count(item => {
                return legendaryFilter.Show(item) && skillFilter.Show(item);
            });
            int substances = PlayerManager.Instance.LocalPlayer.Items.Where(substanceFilter.Show).Sum(item => item.Quantity);
            int playerEnergyBalance = 0;
            if (PlayerManager.Instance.LocalPlayer.Currencies.ContainsKey(Currency.Energy)) {
                playerEnergyBalance = PlayerManager.Instance.LocalPlayer.Currencies[Currency.Energy];
            }
            int playerEmeraldsBalance = 0;
            if (PlayerManager.Instance.LocalPlayer.Currencies.ContainsKey(Currency.Emerald)) {
                playerEmeraldsBalance = PlayerManager.Instance.LocalPlayer.Currencies[Currency.Emerald];
            }
            int playerGoldBalance = 0;
            if (PlayerManager.Instance.LocalPlayer.Currencies.ContainsKey(Currency.Gold)) {
                playerGoldBalance = PlayerManager.Instance.LocalPlayer.Currencies[Currency.Gold];
            }
            Proto.Player.DifficultyMode playerDifficulty = PlayerManager.Instance.LocalPlayer.DifficultyMode;
            // Any mode other than Hard is reported as Normal.
            string difficulty = playerDifficulty == Proto.Player.DifficultyMode.Hard ? "Hard" : "Normal";

            // A Default arena sends four events only when a Dungeon exists. Forfeit from the
            // initialization error dialog can get here with Dungeon unset, and then sends nothing.
            if (Location.arenaType == MapLocation.ArenaType.Default && Dungeon != null) {
                TrackPlayEvent("Play",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "DungeonId", Value = Dungeon.Model.Id.ToString()},
                    new AnalyticsParameter {Name = "RoomId", Value = Dungeon.Room.Model.Data.id.ToString()},
                    new AnalyticsParameter {
                        Name = "Difficulty", Value = difficulty, Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter
                    {
                        Name = "PlayerLevel", Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter {Name = "PlayerRating", Value = PlayerManager.Instance.LocalPlayer.Data.rating.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "PlayDuration", Value = Time.timeSinceLevelLoad.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "ElixerCount", Value = State.Data.consumedItems.Count.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "Outcome", Value = outcome, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true},
                    new AnalyticsParameter {
                        Name = "UsedAlly", Value = usedAlly ? "true" : "false", Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter
                    {
                        Name = "AutoPlay", Value = (LeftPlayer.BoardManager.SwipeMatcher.AutoMode ? "true" : "false"), Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    }
                );

                TrackPlayEvent("Equipment",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "CommonEquipment", Value = commonEquipment.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "UncommonEquipment", Value = uncommonEquipment.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "RareEquipment", Value = rareEquipment.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "ExoticEquipment", Value = exoticEquipment.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "LegendaryEquipment", Value = legendaryEquipment.ToString(), UnityAnalytics = true}
                );

                TrackPlayEvent("Spells",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "CommonSpells", Value = commonSpells.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "UncommonSpells", Value = uncommonSpells.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "RareSpells", Value = rareSpells.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "ExoticSpells", Value = exoticSpells.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "LegendarySpells", Value = legendarySpells.ToString(), UnityAnalytics = true}
                );

                TrackPlayEvent("Balances",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "Substances", Value = substances.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "EnergyBalance", Value = playerEnergyBalance.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "EmeraldsBalance", Value = playerEmeraldsBalance.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "GoldBalance", Value = playerGoldBalance.ToString(), UnityAnalytics = true}
                );
            } else if (Location.arenaType == MapLocation.ArenaType.RankedPvp) {
                // The ranked and casual events send the same parameters and differ only in the
                // event name.
                TrackPlayEvent("Ranked",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter
                    {
                        Name = "PlayerLevel", Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter {Name = "PlayerRating", Value = PlayerManager.Instance.LocalPlayer.Data.rating.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "PlayDuration", Value = Time.timeSinceLevelLoad.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter
                    {
                        Name = "PlayerRankingPoints", Value = PlayerManager.Instance.LocalPlayer.Data.rankingPoints.ToString(),
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter
                    {
                        Name = "ArenaEnergyBalance",
                        Value = PlayerManager.Instance.LocalPlayer.Currencies[Currency.PvpEnergy].ToString(), UnityAnalytics = true
                    },
                    new AnalyticsParameter {Name = "Outcome", Value = outcome, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true}
                );
            } else if (Location.arenaType == MapLocation.ArenaType.CasualPvp) {
                TrackPlayEvent("Casual",
                    new AnalyticsParameter {Name = "LocationId", Value = LocationId.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter
                    {
                        Name = "PlayerLevel", Value = PlayerManager.Instance.LocalPlayer.Data.level.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY,
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter {Name = "PlayerRating", Value = PlayerManager.Instance.LocalPlayer.Data.rating.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter {Name = "PlayDuration", Value = Time.timeSinceLevelLoad.ToString(), UnityAnalytics = true},
                    new AnalyticsParameter
                    {
                        Name = "PlayerRankingPoints", Value = PlayerManager.Instance.LocalPlayer.Data.rankingPoints.ToString(),
                        UnityAnalytics = true
                    },
                    new AnalyticsParameter
                    {
                        Name = "ArenaEnergyBalance",
                        Value = PlayerManager.Instance.LocalPlayer.Currencies[Currency.PvpEnergy].ToString(), UnityAnalytics = true
                    },
                    new AnalyticsParameter {Name = "Outcome", Value = outcome, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true}
                );
            }
        }

        /// <summary>
        /// Every event is sent under Dungeon with its own name. When the location is tracked, a
        /// second copy is sent with the location id appended, so Play at location 7 also sends
        /// Play7.
        /// </summary>
        private void TrackPlayEvent(string eventName, params AnalyticsParameter[] parameterArray) {
            PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Dungeon", eventName, parameterArray);
            if (Location.track) {
                PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Dungeon", eventName + Location.id, parameterArray);
            }
        }

        /// <summary>
        /// Sends the player's new level, taken from the victory result, as a Player/LevelUp event.
        /// </summary>
        private void TrackLevelUp(int newLevel) {
            PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Player", "LevelUp",
                new AnalyticsParameter {
                    Name = "PlayerLevel", Value = newLevel.ToString(), UnityAnalytics = true
                });
        }

        #endregion
    }
}
