/*
 * Shows the character's motion simulator on screen while active. Each frame it plays the advance,
 * retreat or stopped animation that matches the motion state and scales the animation speed by the
 * motion speed. It also places the character on the line from its origin toward the opponent's
 * origin. The same three steps run once on the simulator's complete event, subscribed in Begin and
 * removed in Complete.
 */
using UnityEngine;
using Dungeons;

public class MotionBehavior : GroupBehavior
{
	public AnimationBehavior AdvanceAnimation = null;
	public AnimationBehavior RetreatAnimation = null;
	public AnimationBehavior StoppedAnimation = null;
	
	private AnimationBehavior activeAnimation = null;
	
	public MotionSimulator Motion
	{
		get
		{
			return this.self.Simulator.Motion;
		}
	}

	protected override void Update()
	{
		base.Update();
		
		// Nothing is updated once motion has stopped or the simulated character is dead.
		if (!this.IsActive || this.Motion.IsStopped || this.self.Simulator.IsDead)
		{
			return;
		}
		
		this.UpdateAnimation();
		this.UpdateAnimationSpeed();
		this.UpdatePosition();
	}
	
	public override void Begin()
	{
		base.Begin();
		self.Simulator.Motion.CompleteEvent += OnMotionComplete;
	}

	protected override void Complete()
	{
		base.Complete();
		self.Simulator.Motion.CompleteEvent -= OnMotionComplete;
	}
	
	private void OnMotionComplete(MotionSimulator simulator)
	{
		this.UpdateAnimation();
		this.UpdateAnimationSpeed();
		this.UpdatePosition();
	}
	
	private void UpdateAnimation()
	{
		switch (this.Motion.State)
		{
		case MotionSimulator.MotionState.Advancing:
			this.PlayAnimation(this.AdvanceAnimation);
			break;
		case MotionSimulator.MotionState.Retreating:
			this.PlayAnimation(this.RetreatAnimation);
			break;
		case MotionSimulator.MotionState.Stopped:
			this.PlayAnimation(this.StoppedAnimation);
			break;	
		}
	}
	
	private void UpdateAnimationSpeed()
	{
		if (this.activeAnimation == null)
		{
			return;	
		}
		
		// Animation Speed 1, motion speed 2 and speedScale 0.5 give a controller speed of 1.
		this.animationController.SetSpeed(this.activeAnimation.Speed * this.Motion.Speed * this.speedScale);	
	}
	
	private void UpdatePosition()
	{
		Vector3 origin = this.self.Origin.position;
		Vector3 oppositeOriginDirection = (this.opponent.Origin.position - origin).normalized;
		// The simulator distance is scaled by 0.001 into world units, so 1500 places the character
		// 1.5 units from its origin toward the opponent.
		float centimeterDistance = this.self.Simulator.DistanceFromOrigin * 0.001F;
		self.transform.position = origin + oppositeOriginDirection * centimeterDistance;
	}

	private void PlayAnimation(AnimationBehavior behavior)
	{
		// Skipping an active animation keeps the per-frame call from restarting the clip every
		// frame.
		if (behavior == null || behavior.IsActive)
		{
			return;	
		}
		
		if (this.activeAnimation != null)
		{
			this.activeAnimation.End();	
		}
		
		behavior.Begin();
		this.activeAnimation = behavior;
	}
}
