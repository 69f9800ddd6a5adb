/*
 * Applies a status skill action as a stat modifier on the target for a sampled duration; Begin
 * adds the modifier and Complete removes it, keyed by the status type.
 */
using UnityEngine;
using Proto;

public class SkillActionStatusSimulator : SkillActionSimulator
{
	public SkillActionStatusSimulator(int randomSeed, SkillActionStatusModel model, SkillPhaseSimulator phase, DungeonCharacterSimulator target) : base(randomSeed, model, phase, target)
	{
		StatusModel = model;
	}
	
	public SkillActionStatusModel StatusModel { get; private set; }

    private DungeonCharacterStatModifier modifier;

	public override void Begin(bool ignoreAttackResult = false)
	{
		base.Begin();
        // ignoreAttackResult skips only the attack result check; a shielded target still blocks
        // attacks.
        if (!ignoreAttackResult && Phase.AttackResult != null && !Phase.AttackResult.Success)
        {
            Complete();
        }
        else if (Model.IsAttack && target.IsShielded)
        {
             Complete();
        }
        else 
        {
            // Duration is drawn before value from the seeded random, so reordering these changes
            // the results for a given seed.
            SetDuration(StatusModel.Duration.Sample(random));
            Fixed value = StatusModel.Value.Sample(random);        
            modifier = new DungeonCharacterStatModifier(StatusModel.StatusData.modifier, value, Model.Element);
            target.Stats.AddModifier(StatusModel.StatusData.type, modifier);
        }
	}
	
	protected override void Complete()
	{
		base.Complete();
		target.Stats.RemoveModifier(StatusModel.StatusData.type, modifier);
	}
}
