/*
 * Wraps the QTE sub-proto of a skill action, rejecting a null one, and creates a QTE simulator
 * seeded from the phase.
 */
using UnityEngine;

public class SkillActionQTEModel : SkillActionModel
{
    public SkillActionQTEModel(Proto.SkillAction proto, Proto.SkillActionQTE qteProto, SkillPhaseModel phaseModel) : base(proto, phaseModel)
	{
        if (qteProto == null) throw new System.Exception("Null QTE proto");
        QTEData = qteProto;
	}
	
	public Proto.SkillActionQTE QTEData { get; private set; }
	/// <summary>
	/// Percent to fraction, e.g. 150 gives 1.5.
	/// </summary>
	public Fixed TimeScale { get { return (Fixed)QTEData.timeScalePercent / 100; } }
	public SkillActionValue Duration { get; private set; }

	public override SkillActionSimulator GetSimulator(SkillPhaseSimulator phase, DungeonCharacterSimulator target)
	{
		return new SkillActionQTESimulator(phase.GetRandomSeed(), this, phase, target);
	}
}
