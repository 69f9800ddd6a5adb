/*
 * While active, hands Idle to the character's AddIdleBehavior and passes it to RemoveIdleBehavior
 * on End; Awake fills Idle from GetComponentInChildren when it is unset.
 */
using UnityEngine;

public class IdleBehavior : GroupBehavior
{	
	public Behavior Idle;
	
	private void Awake()
	{
		if (this.Idle == null)
		{
			this.Idle = this.GetComponentInChildren<Behavior>();
		}
	}

	public override void Begin()
	{
		base.Begin();
		this.self.AddIdleBehavior(Idle);	
	}
	
	public override void End()
	{
		base.End();
		this.self.RemoveIdleBehavior(this.Idle);	
	}
}
