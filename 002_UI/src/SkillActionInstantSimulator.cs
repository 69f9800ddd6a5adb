/*
 * Resolves a single instant skill action in one step: Begin runs the base setup, applies the
 * effect chosen by the action's instant type, then completes at once, so no timed end is ever set.
 * Damage and Crit share one path. That path scales damage from the phase's attack result, lets the
 * target report how much it receives, records generated and applied totals on the skill
 * character's player, and triggers heal and damage reflection driven by the target's status stats.
 * Heal, defense, debuff removal and revive act directly on the target, and the percent kinds are
 * based on the target model's base values.
 */
using Outsmart;

public class SkillActionInstantSimulator : SkillActionSimulator
{
	public SkillActionInstantSimulator(int randomSeed, SkillActionInstantModel model, SkillPhaseSimulator phase, DungeonCharacterSimulator target) : base(randomSeed, model, phase, target)
	{
		InstantModel = model;
	}
	
	public SkillActionInstantModel InstantModel
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Apply and Complete run inside the same call, so listeners see BeginEvent and CompleteEvent
	/// back to back and Update never has to end this action.
	/// </summary>
	public override void Begin(bool ignoreAttackResult = false)
	{
		base.Begin(ignoreAttackResult);
        Apply();
		Complete();
	}
	
	private void Apply()
	{
		var type = InstantModel.InstantData.type;
        // Types without a case here do nothing, and the action still completes normally.
        switch (type)
        {
            case Proto.SkillActionInstant.Type.Damage:
                ApplyDamage(type);
                break;
            case Proto.SkillActionInstant.Type.Crit:
                ApplyDamage(type);
                break;
            case Proto.SkillActionInstant.Type.Heal:
                ApplyHeal();
                break;
            case Proto.SkillActionInstant.Type.HealPercent:
                ApplyHealPercent();
                break;
            case Proto.SkillActionInstant.Type.Defense:
                ApplyDefense();
                break;
            case Proto.SkillActionInstant.Type.DefensePercent:
                ApplyDefensePercent();
                break;
            case Proto.SkillActionInstant.Type.RemoveDebuffs:
                ApplyRemoveDebuffs();
                break;
            case Proto.SkillActionInstant.Type.Revive:
                ApplyRevive();
                break;
        }
	}

    private void ApplyDamage(Proto.SkillActionInstant.Type type)
    {
        var result = Phase.AttackResult;
        Damage = InstantModel.Value.Sample(random);
        var damage = GetDamage(type);
        var element = result.GetElement(this);
        // A failed attack result sends zero to the target, but the full rolled damage is still
        // counted as generated and still drives the reflected damage below.
        var appliedDamage = result.Success ? damage : (Fixed)0;
        // receivedDamage is the amount the target reports for this damage and skill type; it is
        // what counts as applied and what percent-based reflected heal is computed from.
        var receivedDamage = target.GetAppliedDamage(appliedDamage, Phase.SkillType);

        Phase.Skill.Character.Player.AddGeneratedDamage(damage);
        Phase.Skill.Character.Player.AddAppliedDamage(receivedDamage);

        // Reflected heal is resolved before the attack lands and reflected damage after it, each
        // reading the target's stats as they stand at that moment.
        ApplyReflectedHeal(receivedDamage);
        target.ApplyAttack(result, appliedDamage, element, Phase.SkillType);
        ApplyReflectedDamage(damage);
    }

    private Fixed GetDamage(Proto.SkillActionInstant.Type type)
    {
        Damage = InstantModel.Value.Sample(random);

        // Melee skills always use the melee formula with no element; for other skill types a Crit
        // uses the melee formula with the action's element, and anything else uses the spell
        // formula.
        if(SkillType == Proto.Skill.Type.Melee)
            return Phase.AttackResult.GetMeleeDamage(this, Proto.Element.None);
        else if (type == Proto.SkillActionInstant.Type.Crit)
            return Phase.AttackResult.GetMeleeDamage(this, Model.Element);
        else
            return Phase.AttackResult.GetSpellDamage(this);
    }

