/*
 * Begins one child chosen uniformly at random, with the integer Range excluding its upper bound,
 * and ends and completes itself when that child completes.
 */
using System;
using UnityEngine;

public class RandomBehavior : GroupBehavior
{
	public override void Begin()
	{
		base.Begin();
		
		int index = UnityEngine.Random.Range(0, this.children.Count);
		this.BeginChild(this.children[index]);
	}
	
	protected override void OnChildComplete(Behavior behavior)
	{
		base.OnChildComplete(behavior);
		this.End();
		this.Complete();
	}
}
