/*
 * Drives a dungeon character's presentation through child behaviors for idle, footsteps, motion,
 * animation triggers, entering, following, challenge, victory and death. Each frame Update starts
 * or ends the motion child depending on whether the dungeon manager reports combat. It also falls
 * back to the current idle child whenever nothing keeps the character busy. Behaviors passed to
 * BeginBehavior are tracked in activeBehaviors and returned to the object pool when they complete
 * or are displaced. The dead, win and following flags decide which requests are honoured.
 */
using System.Collections.Generic;
using UnityEngine;
using Dungeons;

public class DungeonCharacterBehavior : GroupBehavior
{
	public Behavior EnterBehavior = null;
	public Behavior FollowBehavior = null;
	public Behavior FootstepsBehavior = null;
	public Behavior ChallengeBehavior = null;
	public Behavior IdleBehavior = null;
	
	public AnimationBehavior AnimateBehavior = null;
	public MotionBehavior MotionBehavior = null;
	
	public Behavior VictoryBehavior = null;
	public Behavior DieBehavior = null;
	
	/// <summary>
	/// Top of the idle stack: Begin sets it to IdleBehavior and each AddIdleBehavior replaces it
	/// with the newest entry.
	/// </summary>
	private Behavior currentIdleBehavior;
	private List<Behavior> idleBehaviors = new List<Behavior>();
	
	private HashSet<Behavior> activeBehaviors = new HashSet<Behavior>();
	/// <summary>
	/// Set by Follow and cleared by Enter; while set, BeginBehavior ignores requests and BeginWin
	/// skips the victory behavior.
	/// </summary>
	private bool following = false;
	private bool win = false;
	private bool dead = false;
	private bool recycling = false;

	/// <summary>
	/// Busy while any ActiveInGroup child runs, after Die until Revive, or while the motion
	/// simulator is moving; Update starts the idle child only when all three are false.
	/// </summary>
	public bool IsBusy
	{
		get
		{
			return this.IsChildActive || this.dead || !this.MotionBehavior.Motion.IsStopped;
		}
	}
	
	private bool behaviorsActive
	{
		get
		{
			return this.BehaviorsActive();
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!this.IsActive)
		{
			return;	
		}
		
		// BeginChild skips an already active MotionBehavior, so only the first combat frame starts
		// it, after ending the other ActiveInGroup children.
		if (Singleton<DungeonManager>.Instance.InCombat)
		{
			this.BeginChild(this.MotionBehavior);
		}
		else
		{
			this.EndChild(this.MotionBehavior);
		}
		
		if (!this.IsBusy)
		{
			this.BeginChild(this.currentIdleBehavior);
		}
	}
	
	public override void Begin()
	{
		base.Begin();
		this.win = false;
		this.dead = false;
		this.currentIdleBehavior = IdleBehavior;
		
		this.BeginChild(FootstepsBehavior);
	}
	
	public override void Pause()
	{
		base.Pause();
		this.animationController.Pause();
	}
	
	public override void Resume()
	{
		base.Resume();
		this.animationController.Resume(); 
	}
	
	public void Enter()
	{
		this.BeginChild(EnterBehavior);
		this.following = false;
	}
	
	public void Follow()
	{
		this.BeginChild(FollowBehavior);
		this.following = true;
	}
	
	public void Challenge()
	{
		this.BeginChild(ChallengeBehavior);
	}
	
	/// <summary>
	/// Takes ownership of the given behavior until it completes or is displaced, when it goes back
	/// to the pool. Requests are refused while dead, winning or following, and for null.
	/// </summary>
	public void BeginBehavior(Behavior behavior, bool endOthers = true)
	{
		if (this.dead || this.win || this.following || behavior == null)
		{
			return;
		}
		
		if (endOthers)
		{
			// Only tracked behaviors flagged ActiveInGroup are recycled here; the rest keep
			// running beside the new one.
			RecycleActiveBehaviors(true);
		}
		
		this.activeBehaviors.Add(behavior);
		behavior.CompleteEvent += OnBehaviorComplete;	
		this.AddChild(behavior);
		this.BeginChild(behavior, endOthers);
	}
	
