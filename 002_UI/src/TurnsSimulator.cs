using System.Collections.Generic;
using Proto;
using UnityEngine;

/** Manages the simulation of a game via turns and acts as a bridge between the networking and
 *  gameplay components.
 *
 *  Events resulting from actions control updates, networking communication (player turns), and
 *  game updates (resulting on simulation of player turns) are dispatched. When an event is picked up
 *  by the networking component other players receive turn information and control updates that
 *  will force their clocks to be verified against the server time. At that point, player turns
 *  play out time locked, where player turns execute in a predictable manner on all clients.

 *  When the game is local (offline) all events are handled locally (i.e. force clocks
    to sync to local time and execute all player turns as they come).
 */
public class TurnsSimulator : Simulator {
    public delegate void ReadyForTurnEventHandler(int currentTurnIndex);
    public event ReadyForTurnEventHandler ReadyForTurnEvent;
    public delegate void WaitingForTurnEventHandler(int currentTurnIndex, bool ready);
    public event WaitingForTurnEventHandler WaitingForTurnEvent;
    public delegate void BroadcastPlayerTurnEventHandler(PlayerTurn playerTurn);
    public event BroadcastPlayerTurnEventHandler BroadcastPlayerTurnEvent;

    public delegate void TurnManagerEventHandler(TurnsSimulator turnManager);
    public event TurnManagerEventHandler PausedChangedEvent;
    public delegate void CommandEventHandler(string playerId, Command command);
    public event CommandEventHandler CommandExecutedEvent;
    public event TurnManagerEventHandler BeginEvent;

    public bool Offline = true;

    // metadata
    public int LocalFramerateLag;        //ms
    public int HistoricTimeLag;         //ms

    // turns data
    private List<Turn> turns;

    private Dictionary<string, PlayerTurn> pendingPlayerTurns;
    private List<string> localPlayers;

    private int beginTime;
    private int turnTime;            // time elapsed since the beginning of the current turn

    private int currentTurnIndex; // index of the current turn
    private bool turnsPaused;
    private bool waiting;
    private bool resuming;
    private bool catchingUp;

    public int Tick { get; private set; }

    /// <summary>
    /// Ticks per second at the current tick duration, e.g. 50 at 20 ms.
    /// </summary>
    public int TickRate {
        get { return tickDuration > 0 ? 1000 / tickDuration : 0; }
    }

    private int turnIndex;
    private int commandIndex;

    public int CurrentTurnIndex {
        get { return currentTurnIndex; }
    }

    public int LocalPing = 10;

    public int TurnDuration {
        get { return CurrentTurn.Duration; }
    }

    public bool TurnsPaused {
        get {
            return turnsPaused;
        }
        set {
            if (turnsPaused == value) return;
            turnsPaused = value;
            if (PausedChangedEvent != null) {
                PausedChangedEvent(this);
            }
        }
    }

    public Turn CurrentTurn {
        get {
            if (turns.Count == 0) {
                return null;
            }
            return turns[currentTurnIndex];
        }
    }

    public int PlayersCount = 2;

    public override void Update() {
        base.Update();

        int cTime = time;
        int tickDuration = this.tickDuration;

        // Pause state is updated first, so nothing below runs before beginTime or while waiting.
        UpdatePaused(cTime);
        if (TurnsPaused) return;
        // The tick that re-executes the current turn on resume does not advance turnTime.
        if (!resuming) {
            turnTime += tickDuration;
        }
        UpdateResume();
        if (waiting)  {
            UpdatePaused(cTime);
            // avoid waiting causing an exponential time jump
            if (turnTime > 0) turnTime -= tickDuration;
            return;
        }
        UpdateTurn();
        if (waiting)  {
            UpdatePaused(cTime);
            // avoid waiting causing an exponential time jump
            if (turnTime > 0) turnTime -= tickDuration;
            return;
        }
        // Tick only counts updates that ran the turn logic without ending up waiting.
        Tick++;
    }

    public TurnsSimulator(int randomSeed) : base(randomSeed) {
        turns = new List<Turn> ();
        pendingPlayerTurns = new Dictionary<string, PlayerTurn>();
        localPlayers = new List<string>();
        // Starts waiting, so Update stays paused until Begin, ResumeTurns or CatchUp clears it.
        waiting = true;
        AddChild(new TurnTimeLagHistorySimulator(GetRandomSeed(), this));
    }

