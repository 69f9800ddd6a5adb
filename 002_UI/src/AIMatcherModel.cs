/*
 * Keeps two stat presets and fills Stats with a blend of them; SetLevel maps a level onto the span
 * between their two levels.
 */
using System;

[Serializable]
public class AIMatcherModel
{
	public AIMatcherStats BaseStats;
	public AIMatcherStats BestStats;

	public AIMatcherModel()
	{
		Stats = new AIMatcherStats();
	}

	public AIMatcherStats Stats { get; private set; }

	public void SetLevel(int level)
	{
		Fixed levelRange = BestStats.Level - BaseStats.Level;
		Fixed level2 = level - BaseStats.Level;
		// Example: base level 1, best level 11 and level 6 give f = 5/10 = 0.5; equal preset
		// levels give 0.
		Fixed f = levelRange > 0 ? Fixed.Clamp01(level2 / levelRange) : 0;
		Stats.Lerp(BaseStats, BestStats, f);
		Stats.Level = level;
	}
}
