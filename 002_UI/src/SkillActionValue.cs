/*
 * Resolves a level's min and max from a list of per-level entries into a RandomRange, optionally
 * scaled, and samples it as Fixed or as a rounded int.
 */
using Outsmart;
using System.Collections.Generic;

public class SkillActionValue
{
    public SkillActionValue(List<Proto.SkillActionValueLevel> valueLevels, int level, int multiplier = 1)
    {
        CreateRangeForLevel(valueLevels, level, multiplier);
    }

    public bool NonZero { get { return Range.NonZero; } }
    public RandomRange Range { get; private set; }

    public Fixed Sample(Random random)
    {
        return Range.Sample(random);
    }

    public int SampleInteger(Random random)
    {
        return Fixed.RoundToInt(Sample(random));
    }

	private void CreateRangeForLevel(List<Proto.SkillActionValueLevel> valueLevels, int level, int multiplier = 1)
	{
		Proto.SkillActionValueLevel firstLevel = null;

		foreach(var valueLevel in valueLevels)
		{
			// Tracks the highest level seen as a fallback, e.g. entries 1, 2 and 3 asked for level
			// 5 use level 3.
			if(firstLevel == null || valueLevel.level > firstLevel.level)
			{
				firstLevel = valueLevel;
			}

            // The first exact match wins and returns before the fallback is used.
            if (valueLevel.level == level)
            {
				CreateRange(valueLevel, multiplier);
                return;
            }
		}

        CreateRange(firstLevel, multiplier);
    }

    private void CreateRange(Proto.SkillActionValueLevel valueLevel, int multiplier)
    {
        // multiplier scales both ends, e.g. 1.2 to 1.8 by 1000 gives 1200 to 1800.
        Fixed min = valueLevel.value.min * multiplier;
        Fixed max = valueLevel.value.max * multiplier;
        Range = new RandomRange(min, max);
    }
}