    public void RegisterLocalPlayer(string playerId) {
        if (localPlayers.Contains(playerId)) return;
        localPlayers.Add(playerId);
    }

    public void UnregisterLocalPlayer(string playerId) {
        localPlayers.Remove(playerId);
    }

    public void Begin(int after, int initialTurnDuration) {
        // The initial duration also seeds LocalPing, which every new pending PlayerTurn carries.
        LocalPing = initialTurnDuration;
        beginTime = time + after;
        turnTime = 0;
        waiting = false;
        InitializeTurns();
        CreatePendingPlayerTurns(true);
    }

    public void ResumeTurns(int after) {
        beginTime = time + after;
        turnTime = 0;
        resuming = true;
        waiting = false;
    }

    public void CatchUp() {
        catchingUp = true;
        resuming = true;
        waiting = false;
    }

    public void AddCommand(string playerId, Command command) {
        // An index of -1 means unnumbered. Numbers come from one counter shared by all players, so
        // they are unique per simulator, not per player.
        if (command.Index == -1) {
            command.Index = commandIndex;
            commandIndex++;
        }
        // Throws KeyNotFoundException for a player with no pending turn, including one registered
        // after pending turns were last rebuilt.
        PlayerTurn playerTurn = pendingPlayerTurns[playerId];
        playerTurn.AddCommand(command);
    }

    public void DispatchCommand(string playerId, Command command) {
        if (CommandExecutedEvent != null) {
            CommandExecutedEvent(playerId, command);
        }
    }

    public void AddPlayerTurn(PlayerTurn playerTurn) {
       // GetTurn grows the list, so turns for future indices can arrive before they are reached.
       Turn turn = GetTurn(playerTurn.TurnIndex);
       turn.AddPlayerTurn(playerTurn);
       // Readiness is only signalled online and while waiting for the current turn.
       if (!Offline && waiting) {
           if (CurrentTurn.HasAllPlayerTurns && ReadyForTurnEvent != null) {
               ReadyForTurnEvent(currentTurnIndex);
           }
       }
    }

    public void Stop() {
        waiting = true;
    }

    public List<SimulationCommand> GetPlayerCommands(string playerId) {
        List<SimulationCommand> commands = new List<SimulationCommand>();
        foreach (Turn turn in turns) {
            foreach (PlayerTurn pTurn in turn.PlayerTurns) {
                if (pTurn.Data.commands.Count > 0 &&
                    pTurn.Data.playerId != null && pTurn.Data.playerId == playerId) {
                    commands.AddRange(pTurn.Data.commands);
                }
            }
        }
        return commands;
    }

    private void InitializeTurns() {
        currentTurnIndex = 0;
        foreach (Turn t in turns) {
            foreach (PlayerTurn p in t.PlayerTurns) {
                p.SetComplete();
            }
        }
        // Two prefilled turns cover the start, because each executed turn sends the pending turns
        // tagged for the turn after it.
        turns.Clear();
        AddEmptyTurn();
        AddEmptyTurn();
    }

    private void AddEmptyTurn() {
        Turn turn = CreateTurn();
        turn.AddEmptyPlayerTurns();
        turns.Add(turn);
    }

    private void UpdatePaused(int t) {
        if (t < beginTime || waiting)  {
            TurnsPaused = true;
        } else {
            if (TurnsPaused) {
                // if it was previously paused then start all over again
                if (!catchingUp && !resuming) {
                    // Reached only on the first unpause after Begin, since ResumeTurns and CatchUp
                    // set resuming and keep the clock running. beginTime is zeroed along with time
                    // so the t < beginTime check stays false.
                    beginTime = 0;
                    Tick = 0;
                    tick = 0;
                    time = 0;
                    // When resuming turns and not stalling (due to all players being present),
                    // remaining time wait start as soon as the begin event is indicated.
                    if (BeginEvent != null) {
                        BeginEvent(this);
                    }
                }
                // When after a delay, resuming turns will resume when the delay is complete
                TurnsPaused = false;
            }
        }
    }

    private void UpdateResume() {
        if (!resuming) return;
        ExecuteCurrentTurn();
        resuming = false;
    }

