/*
 * Asks the FlashManager singleton for a screen flash of Color lasting Duration, either at once or
 * Delay seconds after Begin through a coroutine. The Intensity curve is passed only when Animated
 * is true, and nothing happens when no FlashManager exists.
 */
using System.Collections;
using UnityEngine;

public class FlashBehavior : Behavior
{	
	public Color Color;
	
	public float Duration = 0.25f;
	
	public float Delay = 0;
	
	public bool Additive = true;
	
	public bool Animated = false;
	
	public AnimationCurve Intensity = null;
	
	private float scheduledTime = 0;
	
	public override void Begin()
	{
		base.Begin();
		
		if (this.Delay <= 0)
		{
			this.Flash();
		}
		else
		{
			this.StartCoroutine(this.Schedule());
		}
	}
	
	private IEnumerator Schedule()
	{
		this.scheduledTime = Time.time + this.Delay;
		
		// Polls once per frame: begun at Time.time 10 with Delay 0.5, the flash fires on the first
		// frame at or after 10.5.
		while (Time.time < this.scheduledTime)
		{
			yield return null;
		}
		
		this.Flash();
	}
	
	private void Flash()
	{
		if (!Singleton<FlashManager>.HasInstance)
		{
			return;	
		}
		
 		if (this.Animated)
 		{
			Singleton<FlashManager>.Instance.Flash(this.Color, this.Duration, this.Additive, this.Intensity);
 		}
 		else 
 		{
			Singleton<FlashManager>.Instance.Flash(this.Color, this.Duration, this.Additive, null);
		}
		
		this.scheduledTime = 0;
	}
}
