/*
 * Records match statistics from a simulated player while a run is being recorded, and serves
 * sampled matches from a changing pair of performance sets. SetA holds the older profile, and
 * SetB, once it exists, collects new recordings; CurrentSet blends the two by iteration progress.
 * Update advances a clock only while recording, after combat has started and while matching is
 * judged safe. Each recorded match stores the gap on that clock since the previous match.
 * StartRecording advances the iteration, which can rotate SetB into SetA, and StopRecording needs
 * a player attached through SetPlayerSimulator.
 */
using Service;

public class PlayerPerformanceSimulator : Simulator
{
    public Proto.PlayerPerformance Data { get; private set; }

    public PlayerPerformanceSet SetA { get; private set; }

    public PlayerPerformanceSet SetB { get; private set; }

    /// <summary>
    /// Recomputed only in Initialize and NextIteration. While SetB is null it is SetA itself, so
    /// matches recorded into SetA affect sampling at once.
    /// </summary>
    public PlayerPerformanceSet CurrentSet { get; private set; }

    private int MaxSetIterations
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_SET_ITERATIONS"); }
    }

    private DungeonPlayerSimulator player;
    private readonly Content content;
    private bool recording;
    /// <summary>
    /// Clock counting only the time during which matching was safe. lastMatchTime and
    /// lastSpecialTime record its value at the previous regular match and the previous special
    /// match.
    /// </summary>
    private int matchTime;
    private int lastMatchTime;
    private int lastSpecialTime;

    public PlayerPerformanceSimulator(int randomSeed, Proto.PlayerPerformance data, Content content)
        : base(randomSeed)
    {
        this.content = content;
        Initialize(data);
    }

    public static PlayerPerformanceSimulator CreateEmpty(int randomSeed, Content content)
    {
        return new PlayerPerformanceSimulator(randomSeed, GetEmptyData(), content);
    }

    public override void Update()
    {
        base.Update();

        // Nothing is timed until a player simulator is attached.
        if (player == null)
            return;

        if (!recording || !player.Dungeon.CombatStarted)
            return;

        UpdateMatchTimes();
    }

    public void SetPlayerSimulator(DungeonPlayerSimulator player)
    {
        this.player = player;
    }

    public void StartRecording()
    {
        recording = true;
        matchTime = 0;
        lastMatchTime = 0;
        lastSpecialTime = 0;
        // The counters are reset first, so the first gap of the new run is measured from zero.
        NextIteration();
    }

    public void StopRecording()
    {
        // Requires an attached player. The run's damage per second becomes one sample in the set
        // that receives recordings.
        AddDamagePerSecond(player.GetDamagePerSecond());

        recording = false;
    }

    public void AddMatch(MatchState state)
    {
        if (!recording)
            return;

        // Loop matches count all pieces, while linear matches count only elemental pieces. A match
        // with specials also records a special sample, which has its own gap.
        if(state.IsLoop)
            AddMatch(MatchSample.Type.Loop, state.Pieces.Count);
        else
            AddMatch(MatchSample.Type.Linear, state.ElementalPieces.Count);

        if (state.Specials.Count > 0)
            AddSpecial(state.Specials.Count);
    }

    public void AddDamagePerSecond(int dps)
    {
        // New data goes into SetB when it exists, otherwise into SetA, and never into the blended
        // CurrentSet.
        PlayerPerformanceSet set = SetB != null ? SetB : SetA;
        set.AddDamagePerSecond(dps);
    }

    public MatchSample GetMatchSample()
    {
        return CurrentSet.GetMatchSample(random);
    }

    public MatchSample GetSpecialSample()
    {
        return CurrentSet.GetSpecialSample(random);
    }

    public void Clear()
    {
        Initialize(GetEmptyData());
    }

    public override string ToString()
    {
        string text = "Iteration " + Data.iteration + "\n\n";

        text += "Set A\n";
        text += "-------------------------------------------------\n\n";
        text += SetA == null ? "empty\n\n" : SetA.ToString();

        text += "Set B\n";
        text += "-------------------------------------------------\n\n";
        text += SetB == null ? "empty\n\n" : SetB.ToString();

        text += "Current Set\n";
        text += "-------------------------------------------------\n\n";
        text += GetCurrentSet();

        return text;
    }

    public Proto.PlayerPerformance ToProto()
    {
        return new Proto.PlayerPerformance()
        {
            iteration = Data.iteration,
            setA = SetA.ToProto(),
            setB = SetB == null ? null : SetB.ToProto(),
        };
    }

    private void Initialize(Proto.PlayerPerformance data)
    {
        Data = data;
        SetA = new PlayerPerformanceSet(Data.setA, content);
        SetB = Data.setB == null ? null : new PlayerPerformanceSet(Data.setB, content);
        CurrentSet = GetCurrentSet();
    }

    /// <summary>
    /// Starts at iteration 0 with only SetA, which has no special distribution;
    /// PlayerPerformanceSet substitutes an empty one when loading it.
    /// </summary>
    private static Proto.PlayerPerformance GetEmptyData()
    {
        Proto.PlayerPerformance data = new Proto.PlayerPerformance()
        {
            iteration = 0,
            setA = new Proto.PlayerPerformanceSet()
            {
                linear = new Proto.MatchDistribution()
                {
                    lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
                },
                loop = new Proto.MatchDistribution()
                {
                    lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
                }
            }
        };

        return data;
    }

    private void UpdateMatchTimes()
    {
        bool safe = SafeToMatch();

        if (safe)
            matchTime += TickDuration;
    }

    private void NextIteration()
    {
        // With MaxSetIterations 10, iterations 1 to 10 keep the current sets. The step to 11 makes
        // SetB, if any, the new SetA, starts an empty SetB and resets the count to 1. On the first
        // rotation SetB is still null, so SetA is kept.
        Data.iteration++;

        if (Data.iteration > MaxSetIterations)
        {
            if (SetB != null)
                SetA = SetB;

            SetB = PlayerPerformanceSet.CreateEmpty(content);
            Data.iteration = 1;
        }

        CurrentSet = GetCurrentSet();
    }

    private void AddMatch(MatchSample.Type type, int length)
    {
        PlayerPerformanceSet set = SetB != null ? SetB : SetA;
        set.AddMatch(type, length, matchTime - lastMatchTime);
        lastMatchTime = matchTime;
    }

    private void AddSpecial(int length)
    {
        PlayerPerformanceSet set = SetB != null ? SetB : SetA;
        set.AddMatch(MatchSample.Type.Special, length, matchTime - lastSpecialTime);
        lastSpecialTime = matchTime;
    }

    private PlayerPerformanceSet GetCurrentSet()
    {
        if (SetB == null)
            return SetA;

        // At iteration 3 of 10, f is 0.3, so the blend takes SetB 30 percent of the way.
        Fixed f = Fixed.Clamp01((Fixed)Data.iteration / MaxSetIterations);
        return PlayerPerformanceSet.Lerp(SetA, SetB, f);
    }

    private bool SafeToMatch()
    {
        if (player.ActiveCharacter.IsShielded)
            return true;

        DungeonCharacterStats oppStats = player.Opponent.ActiveCharacter.Stats;

        // Matching counts as safe while the active character is shielded, or while the opponent
        // lacks either a positive melee reflect percent or a positive melee reflect amount.
        return oppStats.MeleeReflectDamagePercent <= 0 || oppStats.MeleeReflectDamageAmount <= 0;
    }
}
