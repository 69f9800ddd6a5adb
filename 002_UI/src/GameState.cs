/*
 * Holds per-story-step combat switches and minimum thresholds, which Update overwrites wholesale
 * from a StoryStepState; DungeonPlayerSimulator reads DisableTagging to block tagging.
 */
using Proto;

public class GameState
{
    public bool DisableEnemyEnter;
    public bool DisableEnemyAttack;
    public bool DisableEnemyDefense;
    public bool DisableAttackChances;
    public bool DisableSpecialPieces;
    public bool DisableSpells;
    public bool DisableTagging;
    public bool DisablePlayerDefense;
    /// <summary>
    /// -1 is the value before any Update; Update replaces it with whatever the state carries.
    /// </summary>
    public int MinMatch = -1;
    public int MinPlayerHealthPercent = -1;
    public int MinEnemyHealthPercent = -1;

    /// <summary>
    /// Divides the percent by 100 in Fixed, so 25 gives 0.25 and the initial -1 gives -0.01.
    /// </summary>
    public Fixed MinPlayerHealthNormalized
    {
        get { return (Fixed)MinPlayerHealthPercent / 100; }
    }

    public Fixed MinEnemyHealthNormalized
    {
        get { return (Fixed)MinEnemyHealthPercent / 100; }
    }

    public void Update(StoryStepState state)
    {
        DisableEnemyEnter = state.disableEnemyEnter;
        DisableEnemyAttack = state.disableEnemyAttack;
        DisableEnemyDefense = state.disableEnemyDefense;
        DisableAttackChances = state.disableAttackChances;
        DisableSpecialPieces = state.disableSpecialPieces;
        DisableSpells = state.disableSpells;
        DisableTagging = state.disableTagging;
        DisablePlayerDefense = state.disablePlayerDefense;
        MinMatch = state.minMatch;
        MinPlayerHealthPercent = state.minPlayerHealthPercent;
        MinEnemyHealthPercent = state.minEnemyHealthPercent;
    }
}
