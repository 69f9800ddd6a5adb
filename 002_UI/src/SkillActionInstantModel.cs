/*
 * Models an instant skill action: holds its instant proto and a value built from that proto and
 * the level, reports heal or revive from the instant type, and creates its simulator.
 */
using UnityEngine;
using Proto;

public class SkillActionInstantModel : SkillActionModel
{
    public SkillActionInstantModel(int level, Proto.SkillAction proto, Proto.SkillActionInstant instantProto, SkillPhaseModel phaseModel) : base(proto, phaseModel)
	{
		// Checked first, so InstantData is never null once construction succeeds.
		if(instantProto == null) throw new System.Exception("Null instant proto");
		InstantData = instantProto;
		Value = new SkillActionValue(InstantData.value, level);
		// Instant actions take effect and complete at once, so they are not shown as active.
		ShowActive = false;
	}
	
	public Proto.SkillActionInstant InstantData { get; private set; }
	public SkillActionValue Value { get; private set; }

	public override bool IsHeal
	{
		get
		{
			// Both flat and percentage heals count as a heal.
			return InstantData.type == Proto.SkillActionInstant.Type.Heal || InstantData.type == Proto.SkillActionInstant.Type.HealPercent;
		}
	}

	public override bool IsRevive { get { return InstantData.type == Proto.SkillActionInstant.Type.Revive; } }

	public override SkillActionSimulator GetSimulator(SkillPhaseSimulator phase, DungeonCharacterSimulator target)
	{
		// The simulator takes the phase's seed, so its random draws follow the phase's.
		return new SkillActionInstantSimulator(phase.GetRandomSeed(), this, phase, target);
	}
}
