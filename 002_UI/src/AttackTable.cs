/*
 * Builds a cumulative roll table for one attack and rolls it to produce an AttackResult. Generate
 * stacks the miss chance (attacker), dodge chance (defender) and critical chance (attacker) into
 * ascending thresholds out of MaxRoll. Evaluate draws one roll and returns the first band it falls
 * below; otherwise the result is a Hit.
 */
using System;
using Outsmart;

public class AttackTable
{
	public const int MaxRoll = 10000;

	private int miss;
	private int dodge;
	private int critical;
	private SkillPhaseSimulator phase;
	private DungeonCharacterSimulator attacker;
	private DungeonCharacterSimulator defender;
	
	public AttackTable()
	{
	}

	public static AttackTable Generate(DungeonCharacterSimulator attacker, DungeonCharacterSimulator defender, SkillPhaseSimulator phase)
	{
		AttackTable table = new AttackTable();
		table.attacker = attacker;
		table.defender = defender;
		table.phase = phase;

		// Thresholds are running totals. Example: 5% miss, 10% dodge and 20% critical give 500,
		// 1500 and 3500, so rolls 0–499 miss, 500–1499 dodge, 1500–3499 crit and the rest hit.
		int current = 0;

		// Miss
		current += GetMissChance(phase.Skill, attacker);
		table.miss = current;

		// Dodge
		current += GetDodgeChance(phase.Skill, defender);
		table.dodge = current;

		// Critical
		current += GetCriticalChance(phase.Skill, attacker);
		table.critical = current;

		return table;
	}

	public AttackResult Evaluate(Outsmart.Random random)
	{
		// Block is decided before the roll but only kept on Critical and Hit results.
		bool blocked = GetBlocked();
		// The inclusive range gives MaxRoll + 1 possible rolls.
		int roll = random.RangeInclusive(0, MaxRoll);

		// Miss
		if (roll < miss) {
			return new AttackResult(AttackResultType.Miss, false, attacker, defender);
		}
		
		// Dodge
		if (roll < dodge) {
			return new AttackResult(AttackResultType.Dodge, false, attacker, defender);
		}

		// Critical
		if (roll < critical) {
			return new AttackResult(AttackResultType.Critical, blocked, attacker, defender);
		}

		// Hit
		return new AttackResult(AttackResultType.Hit, blocked, attacker, defender);
	}

	/// <summary>
	/// A shield blocks even spells and stunned defenders. Otherwise a block needs a non-spell
	/// skill, an unstunned defender and positive Defense.
	/// </summary>
	private bool GetBlocked()
	{
		if (defender.IsShielded) return true;
		if (phase.SkillType == Proto.Skill.Type.ST_SPELL) return false;
		if (defender.IsStunned) return false;
		if (defender.Defense <= 0) return false;
		return true;
	}

	private static int GetMissChance(SkillSimulator skill, DungeonCharacterSimulator character)
	{
		// With this flag set the chance is 0, so its band is empty.
		if (character.Player.Dungeon.GameState.DisableAttackChances) return 0;
		if (skill.Model.Data.type == Proto.Skill.Type.ST_MELEE) return GetChance(character.Stats.MeleeMissChance);
		return GetChance(character.Stats.SpellMissChance);
	}

	private static int GetDodgeChance(SkillSimulator skill, DungeonCharacterSimulator character)
	{
		if (character.Player.Dungeon.GameState.DisableAttackChances) return 0;
		if (character.IsStunned) return 0;
		if (skill.Model.Data.type == Proto.Skill.Type.ST_MELEE) return GetChance(character.Stats.MeleeDodgeChance);
		return GetChance(character.Stats.SpellDodgeChance);
	}

	private static int GetCriticalChance(SkillSimulator skill, DungeonCharacterSimulator character)
	{
		if (character.Player.Dungeon.GameState.DisableAttackChances) return 0;
		if (skill.Model.Data.type == Proto.Skill.Type.ST_MELEE) return GetChance(character.Stats.MeleeCriticalChance);
		return GetChance(character.Stats.SpellCriticalChance);
	}

	/// <summary>
	/// Converts a percentage into parts of MaxRoll, so 12.5 becomes 1250.
	/// </summary>
	private static int GetChance(Fixed percent)
	{
		return (percent / 100 * MaxRoll).IntValue;
	}
}
