/*
 * Holds a repeated skill action: value, interval and duration ranges resolved for the skill level
 * from the repeated sub-proto, which a repeated simulator samples while the action runs.
 */
using UnityEngine;
using Proto;

public class SkillActionRepeatedModel : SkillActionModel
{
    public SkillActionRepeatedModel(int level, Proto.SkillAction proto, Proto.SkillActionRepeated repeatedProto, SkillPhaseModel phaseModel) : base(proto, phaseModel)
	{
		if(repeatedProto == null) throw new System.Exception("Null repeated proto");
		RepeatedData = repeatedProto;
		Value = new SkillActionValue(RepeatedData.value, level);
		// Interval is scaled by 1000 so samples come out in milliseconds, matching simulator time;
		// Duration stays in seconds because SetDuration converts it.
		Interval = new SkillActionValue(RepeatedData.interval, level, 1000);
		Duration = new SkillActionValue(RepeatedData.duration, level);
        ShowActive = true;
	}
	
	public Proto.SkillActionRepeated RepeatedData { get; private set; }
	public SkillActionValue Value { get; private set; }
	public SkillActionValue Interval { get; private set; }
	public SkillActionValue Duration { get; private set; }

     public override bool IsHeal
    {
        get
        {
            return RepeatedData.type == Proto.SkillActionRepeated.Type.Heal || RepeatedData.type == Proto.SkillActionRepeated.Type.HealPerInterval;
        }
    }

	public override SkillActionSimulator GetSimulator(SkillPhaseSimulator phase, DungeonCharacterSimulator target)
	{
		return new SkillActionRepeatedSimulator(phase.GetRandomSeed(), this, phase, target);
	}
}
