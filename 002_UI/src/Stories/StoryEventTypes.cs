/*
 * Names the story event types as string constants. StoryStepCondition compares its resolved event
 * type with these to decide which game events it subscribes to, which player checks it runs when
 * it begins, and which events raised through StoryManager can meet it.
 */
namespace Stories
{
  public class StoryEventTypes {
    /// <summary>
    /// Also the type given to conditions added for UI elements whose element is "Tap"; any such
    /// condition makes the step report HasTap.
    /// </summary>
    public const string Tap = "Tap";
    public const string Match = "Match";
    public const string Attacked = "Attacked";
    public const string DefeatEnemy = "DefeatEnemy";
    public const string EnterCombat = "EnterCombat";
    public const string StartCombat = "StartCombat";
    public const string SpellFull = "SpellFull";
    public const string UseSpell = "UseSpell";
    public const string PlayerHealth = "PlayerHealth";
    public const string Tag = "Tag";
    public const string TagAttempt = "TagAttempt";
    public const string DungeonComplete = "DungeonComplete";
    public const string DungeonVictory = "DungeonVictory";
    public const string ItemSelected = "ItemSelected";
    public const string EquipmentSelected = "EquipmentSelected";
    public const string SkillSelected = "SkillSelected";
    public const string KeySelected = "KeySelected";
    public const string PotionSelected = "PotionSelected";
    public const string SubstanceSelected = "SubstanceSelected";
    public const string OwnsItem = "OwnsItem";
    public const string ItemEquipped = "ItemEquipped";
    public const string ItemNotEquipped = "ItemNotEquipped";
    public const string CanAffordStandard = "CanAffordStandard";
    public const string CanAffordPremium = "CanAffordPremium";
    public const string VictoryContinue = "VictoryContinue";
    public const string CampaignUnlocked = "CampaignUnlocked";
  }
}