	public void Animate(string trigger, float speed = 1, float delay = 0.0f, float normalizedCompleteTime = 1.0f, bool affectAnimationSpeed = true, bool ignoreSpeedScale = false)
	{	
		if (this.dead)
		{
			return;
		}
		
		// BeginChild skips an active behavior, so the running animation is ended first and
		// restarts with the new trigger and settings.
		if (this.AnimateBehavior.IsActive)
		{
			this.EndChild(this.AnimateBehavior);
		}
		
		this.AnimateBehavior.Trigger = trigger;
		this.AnimateBehavior.Speed = speed;
		this.AnimateBehavior.Delay = delay;
		this.AnimateBehavior.NormalizedCompleteTime = normalizedCompleteTime;
		this.AnimateBehavior.AffectAnimationSpeed = affectAnimationSpeed;
		this.AnimateBehavior.IgnoreSpeedScale = ignoreSpeedScale;
		
		this.BeginChild(this.AnimateBehavior);
	}
	
	/// <summary>
	/// Relies on Begin having set currentIdleBehavior. The new idle becomes current and starts at
	/// once only if the previous idle was playing.
	/// </summary>
	public void AddIdleBehavior(Behavior idleBehavior)
	{
		if (this.dead)
		{
			return;
		}
		
		this.idleBehaviors.Add(idleBehavior);
		this.AddChild(idleBehavior);
		
		if (this.currentIdleBehavior.IsActive)
		{
			this.BeginChild(idleBehavior);
		}
		
		this.currentIdleBehavior = idleBehavior;
	}
	
	public void RemoveIdleBehavior(Behavior idleBehavior)
	{
		this.idleBehaviors.Remove(idleBehavior);
		this.RemoveChild(idleBehavior);
		
		int count = this.idleBehaviors.Count;
		// With stack [A, B], removing B makes A current and starts it; removing A as well falls
		// back to IdleBehavior.
		this.currentIdleBehavior = count > 0 ? this.idleBehaviors[count - 1] : this.IdleBehavior;
		this.BeginChild(this.currentIdleBehavior); 
	}
	
	public void Die()
	{
		if (this.dead)
		{
			return;
		}
		
		this.dead = true;
		// Passing false recycles every tracked behavior, whatever its ActiveInGroup flag, before
		// the death behavior starts.
		this.RecycleActiveBehaviors(false);
		this.BeginChild(this.DieBehavior);
	}
	
	public void Revive()
	{
		this.dead = false;
		// Once dead is cleared and the children have ended, the next Update starts the current
		// idle child after motion stops.
		this.EndChildren();
	}
	
	public void Win()
	{
		this.win = true;
		this.RecycleActiveBehaviors(false);
		
		// RecycleActiveBehaviors(false) has just emptied activeBehaviors, so this check passes and
		// victory starts at once.
		if (!this.behaviorsActive)
		{
			this.BeginWin();
		}
	}
	
	private void OnBehaviorComplete(Behavior behavior)
	{
		this.RecycleBehavior(behavior);
		
		// RecycleBehavior removes this handler before ending a behavior, so the warning only
		// reports a completion arriving mid-loop.
		if (this.recycling)
		{
			Debug.LogWarning("DungeonCharacterBehavior.OnBehaviorComplete(): Removing active behavior while recycling.");
		}
		
		this.activeBehaviors.Remove(behavior);
		
		if (this.win)
		{
			this.BeginWin();
		}
	}
	
	private void RecycleActiveBehaviors(bool activeInGroupOnly)
	{
		// Iterates over a copy so that completions raised while ending behaviors cannot change the
		// set being looped over. RemoveWhere then drops exactly the recycled entries.
		List<Behavior> behaviors = new List<Behavior>(this.activeBehaviors);
		
		this.recycling = true;
		foreach (Behavior behavior in behaviors)
		{
			if (!activeInGroupOnly || behavior.ActiveInGroup)
			{
				this.RecycleBehavior(behavior);
			}
		}
		this.recycling = false;
		
		this.activeBehaviors.RemoveWhere(b => !activeInGroupOnly || b.ActiveInGroup);
	}
	
	private void RecycleBehavior(Behavior behavior)
	{
		if (behavior == null)
		{
			return;	
		}
		
		// Unsubscribing before End keeps OnBehaviorComplete from running for a behavior that is
		// being discarded.
		behavior.CompleteEvent -= OnBehaviorComplete;
		behavior.End();
		this.RemoveChild(behavior);
		Singleton<ObjectPool>.Instance.ReturnObject(behavior.gameObject, false);
	}
	
	private bool BehaviorsActive()
	{
		foreach (Behavior behavior in this.activeBehaviors)
		{
			if (behavior.IsActive)
			{
				return true;	
			}
		}
		
		return false;
	}
	
	private void BeginWin()
	{
		// A pending victory is dropped while following; either way win is cleared, so one Win call
		// plays victory at most once.
		if (this.following)
		{
			this.win = false;
			return;
		}
		
		this.BeginChild(this.VictoryBehavior);
		this.win = false;
	}
}
