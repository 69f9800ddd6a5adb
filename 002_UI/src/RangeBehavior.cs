/*
 * Moves the character in a straight line from its position at Begin toward a target fixed at
 * Begin, stopping Range short of the target. It travels at Velocity units per second of the
 * behavior's time. It completes once within Range plus a 0.001 tolerance. Complete then snaps the
 * character to exactly Range from the target if it is still farther away.
 */
using System;
using UnityEngine;

public class RangeBehavior : TimedBehavior
{
	public Type TargetType;

	//Range = 0 means that we will move to the actual target even if it requires overlapping.
	public float Range;
	
	public float AnimationSpeed = 1.0F;
	
	public float Velocity = 1.0F;
	
	private float taggedOutDistance = 5.0F;
	
	private Vector3 target;
	
	private Vector3 start;
	
	private float startTime;
	
	public enum Type
	{
		Opponent,
		Origin,
		TaggedOut
	}
	
	protected override void Update()
	{
		base.Update();
		
		if (!IsActive)
		{
			return;	
		}
		
		this.animationController.SetSpeed(AnimationSpeed * this.Velocity * this.self.Simulator.Speed.FloatValue);
		this.UpdatePosition();
	}
	
	public override void Begin()
	{
		base.Begin();
		this.InitializeStart();
	}

	protected override void Complete()
	{	
		base.Complete();
		if (Vector3.Distance(this.target, this.self.transform.position) > this.Range)
		{
			this.self.transform.position = this.target + (this.start - this.target).normalized * this.Range;
		}
	}
	
	private void InitializeStart()
	{
		switch (this.TargetType)
		{
		case Type.Opponent:
			this.target = this.opponent.transform.position;
			break;
		case Type.Origin:
			this.target = this.self.Origin.position;
			break;
		case Type.TaggedOut:
			Vector3 selfToOriginDiff = this.self.Origin.position - this.opponent.Origin.position;
			// A point taggedOutDistance beyond the character's own origin, on the side away from
			// the opponent's origin.
			this.target = this.self.Origin.position + (selfToOriginDiff.normalized * this.taggedOutDistance);
			break;
		}
		
		this.startTime = this.time;
		this.start = this.self.transform.position;
	}
	
	private void UpdatePosition()
	{
		Vector3 s = this.start;
		Vector3 e = this.target;
		Vector3 curr = this.self.transform.position;
			
		if (Vector3.Distance(e, curr) <= this.Range + 0.001F)
		{
			this.Complete();
			return;
		} 
		
		// With start (0,0,0), target (10,0,0), Range 2 and Velocity 4, realEnd is (8,0,0) and the
		// move takes 2 seconds, so after 1 second the character is at (4,0,0).
		Vector3 realEnd = e + (s - e).normalized * this.Range;

		float distance = Vector3.Distance(s, realEnd);
		float duration = distance / this.Velocity;
			
		float elapsed = this.time - this.startTime;
		float normalizedTime = Mathf.Clamp01(elapsed / duration);

		this.self.transform.position = Vector3.Lerp(s, realEnd, normalizedTime);
	}
}
