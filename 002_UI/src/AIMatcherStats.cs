/*
 * A serializable set of matcher tuning values, with a level, a decision interval and match-style
 * weights for low and high health. Lerp blends it field by field from two other sets.
 */
using Outsmart;
using System;

[Serializable]
public class AIMatcherStats
{
	public int Level;
	public RandomDistribution Interval;
	public AIMatcherWeights MinHealthWeights;
    public AIMatcherWeights MaxHealthWeights;

	public AIMatcherStats()
	{
        Interval = new RandomDistribution();
        MinHealthWeights = new AIMatcherWeights();
        MaxHealthWeights = new AIMatcherWeights();
	}

	public void Lerp(AIMatcherStats a, AIMatcherStats b, Fixed f)
	{
        // The blended level is turned back into an int through IntValue.
        Level = Fixed.Lerp((Fixed)a.Level, (Fixed)b.Level, f).IntValue;
        Interval.Lerp(a.Interval, b.Interval, f);
        MinHealthWeights.Lerp(a.MinHealthWeights, b.MinHealthWeights, f);
        MaxHealthWeights.Lerp(a.MaxHealthWeights, b.MaxHealthWeights, f);
	}
}
