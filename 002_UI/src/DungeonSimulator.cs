/*
 * Runs one combat encounter as a tree of simulators: a combat clock, a turn simulator that emits
 * player commands, and one DungeonPlayerSimulator per player id. Commands from Turns are routed to
 * the player they name, and a time-scale change on the clock is pushed to every player's tick
 * duration. Adding a player pairs it as opponent with every other player present. Time advances
 * only while combat is started and not paused. Completion fires once, when any player's characters
 * are all dead, and GetChecksum hashes tick, board, skill and combatant state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Proto;

public class DungeonSimulator : Simulator
{
    /// <summary>
    /// Keyed by player id; adding a player whose id is already present replaces the old one.
    /// </summary>
    private Dictionary<string, DungeonPlayerSimulator> players;
    /// <summary>
    /// Holds the previous tick's completion check, so CombatComplete runs only when the result
    /// turns from false to true.
    /// </summary>
    private bool combatComplete;

    /// <summary>
    /// CombatTime and Turns each take a seed from this simulator and are added as children before
    /// any player.
    /// </summary>
    public DungeonSimulator(int randomSeed, int characterDistance, bool isPvP)
        : base(randomSeed)
    {
        players = new Dictionary<string, DungeonPlayerSimulator>();

        CombatTime = new TimeSimulator(GetRandomSeed());
        CombatTime.TimeScaleChangedEvent += OnCombatTimeScaleChanged;
        AddChild(CombatTime);

        Turns = new TurnsSimulator(GetRandomSeed());
        Turns.CommandExecutedEvent += OnCommandExecuted;
        AddChild(Turns);

        CharacterDistance = characterDistance;
        IsPvP = isPvP;
        GameState = new GameState();
    }

    public TurnsSimulator Turns { get; private set; }
    public TimeSimulator CombatTime { get; private set; }
    public int CharacterDistance { get; private set; }
    public bool CombatStarted { get; private set; }
    public bool CombatPaused { get; private set; }
    public bool CombatActive { get { return CombatStarted && !CombatPaused; } }
    public GameState GameState { get; private set; }
    public bool IsPvP { get; private set; }
    public int Time { get; private set; }
    /// <summary>
    /// Whole seconds rounded down from milliseconds, so a Time of 2999 gives 2.
    /// </summary>
    public int TimeSeconds { get { return (int)Math.Floor((double)(Time / 1000f)); } }

    public override void Update()
    {
        base.Update();

        if (CombatActive)
        {
            // Paused or pre-combat ticks add nothing, which also keeps them out of damage per
            // second.
            Time += tickDuration;
        }

        bool wasComplete = combatComplete;
        combatComplete = IsCombatComplete();

        // If players are later revived so that no side is wiped out, the flag drops back, and a
        // later wipe fires CombatComplete again.
        if (combatComplete && !wasComplete)
        {
            CombatComplete();
        }
    }

    /// <summary>
    /// Puts TurnsSimulator first, then players ordered by ordinal player id, then all other
    /// children, which compare as equal to one another.
    /// </summary>
    protected override void SortChildren()
    {
        children.Sort((Simulator x, Simulator y) =>
        {
            if (x is TurnsSimulator)
            {
                return -1;
            }

            if (y is TurnsSimulator)
            {
                return 1;
            }

            if (x is DungeonPlayerSimulator && y is DungeonPlayerSimulator)
            {
                var xp = x as DungeonPlayerSimulator;
                var yp = y as DungeonPlayerSimulator;
                return xp.CompareTo(yp);
            }

            if (x is DungeonPlayerSimulator)
            {
                return -1;
            }

            if (y is DungeonPlayerSimulator)
            {
                return 1;
            }

            return 0;
        });
    }

    /// <summary>
    /// A null state is ignored and keeps the current flags.
    /// </summary>
    public void UpdateGameState(StoryStepState state)
    {
        if (state == null)
        {
            return;
        }

        GameState.Update(state);
    }

    public void StartCombat()
    {
        CombatStarted = true;

        foreach (var player in players.Values)
        {
            player.StartCombat();
        }
    }

    public void EndCombat()
    {
        CombatStarted = false;

        foreach (var player in players.Values)
        {
            player.EndCombat();
        }
    }

    /// <summary>
    /// CombatPaused alone stops Time from advancing, while CombatStarted stays true; CanUseSkills
    /// itself checks only CombatStarted.
    /// </summary>
    public void PauseCombat()
    {
        CombatPaused = true;

        foreach (var player in players.Values)
        {
            player.Pause();
        }
    }

    public void ResumeCombat()
    {
        CombatPaused = false;

        foreach (var player in players.Values)
        {
            player.Resume();
        }
    }

    /// <summary>
    /// Each player restores its own board's tick duration, so the boards do not take this value.
    /// </summary>
    public void SetPlayerTickDuration(int milliseconds)
    {
        foreach (var player in players.Values)
        {
            player.SetTickDuration(milliseconds);
        }
    }

    /// <summary>
    /// An existing player with the same id is removed as child and from the map first. The other
    /// players keep pointing at it until RegisterOpponentPlayers overwrites their Opponent with the
    /// new player.
    /// </summary>
    public void AddPlayerSimulator(DungeonPlayerSimulator player)
    {
        if (players.ContainsKey(player.PlayerId))
        {
            var oldPlayer = players[player.PlayerId];
            RemoveChild(oldPlayer);
            players.Remove(oldPlayer.PlayerId);
        }

        players.Add(player.PlayerId, player);
      
        AddChild(player);

        player.RegisterDungeon(this);
        RegisterOpponentPlayers(player);
    } 

    /// <summary>
    /// Other players drop their link to this one; the removed player's own Opponent is left as it
    /// was.
    /// </summary>
    public void RemovePlayerSimulator(DungeonPlayerSimulator player)
    {
        UnregisterOpponentPlayers(player);

        players.Remove(player.PlayerId);
        RemoveChild(player);
    }

    public DungeonPlayerSimulator GetPlayerSimulator(string playerId)
    {
        if (players.ContainsKey(playerId))
        {
            return players[playerId];
        }

        return null;
    }

    /// <summary>
    /// Commands naming an unknown player id are dropped.
    /// </summary>
    private void OnCommandExecuted(string playerId, Command command)
    {
        var player = GetPlayerSimulator(playerId);

        if (player == null)
        {
            return;
        }

        command.Execute(player);
    }

    /// <summary>
    /// The clock's scaled tick becomes every player's tick, so scaling combat time scales players
    /// but not their boards.
    /// </summary>
    private void OnCombatTimeScaleChanged(TimeSimulator simulator)
    {
        SetPlayerTickDuration(simulator.ScaledTickDuration);
    }

    /// <summary>
    /// True as soon as any one player has no living characters; false when there are no players.
    /// </summary>
    private bool IsCombatComplete()
    {
        foreach (var player in players.Values)
        {
            if (player.AllCharactersDead)
            {
                return true;
            }
        }

        return false;
    }

    private void CombatComplete()
    {
        foreach (var player in players.Values)
        {
            player.CombatComplete();
        }
    }

    /// <summary>
    /// Links both ways. With more than two players, each added player's Opponent ends up as the
    /// last other player the dictionary enumerates.
    /// </summary>
    private void RegisterOpponentPlayers(DungeonPlayerSimulator player)
    {
        foreach (var entry in players)
        {
            // skip this player!
            if (entry.Key == player.PlayerId)
            {
                continue;
            }

            var opponent = entry.Value;
            opponent.RegisterOpponent(player);
            player.RegisterOpponent(opponent);
        }
    }

    private void UnregisterOpponentPlayers(DungeonPlayerSimulator player)
    {
        foreach (var entry in players)
        {
            // skip this player!
            if (entry.Key == player.PlayerId)
            {
                continue;
            }

            var opponent = entry.Value;
            opponent.UnregisterOpponent(player);
        }
    }

    /// <summary>
    /// Players are sorted by ordinal id so the output does not depend on dictionary order. Each
    /// section is written only when present, so a missing board or active character changes the
    /// JSON shape rather than writing null. The JSON string is then hashed with MD5Util.Hash.
    /// </summary>
    public string GetChecksum()
    {
        List<DungeonPlayerSimulator> simPlayers = new List<DungeonPlayerSimulator>();
        simPlayers.AddRange(players.Values);
        simPlayers.Sort((DungeonPlayerSimulator x, DungeonPlayerSimulator y) =>
        {
            return x.CompareTo(y);
        });

        StringBuilder sb = new StringBuilder();

        LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
        writer.WriteObjectStart();

        writer.WritePropertyName("Tick");
        writer.Write(Turns.Tick);

        writer.WritePropertyName("Players");
        writer.WriteArrayStart();
        foreach (var player in simPlayers)
        {
            writer.WriteObjectStart();

            // board
            if (player.Board != null)
            {
                writer.WritePropertyName("Board");
                writer.Write(player.Board.GetChecksum());
            }

            // skills
            if (player.ActiveCharacter != null && player.ActiveCharacter.SpellContainers != null)
            {
                writer.WritePropertyName("Skills");
                writer.Write(player.ActiveCharacter.SpellContainers.GetChecksum());
            }

            // character
            if (player.ActiveCharacter != null)
            {
                writer.WritePropertyName("Combatant");
                writer.Write(player.ActiveCharacter.GetChecksum());
            }

            writer.WriteObjectEnd();
        }
        writer.WriteArrayEnd();

        writer.WriteObjectEnd();

        string checksumData = sb.ToString();

        return MD5Util.Hash(checksumData);
    }
}
