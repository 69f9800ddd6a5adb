/*
 * Begins every child together; with CompleteOnChildComplete set, the first child to complete ends
 * the rest and completes the group.
 */
using UnityEngine;

public class ParallelBehavior : GroupBehavior
{	
	public bool CompleteOnChildComplete;

	public override void Begin()
	{
		base.Begin();
		BeginChildren();
	}

	protected override void OnChildComplete(Behavior behavior)
	{
		base.OnChildComplete(behavior);

		if (CompleteOnChildComplete)
		{
			EndChildren();
			Complete();
		}
	}
}
