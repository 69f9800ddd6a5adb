/*
 * Holds a status skill action: value and duration ranges resolved for the skill level from the
 * status sub-proto, flags derived from the status type, and a factory for the status simulator.
 */
using UnityEngine;
using Proto;

public class SkillActionStatusModel : SkillActionModel
{
    public SkillActionStatusModel(int level, Proto.SkillAction proto, Proto.SkillActionStatus statusProto, SkillPhaseModel phaseModel) : base(proto, phaseModel)
	{
		if(statusProto == null) throw new System.Exception("Null status proto");
		StatusData = statusProto;
		Value = new SkillActionValue(StatusData.value, level);
		Duration = new SkillActionValue(StatusData.duration, level);
        ShowActive = true;
	}
	
	public Proto.SkillActionStatus StatusData { get; private set; }
	public SkillActionValue Value { get; private set; }
	public SkillActionValue Duration { get; private set; }
	public override bool IsStun { get { return StatusData.type == Proto.SkillActionStatus.Type.Stun; } }
	public override bool IsSlow { get { return StatusData.type == Proto.SkillActionStatus.Type.Slow; } }
	/// <summary>
	/// &amp;&amp; binds before ||, so this is true for an attack with a non-zero duration range, or
	/// for either melee damage reflect type whatever the target.
	/// </summary>
	public override bool AffectsOpponent { get { return base.AffectsOpponent && Duration.NonZero || StatusData.type == Proto.SkillActionStatus.Type.MeleeDamageReflect || StatusData.type == Proto.SkillActionStatus.Type.MeleeDamageReflectPercent; } }
    
	public override SkillActionSimulator GetSimulator(SkillPhaseSimulator phase, DungeonCharacterSimulator target)
	{
		return new SkillActionStatusSimulator(phase.GetRandomSeed(), this, phase, target);
	}
}
