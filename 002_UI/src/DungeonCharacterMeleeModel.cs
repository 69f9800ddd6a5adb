/*
 * Picks which of three melee skills a non-AI character uses for an attack, based on the attack's
 * multiplier. Thresholds and skill item ids come from numeric content constants, each defaulting
 * to 0 when absent. The three SkillModels are built once, at level 1. Tiers are checked from
 * strong down to weak, and the first one met wins.
 */
using Proto;
using Service;
using Content = Service.Content;

public class DungeonCharacterMeleeModel
{
    private int weakThresold;
    private int mediumThresold;
    private int strongThresold;

    public SkillModel WeakMeleeSkillModel { get; private set; }

    public SkillModel MediumMeleeSkillModel { get; private set; }

    public SkillModel StrongMeleeSkillModel { get; private set; }

    public DungeonCharacterMeleeModel(Content content)
    {
        this.Initialize(content);
    }

    /// <summary>
    /// Returns null when the multiplier is below the weak threshold. Melee skills always get a
    /// spell duration multiplier of 1.
    /// </summary>
    public SkillSimulator GetSkillSimulator(DungeonCharacterSimulator character, Fixed multiplier)
    {
        // A deferred spell action with ON_STRONG activation forces the strong melee skill,
        // whatever the multiplier.
        if (character.DeferredActions.HasAction(Skill.Type.SPELL, SkillAction.Activation.ON_STRONG))
            return this.StrongMeleeSkillModel.GetSimulator(character, multiplier, (Fixed)1);

        // Example with thresholds 1, 2 and 3: a multiplier of 2.5 fails strong, meets medium and
        // gets the medium skill; 0.5 meets none and gives null.
        if (multiplier >= this.strongThresold)
            return this.StrongMeleeSkillModel.GetSimulator(character, multiplier, (Fixed)1);

        if (multiplier >= this.mediumThresold)
            return this.MediumMeleeSkillModel.GetSimulator(character, multiplier, (Fixed)1);

        if (multiplier >= this.weakThresold)
            return this.WeakMeleeSkillModel.GetSimulator(character, multiplier, (Fixed)1);

        return null;
    }

    private void Initialize(Content content)
    {
        // Constants are cast to int, so a fractional threshold loses its fraction.
        this.weakThresold = (int)content.GetNumericConstant("WEAK_MELEE_SKILL_THRESHOLD", 0);
        this.mediumThresold = (int)content.GetNumericConstant("MEDIUM_MELEE_SKILL_THRESHOLD", 0);
        this.strongThresold = (int)content.GetNumericConstant("STRONG_MELEE_SKILL_THRESHOLD", 0);

        var weakItemId = (int)content.GetNumericConstant("WEAK_MELEE_SKILL_ITEM_ID", 0);
        var mediumItemId = (int)content.GetNumericConstant("MEDIUM_MELEE_SKILL_ITEM_ID", 0);
        var strongItemId = (int)content.GetNumericConstant("STRONG_MELEE_SKILL_ITEM_ID", 0);

        this.WeakMeleeSkillModel = new SkillModel(weakItemId, 1, content.ItemModels[weakItemId].skill);
        this.MediumMeleeSkillModel = new SkillModel(mediumItemId, 1, content.ItemModels[mediumItemId].skill);
        this.StrongMeleeSkillModel = new SkillModel(strongItemId, 1, content.ItemModels[strongItemId].skill);
    }
}
