/*
 * String keys for player actions that achievements track; each value equals its field name, so
 * callers can reference these fields instead of repeating the text.
 */
namespace Achievements
{
	public class AchievementActionNames
	{
		public static readonly string KillEnemy = "KillEnemy"; 
		public static readonly string CompleteDungeon = "CompleteDungeon";
		public static readonly string CollectSkull = "CollectSkull";
		public static readonly string OpenGacha = "OpenGacha";
		
		/// <summary>
		/// Unlock and max-level keys come in one pair for each of the three named spell classes.
		/// </summary>
		public static readonly string UnlockWarlockSpell = "UnlockWarlockSpell";
		public static readonly string UnlockStalkerSpell = "UnlockStalkerSpell";
		public static readonly string UnlockIroncladSpell = "UnlockIroncladSpell";

		public static readonly string MaxWarlockSpell = "MaxWarlockSpell";
		public static readonly string MaxStalkerSpell = "MaxStalkerSpell";
		public static readonly string MaxIroncladSpell = "MaxIroncladSpell";
		/// <summary>
		/// The final-boss kill key is separate from the general KillEnemy key.
		/// </summary>
		public static readonly string KillFinalBoss = "KillFinalBoss";
	}
}
