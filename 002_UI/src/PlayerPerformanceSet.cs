/*
 * Holds a player's performance profile: three MatchDistribution instances, for linear, loop and
 * special matches, plus a running damage-per-second sum and sample count. The constructor connects
 * each distribution to its configured base length and time distributions, so sampling works before
 * anything has been observed. AddMatch sends recorded matches to the distribution for their type.
 * GetMatchSample chooses linear or loop by weight and samples that distribution, while
 * GetSpecialSample samples special matches only. Lerp blends two sets into a new one, and ToProto
 * exports the current state.
 */
using System.Collections.Generic;
using Outsmart;
using Service;

public class PlayerPerformanceSet
{
    public Proto.PlayerPerformanceSet Data { get; private set; }

    /// <summary>
    /// Base distributions are read from content as number arrays, in the order
    /// SetBaseLengthDistribution and SetBaseTimeDistribution expect: min, max, mean, falloff.
    /// </summary>
    private List<double> BaseLinearLengthDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_LENGTH_DISTRIBUTION"); }
    }

    private List<double> BaseLinearTimeDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_TIME_DISTRIBUTION"); }
    }

    private List<double> BaseLoopLengthDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_LENGTH_DISTRIBUTION"); }
    }

    private List<double> BaseLoopTimeDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_TIME_DISTRIBUTION"); }
    }

    private List<double> BaseSpecialLengthDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_SPECIAL_MATCH_LENGTH_DISTRIBUTION"); }
    }

    private List<double> BaseSpecialTimeDistribution
    {
        get { return content.GetNumericArrayConstant("PLAYER_PERFORMANCE_BASE_SPECIAL_MATCH_TIME_DISTRIBUTION"); }
    }

    /// <summary>
    /// Fallback weights for choosing between linear and loop matches while that type has no
    /// observed lengths.
    /// </summary>
    private int BaseLinearWeight
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_BASE_LINEAR_MATCH_WEIGHT"); }
    }

    private int BaseLoopWeight
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_BASE_LOOP_MATCH_WEIGHT"); }
    }

    private readonly Content content;
    private readonly MatchDistribution linearMatches;
    private readonly MatchDistribution loopMatches;
    private readonly MatchDistribution specialMatches;

    public PlayerPerformanceSet(Proto.PlayerPerformanceSet data, Content content)
    {
        Data = data;
        this.content = content;
        linearMatches = new MatchDistribution(data.linear, MatchSample.Type.Linear, content);
        loopMatches = new MatchDistribution(data.loop, MatchSample.Type.Loop, content);
        // Stored data may have no special distribution. An empty one with step size 1 is
        // substituted so that all three distributions are built the same way; the substitute is
        // not written back into Data.
        Proto.MatchDistribution specialData = data.special ?? new Proto.MatchDistribution() {
            lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
        };
        specialMatches = new MatchDistribution(specialData, MatchSample.Type.Special, content);

        // Base distributions are set here because MatchDistribution starts with empty ones, and
        // both sampling paths draw from them.
        linearMatches.SetBaseLengthDistribution(BaseLinearLengthDistribution);
        linearMatches.SetBaseTimeDistribution(BaseLinearTimeDistribution);
        loopMatches.SetBaseLengthDistribution(BaseLoopLengthDistribution);
        loopMatches.SetBaseTimeDistribution(BaseLoopTimeDistribution);
        specialMatches.SetBaseLengthDistribution(BaseSpecialLengthDistribution);
        specialMatches.SetBaseTimeDistribution(BaseSpecialTimeDistribution);
    }

    /// <summary>
    /// All three distributions start empty with a length step size of 1, the same shape the
    /// constructor substitutes for a missing special distribution.
    /// </summary>
    public static PlayerPerformanceSet CreateEmpty(Content content)
    {
        Proto.PlayerPerformanceSet data = new Proto.PlayerPerformanceSet()
        {
            linear = new Proto.MatchDistribution()
            {
                lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
            },
            loop = new Proto.MatchDistribution()
            {
                lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
            },
            special = new Proto.MatchDistribution()
            {
                lengthDistribution = new Proto.Int32Distribution() { stepSize = 1 }
            }
        };

        return new PlayerPerformanceSet(data, content);
    }

    public void AddMatch(MatchSample.Type type, int length, int time)
    {
        MatchDistribution distribution = GetDistribution(type);
        distribution.AddSample(length, time);
    }

    /// <summary>
    /// Keeps a sum and a count rather than an average, so further samples can be added;
    /// GetDamagePerSecond divides the two.
    /// </summary>
    public void AddDamagePerSecond(int dps)
    {
        Data.damagePerSecond += dps;
        Data.damagePerSecondSamples++;
    }

    /// <summary>
    /// Match distributions are blended per type. Damage per second is blended from each side's
    /// average and stored as a single sample, so the result's average equals the blended value. The
    /// result takes a's content.
    /// </summary>
    public static PlayerPerformanceSet Lerp(PlayerPerformanceSet a, PlayerPerformanceSet b, Fixed f)
    {
        MatchDistribution linearMatches = MatchDistribution.Lerp(a.linearMatches, b.linearMatches, f);
        MatchDistribution loopMatches = MatchDistribution.Lerp(a.loopMatches, b.loopMatches, f);
        MatchDistribution specialMatches = MatchDistribution.Lerp(a.specialMatches, b.specialMatches, f);
        Fixed aDPS = (Fixed)a.GetDamagePerSecond();
        Fixed bDPS = (Fixed)b.GetDamagePerSecond();
        int dps = Fixed.RoundToInt(Fixed.Lerp(aDPS, bDPS, f));

        return new PlayerPerformanceSet(new Proto.PlayerPerformanceSet()
        {
            linear = linearMatches.Data,
            loop = loopMatches.Data,
            special = specialMatches.Data,
            damagePerSecond = dps,
            damagePerSecondSamples = 1
        }, a.content);
    }

    public MatchSample GetMatchSample(Random random)
    {
        // Observed weight is used once any exists, otherwise the configured base weight. With a
        // linear weight of 30 and a loop weight of 10, rand is drawn from 1 to 40: 1 to 30 picks
        // linear and 31 to 40 picks loop. Special matches never take part in this choice.
        int linearMatchWeight = linearMatches.TotalLengthWeight > 0 ? linearMatches.TotalLengthWeight : BaseLinearWeight;
        int loopMatchWeight = loopMatches.TotalLengthWeight > 0 ? loopMatches.TotalLengthWeight : BaseLoopWeight;
        int totalWeight = linearMatchWeight + loopMatchWeight;
        int rand = random.RangeInclusive(1, totalWeight);

        return rand > linearMatchWeight ? loopMatches.GetSample(random) : linearMatches.GetSample(random);
    }

    public MatchSample GetSpecialSample(Random random)
    {
        return specialMatches.GetSample(random);
    }

    public int GetDamagePerSecond()
    {
        // A sum of 300 over 4 samples gives 75. With no samples the result is 0, and no division
        // takes place.
        int dps = Data.damagePerSecondSamples > 0 ? Fixed.RoundToInt((Fixed)Data.damagePerSecond / Data.damagePerSecondSamples) : 0;
        return dps;
    }
    
    public override string ToString()
    {
        string text = "Damage Per Second\n";
        text += "-------------------------------------------------\n\n";
        text += GetDamagePerSecond() + "\n";

        text += "\nLinear Matches\n";
        text += "-------------------------------------------------\n\n";
        text += linearMatches;

        text += "\nLoop Matches\n";
        text += "-------------------------------------------------\n\n";
        text += loopMatches;

        text += "\nSpecial Matches\n";
        text += "-------------------------------------------------\n\n";
        text += specialMatches;
        
        return text;
    }

    public Proto.PlayerPerformanceSet ToProto()
    {
        return new Proto.PlayerPerformanceSet()
        {
            linear = linearMatches.ToProto(),
            loop = loopMatches.ToProto(),
            special = specialMatches.ToProto(),
            damagePerSecond = Data.damagePerSecond,
            damagePerSecondSamples = Data.damagePerSecondSamples
        };
    }

    /// <summary>
    /// Any type not matched by a case falls back to the linear distribution.
    /// </summary>
    private MatchDistribution GetDistribution(MatchSample.Type type)
    {
        switch (type)
        {
            case MatchSample.Type.Linear:
                return linearMatches;

            case MatchSample.Type.Loop:
                return loopMatches;

            case MatchSample.Type.Special:
                return specialMatches;
        }

        return linearMatches;
    }
}
