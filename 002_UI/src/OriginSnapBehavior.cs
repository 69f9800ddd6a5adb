/*
 * Pins the character's transform to its origin's position and rotation while active. It does this
 * in Update and again in LateUpdate, so movement applied between the two, such as animation, is
 * overwritten.
 */
using UnityEngine;

public class OriginSnapBehavior : Behavior
{	
	protected override void Update()
	{
		if (!IsActive)
		{
			return;	
		}
		
		this.self.transform.position = this.self.Origin.position;
		this.self.transform.rotation = this.self.Origin.rotation;	
	}
	
	protected void LateUpdate()
	{
		if (!IsActive)
		{
			return;	
		}
		
		this.self.transform.position = this.self.Origin.position;
		this.self.transform.rotation = this.self.Origin.rotation;	
	}
}
