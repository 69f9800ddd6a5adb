/*
 * Keeps a character's full set of status stats, one DungeonCharacterStat per
 * SkillActionStatus.Type, seeded from the model with absolute base values. Skill actions add and
 * remove modifiers by type. Each change raises StatChangedEvent, except while the base values are
 * being written. The typed properties read the current values, and Reset rebuilds every stat from
 * the model.
 */
using System;
using System.Collections.Generic;
using Proto;

public class DungeonCharacterStats {

	private DungeonCharacterModel model;
	private Dictionary<SkillActionStatus.Type, DungeonCharacterStat> stats;
	/// <summary>
	/// This is false only during PopulateBaseModifiers, so writing base values never raises
	/// StatChangedEvent.
	/// </summary>
	private bool notifiyListeners = true;

	public delegate void StatsEventHandler(DungeonCharacterStat stat);
	public event StatsEventHandler StatChangedEvent;

	public DungeonCharacterStats(DungeonCharacterModel model) {
		this.model = model;
		stats = new Dictionary<SkillActionStatus.Type, DungeonCharacterStat>();
		// Every type listed there gets an entry here, so the property getters below always find
		// their key.
		PopulateBaseModifiers();
	}

	public Fixed Armor { get { return GetStatValue(SkillActionStatus.Type.Armor); } }
	public Fixed Damage { get { return GetStatValue(SkillActionStatus.Type.Damage); } }
	public Fixed Regeneration { get { return GetStatValue(SkillActionStatus.Type.Regeneration); } }
	public Fixed Shield { get { return GetStatValue(SkillActionStatus.Type.Shield); } }
	public Fixed Speed { get { return GetStatValue(SkillActionStatus.Type.Speed); } }
	public Fixed Stun { get { return GetStatValue(SkillActionStatus.Type.Stun); } }
	public Fixed FireAffinity { get { return GetStatValue(SkillActionStatus.Type.FireAffinity); } }
	public Fixed WaterAffinity { get { return GetStatValue(SkillActionStatus.Type.WaterAffinity); } }
	public Fixed NatureAffinity { get { return GetStatValue(SkillActionStatus.Type.NatureAffinity); } }
	public Fixed MetalAffinity { get { return GetStatValue(SkillActionStatus.Type.MetalAffinity); } }
	public Fixed LightAffinity { get { return GetStatValue(SkillActionStatus.Type.LightAffinity); } }
	public Fixed MeleeDodgeChance { get { return GetStatValue(SkillActionStatus.Type.MeleeDodgeChance); } }
	public Fixed MeleeCriticalChance { get { return GetStatValue(SkillActionStatus.Type.MeleeCriticalChance); } }
	public Fixed MeleeMissChance { get { return GetStatValue(SkillActionStatus.Type.MeleeMissChance); } }
	public Fixed MeleeCriticalMultiplier { get { return GetStatValue(SkillActionStatus.Type.MeleeCriticalMultiplier); } }
	public Fixed MeleeReflectDamageAmount { get { return GetStatValue(SkillActionStatus.Type.MeleeReflectDamageAmount); } }
	public Fixed MeleeReflectDamagePercent { get { return GetStatValue(SkillActionStatus.Type.MeleeReflectDamagePercent); } }
	public Fixed MeleeReflectHealAmount { get { return GetStatValue( SkillActionStatus.Type.MeleeReflectHealAmount ); } }
	public Fixed MeleeReflectHealPercent { get { return GetStatValue( SkillActionStatus.Type.MeleeReflectHealPercent ); } }
	public Fixed MeleeRuneMultiplier { get { return GetStatValue(SkillActionStatus.Type.MeleeRuneMultiplier); } }
	public Fixed SpellDodgeChance { get { return GetStatValue(SkillActionStatus.Type.SpellDodgeChance); } }
	public Fixed SpellCriticalChance { get { return GetStatValue(SkillActionStatus.Type.SpellCriticalChance); } }
	public Fixed SpellMissChance { get { return GetStatValue(SkillActionStatus.Type.SpellMissChance); } }
	public Fixed SpellCriticalMultiplier { get { return GetStatValue(SkillActionStatus.Type.SpellCriticalMultiplier); } }
	public Fixed SpellReflectDamageAmount { get { return GetStatValue(SkillActionStatus.Type.SpellReflectDamageAmount); } }
	public Fixed SpellReflectDamagePercent { get { return GetStatValue(SkillActionStatus.Type.SpellReflectDamagePercent); } }
	public Fixed SpellReflectHealAmount { get { return GetStatValue( SkillActionStatus.Type.SpellReflectHealAmount ); } }
	public Fixed SpellReflectHealPercent { get { return GetStatValue( SkillActionStatus.Type.SpellReflectHealPercent ); } }
	public Fixed SpellRuneMultiplier { get { return GetStatValue(SkillActionStatus.Type.SpellRuneMultiplier); } }
	public Fixed DefenseRuneMultiplier { get { return GetStatValue(SkillActionStatus.Type.DefenseRuneMultiplier); } }

