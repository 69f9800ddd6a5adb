/*
 * Begins all its children together, once per Begin, on the first frame the phase's NormalizedTime
 * reaches NormalizedActivateTime. For example, with 0.4 they start on the first Update where
 * NormalizedTime is at least 0.4. The phase comes from either simulator setter.
 */
using UnityEngine;

public class SkillPhaseActivateBehavior : GroupBehavior
{
	public float NormalizedActivateTime;

	private bool activated;
	
	private SkillPhaseSimulator phaseSimulator;
	
	protected override void Update()
	{
		base.Update();
		
		if (this.phaseSimulator == null)
		{
			return;	
		}
		
		if (!this.activated && this.phaseSimulator.NormalizedTime >= NormalizedActivateTime)
		{
			this.BeginChildren();
			this.activated = true;
		}
	}
	
	public override void Begin()
	{
		base.Begin();
		this.activated = false;
	}
	
	public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
	{
		base.SetSkillPhaseSimulator(phaseSimulator);
		this.phaseSimulator = phaseSimulator;
	}

	public override void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
	{
		base.SetSkillActionSimulator(actionSimulator);
		this.phaseSimulator = actionSimulator.Phase;
	}
}