	private void ApplyReflectedHeal(Fixed damage)
    {
        // Only Melee and Magic skills reflect heal; each reads a flat stat and a percent stat from
        // the target and heals the target's opponent by both.
        if(SkillType == Proto.Skill.Type.Melee)
        {
            ApplyReflectedHealStat(damage, Proto.SkillActionStatus.Type.MeleeHeal, percent:false);
            ApplyReflectedHealStat(damage, Proto.SkillActionStatus.Type.MeleeHealPercent, percent:true);
        }
        else if(SkillType == Proto.Skill.Type.Magic)
        {
            ApplyReflectedHealStat(damage, Proto.SkillActionStatus.Type.SpellHeal, percent:false);
            ApplyReflectedHealStat(damage, Proto.SkillActionStatus.Type.SpellHealPercent, percent:true);
        }
    }

    private void ApplyReflectedDamage(Fixed damage)
    {
        if(SkillType == Proto.Skill.Type.Melee)
        {
            ApplyReflectedDamageStat(damage, Proto.SkillActionStatus.Type.MeleeDamageReflect, percent:false);
            ApplyReflectedDamageStat(damage, Proto.SkillActionStatus.Type.MeleeDamageReflectPercent, percent:true);
        }
        else if(SkillType == Proto.Skill.Type.Magic)
        {
            ApplyReflectedDamageStat(damage, Proto.SkillActionStatus.Type.SpellDamageReflect, percent:false);
            ApplyReflectedDamageStat(damage, Proto.SkillActionStatus.Type.SpellDamageReflectPercent, percent:true);
        }
    }

    private void ApplyReflectedHealStat(Fixed damage, Proto.SkillActionStatus.Type statType, bool percent)
    {
        var amount = target.Stats.GetStatValue(statType);
        // A percent stat is scaled by the damage, e.g. 20 with 50 damage gives 20/100 * 50 = 10; a
        // flat stat is used whatever the damage, even zero.
        if(percent) amount = amount/100 * damage;
        target.Opponent.Heal(amount);
    }

    private void ApplyReflectedDamageStat(Fixed damage, Proto.SkillActionStatus.Type statType, bool percent)
    {
        var amount    = target.Stats.GetStatValue(statType);
        var element   = target.Stats.GetStatElement(statType);
        if(percent) amount = amount/100 * damage;

        // The elemental bonus adds to the amount, e.g. 10 with a multiplier of 0.5 becomes 15.
        amount += GetElementalReflectedDamage(element, amount);

        // don't add to applied player damage if opponent is shielded
        Phase.Skill.Character.Player.AddGeneratedDamage(amount);
        // Generated damage is recorded before this check, so zero or negative amounts still reach
        // AddGeneratedDamage.
        if (amount <= 0) return;
        if (target.Opponent.IsShielded) return;
        Phase.Skill.Character.Player.AddAppliedDamage(amount);

        var amountResult = new DamageResult(amount, element);
        target.Opponent.ApplyDamage(amountResult);
    }

    private Fixed GetElementalReflectedDamage(Proto.Element element, Fixed damage)
    {
        // The bonus needs elemental bonuses enabled on the skill character and the reflected
        // stat's element to beat that character's own element.
        if (!Phase.Skill.Character.Model.UseElementalBonus) return 0;
        if (!AttackResult.ElementBeats(element, Phase.Skill.Character.Model.Element)) return 0;
        return damage * Phase.Skill.Character.Model.StrongElementDamageMultiplier;
    }

    private void ApplyHeal()
    {
        Fixed heal = InstantModel.Value.Sample(random);
        heal *= Phase.Skill.PowerMultiplier;
        target.Heal(heal);
    }
    
    private void ApplyHealPercent()
    {
        Fixed healPercent = InstantModel.Value.Sample(random);
        // Percent of the target's base Hp with no power scaling, e.g. 25 with Hp 400 heals 100.
        Fixed heal = (healPercent / 100) * target.Model.Hp;
        target.Heal(heal);
    }

    private void ApplyDefense()
    {
        Fixed defense = InstantModel.Value.Sample(random);
        defense *= Phase.Skill.PowerMultiplier;
        target.AddDefense(defense);
    }
    
    private void ApplyDefensePercent()
    {
        Fixed defensePercent = InstantModel.Value.Sample(random);
        // Percent of the target's base Defense; unlike ApplyDefense, PowerMultiplier is not
        // applied.
        Fixed defense = (defensePercent / 100) * target.Model.Defense;
        target.AddDefense(defense);
    }
	
	private void ApplyRemoveDebuffs()
	{
        target.EndActiveActions(true, true);
	}
	
	private void ApplyRevive()
	{
        // A living target is left as is.
        if (!target.IsDead) return;
		target.Revive();
	}
}
