/*
 * Spawns a combat effect on the character or its opponent when the behavior begins, either at once
 * or after Delay through Unity's Invoke, with an optional camera shake. When
 * ReferenceExistingEffect or StopOnEnd is set, AddEffect adds a reference to each spawned instance
 * and Complete releases those references.
 */
using System.Collections.Generic;
using UnityEngine;
using Dungeons;

public class EffectBehavior : TimedBehavior
{
	public TargetType Target = TargetType.Self;
	
	public CombatEffect Effect = null;
	
	public string EffectSlot = null;
	
	public bool ReferenceExistingEffect = false;
	
	public bool StopOnEnd = false;

	public bool AttachToOrigin = false;

	public Vector3 Offset = Vector3.zero;

	public float Delay = 0;

	public float CameraShakeIntensity = 0;
	
	public float CameraShakeDecay = 0;
	
	private List<CombatEffect> effectInstances;
	
	public enum TargetType
	{
		Self,
		Opponent
	}	
	
	public override void Begin()
	{
		base.Begin();
		
		if (Delay > 0)
		{
			// Invoke and CancelInvoke find AddEffect by its name string, so renaming the method
			// breaks both calls without a compile error.
			Invoke("AddEffect", Delay);
		}
		else
		{
			this.AddEffect();
		}
	}

	protected override void Complete()
	{	
		base.Complete();
		
		// Cancels a delayed AddEffect that has not fired yet; the IsActive check in AddEffect
		// covers the same case.
		this.CancelInvoke("AddEffect");
		
		if (ReferenceExistingEffect || StopOnEnd)
		{
			this.RemoveEffectReferences();
		}
		
		effectInstances = null;
	}
	
	protected virtual void AddEffect()
	{
		if (!IsActive)
		{
			return;
		}
		
		// The shake happens even when no Effect is assigned.
		if (CameraShakeIntensity > 0 && CameraShakeDecay > 0)
		{
			Singleton<CameraController>.Instance.Shake(CameraShakeIntensity, CameraShakeDecay);
		}

		if (this.Effect == null)
		{
			return; 
		}
		
		DungeonCharacter effectTarget = this.Target == TargetType.Self ? this.self : this.opponent;	
		this.effectInstances = effectTarget.AddEffect(Effect, EffectSlot, Offset, ReferenceExistingEffect, AttachToOrigin);
		
		if (ReferenceExistingEffect || StopOnEnd)
		{
			this.AddEffectReferences();
		}
	}
	
	private void AddEffectReferences()
	{
		if (this.effectInstances == null)
		{
			return;	
		}
		
		for (int i = 0; i < this.effectInstances.Count; i++)
		{
			CombatEffect effect = this.effectInstances[i];
			effect.AddReference();
		}
	}

	private void RemoveEffectReferences()
	{
		if (this.effectInstances == null)
		{
			return;
		}
		
		for (int i = 0; i < this.effectInstances.Count; i++)
		{	
			CombatEffect effect = this.effectInstances[i];

			// Instances whose GameObject is no longer active in the hierarchy are skipped instead
			// of released.
			if (!effect.gameObject.activeInHierarchy)
			{
				continue;	
			}
			
			effect.RemoveReference();
		}
	}
}
