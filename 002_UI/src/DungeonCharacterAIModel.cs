/*
 * Wraps a character's AI data and turns its ranges and weights into concrete random choices for
 * the simulator. Every draw uses a Random passed in by the caller, so the same seed gives the same
 * intervals, skills and defense amounts. Interval ranges are scaled by 1000 and rounded to int,
 * while the defense amount comes back unscaled as a Fixed. The constructor builds one level-1
 * SkillModel for each distinct skill item id across all groups, so a chosen skill can be looked up
 * when it is fired.
 */
using System.Collections.Generic;
using Proto;
using Service;
using Outsmart;
using Content = Service.Content;

public class DungeonCharacterAIModel
{
    public CharacterAI Data { get; private set; }
    public Dictionary<int, SkillModel> SkillModels { get; private set; }
    /// <summary>
    /// True only when both defense ranges exist. If either is missing, no defense timer or amount
    /// can be drawn.
    /// </summary>
    public bool HasDefense 
    { 
        get { return this.Data.defenceInterval != null && this.Data.defenceAmount != null; } 
    }

    public DungeonCharacterAIModel(CharacterAI data, Content content)
    {
        this.Data = data;
        this.PopulateSkillModels(content);
    }

    public int GetRandomSkillGroupInterval(int groupIndex, Random random)
    {
        var group = this.Data.skillGroups[groupIndex];
        // Example: a range of 1.5 to 2.5 with multiplier 1000 draws between 1500 and 2500 before
        // rounding. A missing range gives 0.
        var intervalFixed = this.GetRandomRangeValue(group.interval, random, 1000);

        return Fixed.RoundToInt(intervalFixed);
    }

    public int GetRandomSkillInterval(CharacterAISkill skill, Random random)
    {
        var intervalFixed = this.GetRandomRangeValue(skill.interval, random, 1000);
        return Fixed.RoundToInt(intervalFixed);
    }

    public int GetRandomDefenseInterval(Random random)
    {
        var intervalFixed = this.GetRandomRangeValue(this.Data.defenceInterval, random, 1000);
        return Fixed.RoundToInt(intervalFixed);
    }

    public Fixed GetRandomDefenseAmount(Random random)
    {
        return this.GetRandomRangeValue(this.Data.defenceAmount, random);
    }

    /// <summary>
    /// Picks by cumulative weight. With weights 2 and 3 the total is 5. A draw of 3 passes the
    /// first skill (3 &gt;= 2) and stops at the second (3 &lt; 5). If the loop passes every skill,
    /// the first skill is returned; an empty group gives null.
    /// </summary>
    public CharacterAISkill GetRandomSkill(int groupIndex, Random random)
    {
        var group = this.Data.skillGroups[groupIndex];
        var totalWeight = DungeonCharacterAIModel.GetTotalGroupWeight(group);
        var randomValue = random.Range(0, totalWeight);
        var currentWeight = 0;

        foreach (var skill in group.skills)
        {
            currentWeight += skill.weight;

            if (randomValue >= currentWeight)
                continue;

            return skill;
        }

        return (group.skills.Count > 0) ? group.skills[0] : null;
    }

    /// <summary>
    /// Wraps round: with 3 groups, index 2 gives 0.
    /// </summary>
    public int GetNextSkillGroupIndex(int currentIndex)
    {
        var nextIndex = currentIndex + 1;

        if (nextIndex >= this.Data.skillGroups.Count)
            nextIndex = 0;

        return nextIndex;
    }

    private void PopulateSkillModels(Content content)
    {
        this.SkillModels = new Dictionary<int, SkillModel>();

        foreach (var skillGroup in this.Data.skillGroups)
        {
            foreach (var skill in skillGroup.skills)
            {
                var id = skill.itemModelId;

                // A skill listed in several groups maps to one model, built from its first
                // occurrence.
                if (this.SkillModels.ContainsKey(id))
                    continue;

                var skillModel = new SkillModel(id, 1, content.ItemModels[id].skill);
                this.SkillModels.Add(id, skillModel);
            }
        }
    }

    private static int GetTotalGroupWeight(CharacterAISkillGroup group)
    {
        var total = 0;

        foreach (var skill in group.skills)
        {
            total += skill.weight;
        }

        return total;
    }

    private Fixed GetRandomRangeValue(Proto.DoubleRange range, Outsmart.Random random, int multiplier = 1)
    {
        // A missing range gives 0. For a skill interval, the simulator treats 0 as use-at-once.
        if (range == null)
            return 0;

        var min = (Fixed)(range.min * multiplier);
        var max = (Fixed)(range.max * multiplier);

        return random.RangeInclusive(min, max);
    }
}
