/*
 * Runs a repeated skill action over time. Begin either completes at once or sets a duration and
 * samples a first interval. Each Update then applies the effect whenever a full interval has
 * passed since the last application, and resamples the interval each time.
 */
using UnityEngine;
using Proto;

public class SkillActionRepeatedSimulator : SkillActionSimulator
{
	public SkillActionRepeatedSimulator(int randomSeed, SkillActionRepeatedModel model, SkillPhaseSimulator phase, DungeonCharacterSimulator target) : base(randomSeed, model, phase, target)
	{
		RepeatedModel = model;
	}
	
	public SkillActionRepeatedModel RepeatedModel { get; private set; }
	private int interval;
	private int lastTime;

	public override void Update()
	{
		base.Update();

        // Nothing is applied while the target is dead, and an interval of zero, which is what
        // remains when Begin completed early, stops all applications.
        if (target.IsDead) return;
		if (interval <= 0) return;
		// lastTime starts at 0, so with an interval of 1000 the first application is at time 1000;
		// if the next sample is 800, the second is at 1800.
		if(time - lastTime < interval) return;
				    
        Apply();
        SetNextInterval();
		lastTime = time;
	}

	public override void Begin(bool ignoreAttackResult = false)
	{
		base.Begin();
        // A failed attack result or an attack on a shielded target completes the action before any
        // duration or interval is set.
        if (Phase.AttackResult != null && !Phase.AttackResult.Success)
        {
            Complete();
        }
        else if(Model.IsAttack && target.IsShielded)
        {
            Complete();
        }
        else
        {
            // Duration is sampled before the interval, so both draw from the seeded random in a
            // fixed order.
            SetDuration(RepeatedModel.Duration.Sample(random));
  			SetNextInterval();
        }
	}
	
	private void SetNextInterval()
	{
		interval = RepeatedModel.Interval.SampleInteger(random);
	}
				
	private void Apply()
	{
		switch(RepeatedModel.RepeatedData.type)
		{
			case Proto.SkillActionRepeated.Type.Damage:
				ApplyDamage(); break;
			case Proto.SkillActionRepeated.Type.Heal:
				ApplyHeal(); break;
			case Proto.SkillActionRepeated.Type.HealPerInterval:
				ApplyHealPercent(); break;
            case Proto.SkillActionRepeated.Type.DefensePerInterval:
				ApplyDefense(); break;
		}
	}
	
	private void ApplyDamage()
	{
		var damage = RepeatedModel.Value.Sample(random);
        damage *= Phase.Skill.PowerMultiplier;
        var damageResult = new DamageResult(damage, Model.Element);
        // The same power-scaled amount is counted as both applied and generated.
        Phase.Skill.Character.Player.AddAppliedDamage(damage);
        Phase.Skill.Character.Player.AddGeneratedDamage(damage);
        target.ApplyDamage(damageResult);
	}
	
	private void ApplyHeal()
	{
		var heal = RepeatedModel.Value.Sample(random);
        heal *= Phase.Skill.PowerMultiplier;
		target.Heal(heal);
	}
	
	private void ApplyHealPercent()
	{
		var healPercent = RepeatedModel.Value.Sample(random);
		// Percent of the target's base Hp, as for the instant kind.
		target.Heal((healPercent / 100) * target.Model.Hp);
	}
	
	private void ApplyDefense()
	{
		var def = RepeatedModel.Value.Sample(random);
        def *= Phase.Skill.PowerMultiplier;
		target.AddDefense(def);
	}
}