    private void UpdateTurn() {
        // Guards CurrentTurn from being read past the end of the list.
        if (turns.Count < currentTurnIndex + 1) {
            return;
        }
        if (turnTime >= TurnDuration) {
            NextTurn();
            turnTime = 0;
        }
    }

    private Turn GetTurn(int index) {
        while (turns.Count <= index) {
            turns.Add(CreateTurn());
        }
        return turns[index];
    }

    private void NextTurn() {
        // The index advances before the catch-up check, so the wait applies to the turn just
        // reached, which is not executed here.
        currentTurnIndex += 1;
        if (WaitAfterCatchUp()) return;
        ExecuteCurrentTurn();
    }

    // if the sim is behind due to a ping timeout waiting for the player turn data
    // to arrive, then catch up is called. In this case the sim waits for the player
    // turn if it hasn't been received yet when catching up stops.
    private bool WaitAfterCatchUp() {
        if (!catchingUp) return false;
        waiting = true;
        // if all player turns are available, the wait will be cancelled on add of the player turn
        bool ready = TurnAvailable() && CurrentTurn.HasAllPlayerTurns;
        if (WaitingForTurnEvent != null) {
            WaitingForTurnEvent(currentTurnIndex, ready);
        }
        // Catch-up ends after a single turn advance.
        catchingUp = false;
        return true;
    }

    private void ProcessPendingPlayerTurns() {
        int count = localPlayers.Count;
        for (int i = 0; i < count; i++) {
            string playerId = localPlayers[i];
            if (!pendingPlayerTurns.ContainsKey(playerId)) {
                // Logged and skipped; the player gets a pending turn when they are recreated below.
                Debug.LogError("Not pending player turn for player id: " + playerId);
                continue;
            }
            PlayerTurn playerTurn = pendingPlayerTurns[playerId];
            // Commands gathered during this turn are scheduled for the next one.
            playerTurn.SetTurnIndex(currentTurnIndex + 1);
            if (Offline) {
                AddPlayerTurn(playerTurn);
            } else {
                if (BroadcastPlayerTurnEvent != null) {
                    BroadcastPlayerTurnEvent(playerTurn);
                }
            }
        }
        // Replacing the pending turns means commands added from now on go to the following turn
        // and none are sent twice.
        CreatePendingPlayerTurns(false);
    }

    private void CreatePendingPlayerTurns(bool initial) {
        pendingPlayerTurns.Clear();
        int count = localPlayers.Count;
        for (int i = 0; i < count; i++) {
            string playerId = localPlayers[i];
            PlayerTurn playerTurn;
            string nextTurnHash = string.Empty;
            long localServerTime = 0;
            // Server time is stamped only online and never on the initial pending turns.
            if (!initial && !Offline) {
                localServerTime = GetServerTime();
            }
            playerTurn = new PlayerTurn(playerId, LocalPing, nextTurnHash, localServerTime,
                                        LocalFramerateLag, HistoricTimeLag);
            pendingPlayerTurns[playerId] = playerTurn;
        }
    }

    private void ExecuteCurrentTurn() {
        if (!TurnAvailable()) return;
        if (WaitingForPlayerTurns()) return;

        // Local turns are only sent once the current turn can execute, so nothing is sent while
        // waiting for other players.
        ProcessPendingPlayerTurns();
        CurrentTurn.VerifyGameState();
        CurrentTurn.Execute(this, random);
    }

    private bool TurnAvailable() {
        return currentTurnIndex < turns.Count;
    }

    private bool WaitingForPlayerTurns() {
        if (CurrentTurn.HasAllPlayerTurns) {
            return false;
        }
        // Already waiting: the event below fires once per wait, not on every tick.
        if (waiting) {
            return true;
        }
        waiting = true;
        if (!Offline && WaitingForTurnEvent != null) {
            // never ready if there are more turns comming
            WaitingForTurnEvent(currentTurnIndex, false);
        }
        return true;
    }

    private Turn CreateTurn() {
        return new Turn(PlayersCount, NewTurnIndex());
    }

    private int NewTurnIndex() {
        int index = turnIndex;
        turnIndex += 1;
        return index;
    }

    private long GetServerTime() {
        return NetManager.ServerTime;
    }
}
