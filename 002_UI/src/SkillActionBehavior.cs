/*
 * A parallel group that ends itself when its skill action simulator completes. It ends at once,
 * or, when EndSelfDelay is positive, ends its children immediately and calls End after that many
 * seconds through Invoke. Complete removes the subscription made in SetSkillActionSimulator.
 */
using UnityEngine;

public class SkillActionBehavior : ParallelBehavior
{
	public float EndSelfDelay;
	
	private SkillActionSimulator actionSimulator;
	
	public override void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
	{
		base.SetSkillActionSimulator(actionSimulator);
		
		this.actionSimulator = actionSimulator;
		this.actionSimulator.CompleteEvent += OnActionComplete;
	}

	protected override void Complete()
	{
		base.Complete();
		
		if (this.actionSimulator != null)
		{
			this.actionSimulator.CompleteEvent -= OnActionComplete;
		}
	}
	
	private void OnActionComplete(SkillActionSimulator actionSimulator)
	{
		if (this.EndSelfDelay > 0)
		{
			this.EndChildren();
			this.Invoke("End", this.EndSelfDelay);
		}
		else
		{
			this.End();
		}
	}
}