	//--------------------------------------------------------------
	public Fixed GetStatValue(Proto.SkillActionStatus.Type type) {
		// Reads without creating an entry, so a type that never received a modifier throws
		// KeyNotFoundException. AddModifier and RemoveModifier go through GetStat, which creates
		// missing entries.
		return stats[type].Value;
	}

	public Element GetStatElement(Proto.SkillActionStatus.Type type) {
		return stats[type].Element;
	}

	//--------------------------------------------------------------
	public void AddModifier(Proto.SkillActionStatus.Type type, DungeonCharacterStatModifier modifier) {
		DungeonCharacterStat stat = GetStat(type);
		stat.AddModifier(modifier);
		if(StatChangedEvent != null && notifiyListeners) {
			StatChangedEvent(stat);
		}
	}

	public void RemoveModifier(Proto.SkillActionStatus.Type type, DungeonCharacterStatModifier modifier) {
		DungeonCharacterStat stat = GetStat(type);
		stat.RemoveModifier(modifier);
		if (StatChangedEvent != null && notifiyListeners) {
			StatChangedEvent(stat);
		}
	}

	//--------------------------------------------------------------
	public void Reset() {
		// Each stat is cleared and then given its base modifier again. All temporary modifiers are
		// dropped, values return to the model's, and listeners are not notified.
		foreach(DungeonCharacterStat stat in stats.Values) {
			stat.Reset();
		}
		PopulateBaseModifiers();
	}

	//--------------------------------------------------------------
	private DungeonCharacterStat GetStat(SkillActionStatus.Type type) {
		// Missing types are created empty on first use.
		if(!stats.ContainsKey(type)) {
			stats.Add(type, new DungeonCharacterStat(type));
		}
		return stats[type];
	}

	//--------------------------------------------------------------
	private void PopulateBaseModifiers() {

		// Each base modifier is Absolute and goes into an empty stat, so it comes first in the
		// chain and sets the starting value that later Add or Multiply modifiers build on. Shield
		// and Stun start at 0, so IsShielded and IsStunned are false. Speed and the rune
		// multipliers start at a neutral 1.
		notifiyListeners = false;

		AddModifier(SkillActionStatus.Type.Armor, BaseModifier(model.Armor));
		AddModifier(SkillActionStatus.Type.Damage, BaseModifier(model.Damage));
		AddModifier(SkillActionStatus.Type.Regeneration, BaseModifier(model.Regeneration));
		AddModifier(SkillActionStatus.Type.Shield, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.Speed, BaseModifier(1));
		AddModifier(SkillActionStatus.Type.Stun, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.FireAffinity, BaseModifier(model.FireAffinity));
		AddModifier(SkillActionStatus.Type.WaterAffinity, BaseModifier(model.WaterAffinity));
		AddModifier(SkillActionStatus.Type.NatureAffinity, BaseModifier(model.NatureAffinity));
		AddModifier(SkillActionStatus.Type.MetalAffinity, BaseModifier(model.MetalAffinity));
		AddModifier(SkillActionStatus.Type.LightAffinity, BaseModifier(model.LightAffinity));
		AddModifier(SkillActionStatus.Type.MeleeDodgeChance, BaseModifier(model.Dodge));
		AddModifier(SkillActionStatus.Type.MeleeCriticalChance, BaseModifier(model.Critical));
		AddModifier(SkillActionStatus.Type.MeleeMissChance, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.MeleeCriticalMultiplier, BaseModifier(model.MeleeCriticalMultiplier));
		AddModifier(SkillActionStatus.Type.MeleeReflectDamageAmount, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.MeleeReflectDamagePercent, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.MeleeReflectHealAmount, BaseModifier( 0 ));
		AddModifier(SkillActionStatus.Type.MeleeReflectHealPercent, BaseModifier( 0 ));
		AddModifier(SkillActionStatus.Type.MeleeRuneMultiplier, BaseModifier(1));
		AddModifier(SkillActionStatus.Type.SpellDodgeChance, BaseModifier(model.SpellDodge));
		AddModifier(SkillActionStatus.Type.SpellCriticalChance, BaseModifier(model.SpellCritical));
		AddModifier(SkillActionStatus.Type.SpellMissChance, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.SpellCriticalMultiplier, BaseModifier(model.SpellCriticalMultiplier));
		AddModifier(SkillActionStatus.Type.SpellReflectDamageAmount, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.SpellReflectDamagePercent, BaseModifier(0));
		AddModifier(SkillActionStatus.Type.SpellReflectHealAmount, BaseModifier( 0 ));
		AddModifier(SkillActionStatus.Type.SpellReflectHealPercent, BaseModifier( 0 ));
		AddModifier(SkillActionStatus.Type.SpellRuneMultiplier, BaseModifier(1));
		AddModifier(SkillActionStatus.Type.DefenseRuneMultiplier, BaseModifier(1));

		notifiyListeners = true;
	}

	//--------------------------------------------------------------
	private DungeonCharacterStatModifier BaseModifier(Fixed value) {
		// Base values are given Element.None.
		return new DungeonCharacterStatModifier(SkillActionStatus.Modifier.Absolute, value, Element.None);
	}
}
