/*
 * Composite behavior whose children are the Behavior components on its direct child transforms,
 * ordered by GameObject name. Initialize and the skill simulator setters build that list on first
 * use and pass the same arguments down to every child. Pause, Resume and SetTimeScale assume the
 * list already exists. BeginChild subscribes OnChildComplete, which subclasses override to
 * sequence, pick or end children. EndChild unsubscribes first, so an explicit end is not reported
 * as a completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dungeons;

public class GroupBehavior : Behavior
{
	protected List<Behavior> children;
	
	public bool IsChildActive
	{
		get
		{ 
			if (this.children == null)
			{
				return false;
			}
			
			int childrenLength = this.children.Count;
			
			for (int i = 0; i < childrenLength; i++)
			{
				Behavior child = this.children[i];
				
				// Children not flagged ActiveInGroup never count as active here.
				if (child.IsActive && child.ActiveInGroup)
				{
					return true;	
				}
			}
			
			return false;
		}
	}
	
	public override void Initialize(DungeonCharacter self, AvatarAnimationController animationController, float timeScale = 1)
	{
		base.Initialize(self, animationController, timeScale);

		this.PopulateChildren();
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.Initialize(self, animationController, timeScale);
		}
	}
	
	public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
	{
		base.SetSkillPhaseSimulator(phaseSimulator);
		
		this.PopulateChildren();
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.SetSkillPhaseSimulator(phaseSimulator);
		}
	}
	
	public override void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
	{
		base.SetSkillActionSimulator(actionSimulator);
		
		this.PopulateChildren();
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.SetSkillActionSimulator(actionSimulator);
		}
	}

	public override void End()
	{
		base.End();
		this.EndChildren();
	}
	
	public override void Pause()
	{
		base.Pause();
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.Pause();
		}
	}
	
	public override void Resume()
	{
		base.Resume();
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.Resume();
		}
	}
	
	public override void SetTimeScale(float timeScale)
	{
		base.SetTimeScale(timeScale);
		
		int childrenLength = this.children.Count;
		
		for (int i = 0; i < childrenLength; i++)
		{
			Behavior child = this.children[i];
			child.SetTimeScale(timeScale);
		}	
	}
	
	public virtual void AddChild(Behavior behavior)
	{
		if (behavior == null)
		{
			return;	
		}
		
		this.children.Add(behavior);
		// Added children share this group's character, animation controller and time scale.
		behavior.Initialize(this.self, this.animationController, this.timeScale);	
	}
	
	public virtual void RemoveChild(Behavior behavior)
	{
		if (behavior == null)
		{
			return;	
		}
		
		// Removing a child does not end it; callers end it separately when needed.
		this.children.Remove(behavior);	
	}
	
	public virtual void AddChildren(List<Behavior> behaviors)
	{
		if (behaviors == null)
		{
			return;
		}
		
		foreach (Behavior behavior in behaviors)
		{
			this.AddChild(behavior);
		}
	}
	
	public virtual void RemoveChildren(List<Behavior> behaviors)
	{
		if (behaviors == null)
		{
			return;	
		}
		
		foreach (Behavior behavior in behaviors)
		{
			this.RemoveChild(behavior);
		}	
	}
	
	public virtual bool IsChild(Behavior behavior)
	{
		if (behavior == null)
		{
			return false;	
		}
		
		return this.children.Contains(behavior);
	}
	
	protected virtual void BeginChild(Behavior behavior, bool endOthers = true)
	{
		if (behavior == null)
		{
			return;	
		}
		
		// An already running child is left alone, so restarting one needs an EndChild first.
		if (behavior.IsActive)
		{
			return;	
		}
		
		if (endOthers)
		{
			// Ends only children flagged ActiveInGroup; the others keep running beside the new
			// one.
			this.EndChildren();
		}
		
		behavior.CompleteEvent += OnChildComplete;
		behavior.Begin();
	}
		
	protected virtual void EndChild(Behavior behavior)
	{
		if (behavior == null)
		{
			return;	
		}
		
		if (!behavior.IsActive)
		{
			return;	
		} 
		
		behavior.CompleteEvent -= OnChildComplete;
		behavior.End();
	}
	
	protected virtual void OnChildComplete(Behavior behavior)
	{
		behavior.CompleteEvent -= OnChildComplete;
	}
	
	protected virtual void BeginChildren()
	{
		for (int i = 0; i < this.children.Count; i++)
		{
			Behavior child = this.children[i];
			// endOthers false lets all children run together instead of each start ending the one
			// before it.
			this.BeginChild(child, false);
		}
	}
	
	protected virtual void EndChildren()
	{
		int childrenLength = this.children.Count;
		
		// Walks backwards so a child that removes itself from the list while ending does not shift
		// the children still to be visited.
		for (int i = childrenLength - 1; i >= 0; i--)
		{
			Behavior child = this.children[i];	
			
			if (child.ActiveInGroup)
			{
				this.EndChild(child);	
			}
		}
	}
	
	private void PopulateChildren()
	{
		if (this.children != null)
		{
			return;	
		}
		
		this.children = new List<Behavior>(); 
		// Only direct child transforms are scanned, and only the first Behavior on each is taken.
		foreach (Transform t in this.transform)
		{
			Behavior behavior = t.gameObject.GetComponent<Behavior>();
			if (behavior != null)
			{	
				this.children.Add(behavior);
			}
		}
		
		// Name order is the order SequenceBehavior runs children in: children named B and A run as
		// A, then B.
		this.children.Sort((a, b) => { return String.Compare(a.name, b.name); });
	}
}
