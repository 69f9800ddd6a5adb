/*
 * Begins one child chosen by the phase's attack result, then ends and completes itself when that
 * child completes. The phase comes from SetSkillPhaseSimulator or from the action's Phase,
 * whichever setter ran last.
 */
using System;
using UnityEngine;

public class SkillAttackConditionBehavior : GroupBehavior
{
	private SkillPhaseSimulator phaseSimulator;

	public Behavior Hit;
	
	public Behavior Block;
	
	public Behavior Dodge;
	
	public Behavior Miss;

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

	public override void Begin()
	{
		base.Begin();
		
		// A block takes precedence over the result type; Hit and Critical share the Hit child, and
		// unlisted types complete at once.
		if (this.phaseSimulator.AttackResult.Blocked)
		{
			this.BeginChild(Block);
			return;
		}
		
		switch (this.phaseSimulator.AttackResult.Type)
		{
			case AttackResultType.Hit:
				this.BeginChild(Hit);
				break;
			case AttackResultType.Critical:
				this.BeginChild(Hit);
				break;
			case AttackResultType.Dodge:
				this.BeginChild(Dodge);
				break;
			case AttackResultType.Miss:
				this.BeginChild(Miss);
				break;
			default:
				this.Complete();
				break;
		}
	}
	
	protected override void BeginChild(Behavior behavior, bool endOthers = true)
	{
		base.BeginChild(behavior, endOthers);
		
		// If no behavior is assigned for the chosen result, the whole behavior completes instead
		// of waiting.
		if (behavior == null)
		{
			Complete();
		}
	}
	
	protected override void OnChildComplete(Behavior behavior)
	{	
		base.OnChildComplete(behavior);
		this.End();
		this.Complete();
	}
}
