/*
 * Keeps a player's observed match statistics for one match type: a weighted histogram of match
 * lengths and, for each length seen, a histogram of the time between matches. AddSample checks a
 * recorded length and time against configured caps, adds the length to the length histogram and
 * sends the time to the bucket for that length, creating the bucket if needed. GetSample draws a
 * length and then a time for that length. Each draw is blended between a configured base
 * distribution and the observed one, according to how much has been observed. Lerp merges two
 * instances into a new one, and ToProto exports the state within configured size caps. The base
 * distributions start empty, and callers fill them with SetBaseLengthDistribution and
 * SetBaseTimeDistribution after construction.
 */
using System.Collections.Generic;
using System.Linq;
using Outsmart;

public class MatchDistribution
{
    public Proto.MatchDistribution Data { get; private set; }

    public MatchSample.Type MatchType { get; private set; }

    /// <summary>
    /// Sum of weights in the observed length histogram. It is zero until something is recorded or
    /// loaded, and GetLengthSample uses it as the amount of evidence.
    /// </summary>
    public int TotalLengthWeight
    {
        get { return lengthDistribution.TotalWeight; }
    }

    /// <summary>
    /// Observed length weight at which sampling relies fully on observed data. It is read from
    /// content on every access, as are the other properties here that are backed by constants.
    /// </summary>
    public int BaseLengthWeight
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_BASE_MATCH_LENGTH_WEIGHT"); }
    }

    public int BaseTimeWeight
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_BASE_MATCH_TIME_WEIGHT"); }
    }

    /// <summary>
    /// Factor applied per unit of length to base time samples for lengths above 3, in
    /// GetTimeSample.
    /// </summary>
    public Fixed BaseTimeAdjust
    {
        get { return (Fixed)content.GetNumericConstant("PLAYER_PERFORMANCE_BASE_MATCH_TIME_ADJUST"); }
    }

    public int TimeStep
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_MATCH_TIME_DISTRIBUTION_STEP"); }
    }

    public int MaxMatchLength
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_MAX_MATCH_LENGTH"); }
    }

    public int MaxMatchTime
    {
        get { return content.GetIntConstant("PLAYER_PERFORMANCE_MAX_MATCH_TIME"); }
    }

    /// <summary>
    /// Number of time steps kept on export. This is integer division, so a max time of 95 with a
    /// step of 10 gives 9.
    /// </summary>
    public int MaxTimeSteps
    {
        get { return MaxMatchTime / TimeStep; }
    }

    private readonly Service.Content content;
    private readonly Int32Distribution lengthDistribution;
    private readonly RandomDistribution baseLengthDistribution = new RandomDistribution();
    private readonly RandomDistribution baseTimeDistribution = new RandomDistribution();

    /// <summary>
    /// Time buckets keyed by match length. Each key equals the MatchLength of its value, because
    /// PopulateTimeDistributions and GetTimeDistribution both build the key and the bucket from the
    /// same number.
    /// </summary>
    private Dictionary<int, MatchTimeDistribution> timeDistributions;

    public MatchDistribution(Proto.MatchDistribution data, MatchSample.Type matchType, Service.Content content)
    {
        Data = data;
        this.content = content;
        MatchType = matchType;
        lengthDistribution = new Int32Distribution(data.lengthDistribution);
        PopulateTimeDistributions();
    }

    /// <summary>
    /// Both caps are checked before anything is stored. A rejected sample therefore touches neither
    /// the length histogram nor any time bucket, and the two stay consistent.
    /// </summary>
    public void AddSample(int matchLength, int matchTime)
    {
        if (matchLength > MaxMatchLength)
        {
            return;
        }

        if (matchTime > MaxMatchTime)
        {
            return;
        }

        lengthDistribution.AddSample(matchLength);

        MatchTimeDistribution timeDistribution = GetTimeDistribution(matchLength);
        timeDistribution.AddSample(matchTime);
    }

    /// <summary>
    /// Blends the length histograms with Int32Distribution.Lerp, then builds one time bucket for
    /// each length present in either input. A length found on only one side is taken from that side
    /// by MatchTimeDistribution.Lerp rather than blended. The buckets are sorted by length and
    /// wrapped in a new proto, and the result keeps a's match type and content.
    /// </summary>
    public static MatchDistribution Lerp(MatchDistribution a, MatchDistribution b, Fixed f)
    {
        Int32Distribution lengthDistribution = Int32Distribution.Lerp(a.lengthDistribution, b.lengthDistribution, f);

        System.Collections.Generic.HashSet<int> matchLengths = new System.Collections.Generic.HashSet<int>();

        foreach (int length in a.timeDistributions.Keys)
        {
            if (!matchLengths.Contains(length))
                matchLengths.Add(length);
        }

        foreach (int length in b.timeDistributions.Keys)
        {
            if (!matchLengths.Contains(length))
                matchLengths.Add(length);
        }

        List<MatchTimeDistribution> timeDistributions = new List<MatchTimeDistribution>();

        foreach (int length in matchLengths)
        {
            MatchTimeDistribution timeDistributionA = a.timeDistributions.ContainsKey(length) ? a.timeDistributions[length] : null;
            MatchTimeDistribution timeDistributionB = b.timeDistributions.ContainsKey(length) ? b.timeDistributions[length] : null;
            timeDistributions.Add(MatchTimeDistribution.Lerp(timeDistributionA, timeDistributionB, f));
        }

        // Lengths are unique here, so this comparer, which never returns 0, still gives ascending
        // order.
        timeDistributions.Sort((ta, tb) => ta.MatchLength < tb.MatchLength ? -1 : 1);

        Proto.MatchDistribution data = new Proto.MatchDistribution();
        data.lengthDistribution = lengthDistribution.Data;

        foreach (MatchTimeDistribution timeDistribution in timeDistributions)
            data.timeDistributions.Add(timeDistribution.Data);

        return new MatchDistribution(data, a.MatchType, a.content);
    }

    /// <summary>
    /// The length is drawn first because the time sample depends on it.
    /// </summary>
    public MatchSample GetSample(Random random)
    {
        int length = GetLengthSample(random);
        int time = GetTimeSample(length, random);

        return new MatchSample(MatchType, length, time);
    }

    /// <summary>
    /// Expects at least four entries, read as min, max, mean and falloff. Each is truncated to an
    /// int, so 2.7 becomes 2, and a shorter list makes the List indexer throw.
    /// </summary>
    public void SetBaseLengthDistribution(List<double> distribution)
    {
        baseLengthDistribution.Min = (int)distribution[0];
        baseLengthDistribution.Max = (int)distribution[1];
        baseLengthDistribution.Mean = (int)distribution[2];
        baseLengthDistribution.Falloff = (int)distribution[3];
    }

    public void SetBaseTimeDistribution(List<double> distribution)
    {
        baseTimeDistribution.Min = (int)distribution[0];
        baseTimeDistribution.Max = (int)distribution[1];
        baseTimeDistribution.Mean = (int)distribution[2];
        baseTimeDistribution.Falloff = (int)distribution[3];
    }

    public override string ToString()
    {
        string text = "Match Length Distribution\n\n";
        text += lengthDistribution;
        text += "\nTime Distributions\n\n";

        List<MatchTimeDistribution> times =
            new List<MatchTimeDistribution>(timeDistributions.Values);

        times.Sort((a, b) => a.MatchLength < b.MatchLength ? -1 : 1);

        foreach (MatchTimeDistribution timeDistribution in times)
            text += timeDistribution + "\n\n";

        return text;
    }

    public Proto.MatchDistribution ToProto()
    {
        Proto.MatchDistribution data = new Proto.MatchDistribution();
        data.lengthDistribution = lengthDistribution.ToProto(MaxMatchLength);

        List<MatchTimeDistribution> times =
            new List<MatchTimeDistribution>(timeDistributions.Values);

        times.Sort((a, b) => a.MatchLength < b.MatchLength ? -1 : 1);
        // Keeps at most MaxMatchLength buckets, counted from the shortest length. It does not
        // filter buckets by the value of their length.
        times = times.Take(MaxMatchLength).ToList();

        foreach (MatchTimeDistribution timeDistribution in times)
            data.timeDistributions.Add(timeDistribution.ToProto(MaxTimeSteps));

        return data;
    }

    /// <summary>
    /// Called once from the constructor. A repeated matchLength in the loaded data would make
    /// Dictionary.Add throw.
    /// </summary>
    private void PopulateTimeDistributions()
    {
        timeDistributions = new Dictionary<int, MatchTimeDistribution>();

        foreach (Proto.MatchTimeDistribution timeData in Data.timeDistributions)
        {
            MatchTimeDistribution matchTimeDistribution = new MatchTimeDistribution(timeData);
            timeDistributions.Add(timeData.matchLength, matchTimeDistribution);
        }
    }

    /// <summary>
    /// With BaseLengthWeight 100 and an observed weight of 25, f is 0.25, so the result lies a
    /// quarter of the way from the base sample to the observed one. With an observed weight of 100
    /// or more, the observed sample is used in full.
    /// </summary>
    private int GetLengthSample(Random random)
    {
        int observed = lengthDistribution.TotalWeight;
        int baseSample = baseLengthDistribution.Sample(random);
        // With no observed weight the histogram is not sampled, and the base sample stands in for
        // both ends of the blend.
        int observedSample = observed > 0 ? lengthDistribution.GetSample(random) : baseSample;
        Fixed f = Fixed.Clamp01((Fixed)observed / BaseLengthWeight);

        return Fixed.RoundToInt(Fixed.Lerp(baseSample, observedSample, f));
    }

    private int GetTimeSample(int matchLength, Random random)
    {
        // A length with no bucket counts as zero observed weight, so only the adjusted base time
        // is used.
        MatchTimeDistribution tDistribution = timeDistributions.ContainsKey(matchLength) ? timeDistributions[matchLength] : null;
        int observed = tDistribution != null ? tDistribution.TotalWeight : 0;
        int baseSample = baseTimeDistribution.Sample(random);

        // Adjust baseSample according to length
        Fixed adjust = matchLength > 3 ? (matchLength - 2) * BaseTimeAdjust : (Fixed)1;
        // For length 5 the base time is scaled by 3 times BaseTimeAdjust, and for length 4 by 2
        // times. Lengths of 3 or less keep their base time unchanged.
        baseSample = Fixed.RoundToInt((Fixed)baseSample * adjust);

        int observedSample = tDistribution != null ? tDistribution.GetSample(random) : baseSample;
        Fixed f = Fixed.Clamp01((Fixed)observed / BaseTimeWeight);

        return Fixed.RoundToInt(Fixed.Lerp(baseSample, observedSample, f));
    }

    /// <summary>
    /// A bucket made here starts empty, with the configured TimeStep as its step size. AddSample
    /// can therefore always find a bucket for a length that passed the caps.
    /// </summary>
    private MatchTimeDistribution GetTimeDistribution(int matchLength)
    {
        if (!timeDistributions.ContainsKey(matchLength)) // add a new bucket
        {
            Proto.MatchTimeDistribution data = new Proto.MatchTimeDistribution();
            data.matchLength = matchLength;
            data.distribution = new Proto.Int32Distribution() { stepSize = TimeStep };

            MatchTimeDistribution distribution = new MatchTimeDistribution(data);
            timeDistributions.Add(matchLength, distribution);
        }

        return timeDistributions[matchLength];
    }
}
