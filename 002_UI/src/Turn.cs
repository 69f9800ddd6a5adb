/*
 * Collects the PlayerTurns for one turn index and runs them in an order drawn from a random
 * generator. It also works out timing figures from the players' reports. Ping and framerate lag
 * each add the two largest values, and CurrentTimeLag is the spread of the reported server times.
 * TimeLag clamps the larger of current and historical lag into the MinTimeDelta to MaxTimeDelta
 * range. The static lists used for ordering are shared by all Turn instances.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

public class Turn
{
    private const int MinTurnDuration = 20;
    private const int MinTimeDelta = 20;
    public const int MaxTimeDelta = 200;

    public int Index { get; private set; }
    /// <summary>
    /// Counts entries only, without checking player ids.
    /// </summary>
    public bool HasAllPlayerTurns { get { return PlayerTurns.Count >= playerCount; } }
    public int Duration
    {
        get
        {
            return MinTurnDuration;
        }
    }

    public int TotalPing
    {
        get
        {
            int maxPing = 0;
            int secondMaxPing = 0;

            foreach (var playerTurn in PlayerTurns)
            {
                // Tracks the two largest pings in one pass. For example, pings 50, 80 and 30 give
                // 80 + 50 = 130; with one player the second value stays 0.
                if (playerTurn.PlayerPing > maxPing)
                {
                    secondMaxPing = maxPing;
                    maxPing = playerTurn.PlayerPing;
                }
                else if (playerTurn.PlayerPing > secondMaxPing)
                {
                    secondMaxPing = playerTurn.PlayerPing;
                }
            }

            return maxPing + secondMaxPing;
        }
    }

    public int TotalFramerateLag
    {
        get
        {
            int maxLag = 0;
            int secondMaxLag = 0;

            foreach (var turn in PlayerTurns)
            {
                if (turn.PlayerFramerateLag > maxLag)
                {
                    secondMaxLag = maxLag;
                    maxLag = turn.PlayerFramerateLag;
                }
                else if (turn.PlayerFramerateLag > secondMaxLag)
                {
                    secondMaxLag = turn.PlayerFramerateLag;
                }
            }

            return maxLag + secondMaxLag;
        }
    }

    /// <summary>
    /// For example, current 5 and historical 12 give 20 after the lower clamp, while current 350
    /// gives 200.
    /// </summary>
    public int TimeLag { get { return Math.Max(Math.Min(Math.Max(CurrentTimeLag, HistoricalTimeLag), MaxTimeDelta), MinTimeDelta); } }
    public int CurrentTimeLag
    {
        get
        {
            long minServerTime = -1;
            long maxServerTime = -1;

            foreach (var playerTurn in PlayerTurns)
            {
                var serverTime = playerTurn.ServerTime;
                // -1 marks that no server time has been seen yet; with no player turns the result
                // is 0.
                if (minServerTime == -1 && maxServerTime == -1)
                {
                    minServerTime = serverTime;
                    maxServerTime = serverTime;
                }
                else
                {
                    if (serverTime < minServerTime) { minServerTime = serverTime; }
                    if (serverTime > maxServerTime) { maxServerTime = serverTime; }
                }
            }

            return (int)(maxServerTime - minServerTime);
        }
    }

    public int HistoricalTimeLag
    {
        get
        {
            var time = 0;
            foreach (var turn in PlayerTurns)
            {
                time = Math.Max(time, turn.HistoricTimeLag);
            }
            return time;
        }
    }

    public List<PlayerTurn> PlayerTurns { get; private set; }
    private int playerCount;

    /// <summary>
    /// Static work lists reused by every Turn, so the list returned by GetRandomSortedTurns is
    /// overwritten by the next call on any instance.
    /// </summary>
    private static List<PlayerTurn> sortedTurns = new List<PlayerTurn>();
    private static List<PlayerTurn> remainingTurns = new List<PlayerTurn>();

    public Turn(int playerCount, int index)
    {
        this.playerCount = playerCount;
        Index = index;
        PlayerTurns = new List<PlayerTurn>(playerCount);
    }

    public void AddPlayerTurn(PlayerTurn playerTurn)
    {
        PlayerTurns.Add(playerTurn);
    }

    public void AddEmptyPlayerTurns()
    {
        for (int i = 0; i < playerCount; ++i)
        {
            // Player ids are the indices 0 to playerCount-1 as invariant-culture strings, with
            // ping MinTurnDuration and every other value zero or empty.
            PlayerTurns.Add(new PlayerTurn(i.ToString(CultureInfo.InvariantCulture), MinTurnDuration, String.Empty, 0, 0, 0));
        }
    }

    public void VerifyGameState()
    {
        string gameState = String.Empty;

        foreach (var turn in PlayerTurns)
        {
            if (gameState == String.Empty)
            {
                gameState = turn.GameStateChecksum;
            }

            if (turn.GameStateChecksum != gameState)
            {
            }
        }
    }

    public void Execute(TurnsSimulator turns, Outsmart.Random random)
    {
        foreach (var playerTurn in GetRandomSortedTurns(random))
        {
            playerTurn.Execute(turns);
        }
    }

    private List<PlayerTurn> GetRandomSortedTurns(Outsmart.Random random)
    {
        sortedTurns.Clear();

        remainingTurns.Clear();
        remainingTurns.AddRange(PlayerTurns);
        // Sorting by player id first makes the order depend only on the random generator's state,
        // not on the order the turns arrived in.
        remainingTurns.Sort(new Comparison<PlayerTurn>((x, y) => x.PlayerId.CompareTo(y.PlayerId)));

        for (int i = 0; i < PlayerTurns.Count; ++i)
        {
            // Each pass moves one randomly chosen remaining turn into the result, so every player
            // turn appears once.
            var nextRandomIndex = random.Range(0, remainingTurns.Count - 1);
            sortedTurns.Add(remainingTurns[nextRandomIndex]);
            remainingTurns.RemoveAt(nextRandomIndex);
        }

        return sortedTurns;
    }
}
