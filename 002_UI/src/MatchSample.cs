/// <summary>
/// Immutable record of one match, holding its type, length and time, as produced by
/// MatchDistribution.GetSample. ToString prints all three values.
/// </summary>
public class MatchSample
{
    public enum Type
    {
        Linear,
        Loop,
        Special
    }

    public MatchSample(Type matchType, int matchLength, int matchTime)
    {
        MatchType = matchType;
        MatchLength = matchLength;
        MatchTime = matchTime;
    }

    public Type MatchType { get; private set; }

    public int MatchLength { get; private set; }

    public int MatchTime { get; private set; }

    public override string ToString()
    {
        return MatchType + ", length = " + MatchLength + ", time = " + MatchTime;
    }
}
