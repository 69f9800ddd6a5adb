/*
 * Holds the outcome of one attack roll between two characters and turns it into damage numbers.
 * AttackTable creates it with a hit type and block flag, and Miss can still downgrade it
 * afterwards. Callers may set a divisor with DivideDamage, then ask GetMeleeDamage or
 * GetSpellDamage for the final value. Both damage methods add elemental bonuses drawn from
 * affinity stats and the five-element cycle in ElementBeats.
 */
using System;

public class AttackResult
{
	public AttackResult(AttackResultType type, bool blocked, DungeonCharacterSimulator attacker, DungeonCharacterSimulator defender)
	{
		Type = type;
		Blocked = blocked;
		Attacker = attacker;
		Defender = defender;
	}

	public AttackResultType Type { get; private set; }

	/// <summary>
	/// Hit and Critical both count as success; Blocked is not considered here.
	/// </summary>
	public bool Success {
		get {
			return Type == AttackResultType.Hit || Type == AttackResultType.Critical;
		}
	}

	public bool IsMiss {
		get {
			return Type == AttackResultType.Miss;
		}
	}

	public bool IsDodge {
		get {
			return Type == AttackResultType.Dodge;
		}
	}

	public bool IsCritical {
		get {
			return Type == AttackResultType.Critical;
		}
	}



	public bool Blocked { get; private set; }
	public DungeonCharacterSimulator Attacker { get; private set; }
	public DungeonCharacterSimulator Defender { get; private set; }

	/// <summary>
	/// Miss and Dodge show text; Hit and Critical show the damage's integer value.
	/// </summary>
	public string GetMessage(Fixed damage)
	{
		switch (Type) {
		case AttackResultType.Miss:
			return "Miss";
		case AttackResultType.Dodge:
			return "Dodge";
		default:
			return damage.IntValue.ToString();
		}
	}

	private Fixed damageDivisor = 1;
	/// <summary>
	/// Each call replaces the previous divisor rather than compounding it. Zero is stored as 1, so
	/// the final division in both damage methods cannot divide by zero.
	/// </summary>
	public void DivideDamage(Fixed divisor)
	{
		damageDivisor = divisor;
		if (damageDivisor == 0) damageDivisor = 1;
	}

	/// <summary>
	/// Only spells carry an element; other skill types report None.
	/// </summary>
	public Proto.Element GetElement(SkillActionSimulator action)
	{
		if (action.SkillType == Proto.Skill.Type.ST_SPELL) return action.Model.Element;
		return Proto.Element.None;
	}

	public void Miss()
	{
		Type = AttackResultType.Miss;
	}

	/// <summary>
	/// Example: Damage 10 plus character elemental 2 is 12, times PowerMultiplier 1.5 and action
	/// damage 1 is 18. A beating element with multiplier 0.5 against defender affinity 3 adds 6,
	/// giving 24. A critical multiplier of 2 gives 48, and a divisor of 2 returns 24. An override
	/// of 0 uses the attacker's own element.
	/// </summary>
	public Fixed GetMeleeDamage(SkillActionSimulator action, Proto.Element primaryElementOverride = 0)
	{
		Fixed damage = Attacker.Stats.Damage;

		// Character Elemental
		damage += GetCharacterElementalDamage();

		// Attack
		damage *= action.Phase.Skill.PowerMultiplier;
		damage *= action.Damage;

		// Primary Elemental
		Proto.Element attackingElement = primaryElementOverride == 0 ? Attacker.Model.Element : primaryElementOverride;
		damage += GetPrimaryElementalDamage(attackingElement, damage);

		// Critical
		damage *= Type == AttackResultType.Critical ? Attacker.Stats.MeleeCriticalMultiplier : 1;

		return Fixed.Max(0, damage) / damageDivisor;
	}

	/// <summary>
	/// Unlike melee, this adds the elemental bonus before the power multiplier, so the multiplier
	/// also scales that bonus.
	/// </summary>
	public Fixed GetSpellDamage(SkillActionSimulator action)
	{
		// Attack
		Fixed damage = action.Damage;

		// Primary Elemental
		damage += GetPrimaryElementalDamage(action.Model.Element, damage);

		// Attack
		damage *= action.Phase.Skill.PowerMultiplier;

		// Critical
		damage *= Type == AttackResultType.Critical ? Attacker.Stats.SpellCriticalMultiplier : 1;

		return Fixed.Max(0, damage) / damageDivisor;
	}

	private struct ElementalBonus
	{
		public Proto.Element Element;
		public Fixed Value;
	}

	/// <summary>
	/// Any pair outside these five, including None or two equal elements, returns false.
	/// </summary>
	public static bool ElementBeats(Proto.Element a, Proto.Element b)
	{
		return 
			(a == Proto.Element.Fire && b == Proto.Element.Metal) ||
			(a == Proto.Element.Metal && b == Proto.Element.Nature) ||
			(a == Proto.Element.Nature && b == Proto.Element.Earth) ||
			(a == Proto.Element.Earth && b == Proto.Element.Water) ||
			(a == Proto.Element.Water && b == Proto.Element.Fire);
	}

	/// <summary>
	/// Example: against a Metal defender the attacker's bonus element is Fire. The defender's
	/// resistance is then looked up versus Fire, and the difference is floored at 0.
	/// </summary>
	private Fixed GetCharacterElementalDamage()
	{
		ElementalBonus attacker = GetElementalBonus(Attacker, Defender.Model.Element);
		ElementalBonus defender = GetElementalBonus(Defender, attacker.Element);
		return Fixed.Max(0, attacker.Value - defender.Value);
	}

	/// <summary>
	/// The extra is a share of the damage so far, less the defender's affinity against the
	/// attacking element, and is never negative.
	/// </summary>
	private Fixed GetPrimaryElementalDamage(Proto.Element attackingElement, Fixed currentDamage)
	{
		if (!Attacker.Model.UseElementalBonus) return 0;
		if (!ElementBeats(attackingElement, Defender.Model.Element)) return 0;
		
		Fixed extraDamage = currentDamage * Attacker.Model.StrongElementDamageMultiplier;
		ElementalBonus defenderBonus = GetElementalBonus(Defender, attackingElement);
		return Fixed.Max(0, extraDamage - defenderBonus.Value);
	}

	/// <summary>
	/// Returns the element that beats versus, with a per-case affinity stat of the character.
	/// Elements outside the switch yield None and 0.
	/// </summary>
	private ElementalBonus GetElementalBonus(DungeonCharacterSimulator character, Proto.Element versus)
	{
		ElementalBonus bonus;
		bonus.Element = Proto.Element.None;
		bonus.Value = 0;

		switch (versus) {
		case Proto.Element.Fire:
			bonus.Element = Proto.Element.Water;
			bonus.Value = character.Stats.WaterAffinity;
			break;
		case Proto.Element.Metal:
			bonus.Element = Proto.Element.Fire;
			bonus.Value = character.Stats.FireAffinity;
			break;
		case Proto.Element.Nature:
			bonus.Element = Proto.Element.Metal;
			bonus.Value = character.Stats.MetalAffinity;
			break;
		case Proto.Element.Earth:
			bonus.Element = Proto.Element.Nature;
			bonus.Value = character.Stats.NatureAffinity;
			break;
		case Proto.Element.Water:
			bonus.Element = Proto.Element.Earth;
			bonus.Value = character.Stats.LightAffinity;
			break;
		}

		return bonus;
	}
}
