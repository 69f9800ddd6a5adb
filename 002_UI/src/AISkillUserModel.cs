/*
 * Holds a base and a best skill-user preset and writes a level-dependent blend of them into Stats.
 */
using System;

[Serializable]
public class AISkillUserModel
{
	public AISkillUserStats BaseStats;
	public AISkillUserStats BestStats;

	public AISkillUserModel()
	{
		Stats = new AISkillUserStats();
	}

	public AISkillUserStats Stats { get; private set; }

	public void SetLevel(int level)
	{
		Fixed levelRange = BestStats.Level - BaseStats.Level;
		Fixed level2 = level - BaseStats.Level;
		// The level's position between the two preset levels is clamped to 0..1, so levels past
		// either preset reuse that preset's values.
		Fixed f = levelRange > 0 ? Fixed.Clamp01(level2 / levelRange) : 0;
		Stats.Lerp(BaseStats, BestStats, f);
		Stats.Level = level;
	}
}
