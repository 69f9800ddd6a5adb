/*
 * Wraps the time histogram for one match length. The proto holds the length and the raw
 * distribution, and an Int32Distribution built from it does the recording, sampling and export.
 */
using Outsmart;

public class MatchTimeDistribution
{
    public Proto.MatchTimeDistribution Data { get; private set; }

    public int MatchLength
    {
        get { return Data.matchLength; }
    }

    public int TotalWeight { get { return distribution.TotalWeight; } }

    private Int32Distribution distribution;

    public MatchTimeDistribution(Proto.MatchTimeDistribution data)
    {
        Data = data;
        distribution = new Int32Distribution(data.distribution);
    }

    public void AddSample(int matchTime)
    {
        distribution.AddSample(matchTime);
    }

    public int GetSample(Random random)
    {
        return distribution.GetSample(random);
    }

    /// <summary>
    /// Either side may be null but not both; MatchDistribution.Lerp only passes lengths present in
    /// at least one input. When one side is null, the other side's distribution data and length are
    /// used as they are, and f is ignored.
    /// </summary>
    public static MatchTimeDistribution Lerp(MatchTimeDistribution a, MatchTimeDistribution b, Fixed f)
    {
        Int32Distribution distribution = a == null ? b.distribution : (
                                            b == null ? a.distribution : Int32Distribution.Lerp(a.distribution, b.distribution, f));

        return new MatchTimeDistribution(new Proto.MatchTimeDistribution()
        {
            matchLength = a == null ? b.MatchLength : a.MatchLength,
            distribution = distribution.Data
        });
    }

    public override string ToString()
    {
        string text = "Length " + MatchLength + "\n";
        text += distribution;

        return text;
    }

    /// <summary>
    /// maxSteps is passed on to the inner distribution's export; MatchDistribution supplies
    /// MaxTimeSteps here.
    /// </summary>
    public Proto.MatchTimeDistribution ToProto(int maxSteps)
    {
        Proto.MatchTimeDistribution data = new Proto.MatchTimeDistribution();
        data.matchLength = MatchLength;
        data.distribution = distribution.ToProto(maxSteps);

        return data;
    }
} 
