/*
 * Serializable tuning for the skill-using AI: a level, skill-use and interrupt intervals, and an
 * interrupt chance. Lerp blends all of them from two sets and turns the level and chance back into
 * ints through IntValue.
 */
using Outsmart;
using System;

[Serializable]
public class AISkillUserStats
{
    public int Level;
    public RandomDistribution SkillUseInterval;
    public RandomDistribution InterruptInterval;
    public int InterruptChance;

    public AISkillUserStats()
    {
        SkillUseInterval = new RandomDistribution();
        InterruptInterval = new RandomDistribution();
    }

    public void Lerp(AISkillUserStats a, AISkillUserStats b, Fixed f)
    {
        Level = Fixed.Lerp(a.Level, b.Level, f).IntValue;
        SkillUseInterval.Lerp(a.SkillUseInterval, b.SkillUseInterval, f);
        InterruptInterval.Lerp(a.InterruptInterval, b.InterruptInterval, f);
        InterruptChance = Fixed.Lerp(a.InterruptChance, b.InterruptChance, f).IntValue;
    }
}
