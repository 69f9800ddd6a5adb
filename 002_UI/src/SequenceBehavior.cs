/*
 * Runs its children one after another in name order, beginning each when the previous one
 * completes. It completes after the last child, or straight away when it has none.
 */
using System;
using UnityEngine;

public class SequenceBehavior : GroupBehavior
{
	private int currentIndex;
	
	public override void Begin()
	{
		base.Begin();
		
		// Starting at -1 makes the first BeginNextChild pick index 0.
		this.currentIndex = -1;
		this.BeginNextChild();
	}
	
	protected override void OnChildComplete(Behavior behavior)
	{
		base.OnChildComplete(behavior);
		this.BeginNextChild();
	}
	
	private void BeginNextChild()
	{
		this.currentIndex++;
		
		if (this.currentIndex >= this.children.Count)
		{
			this.Complete();
			return;
		}
		
		this.BeginChild(this.children[this.currentIndex]);	
	}
}
