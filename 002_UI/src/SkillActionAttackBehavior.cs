/*
 * Plays the impact of a skill action's attack. On Begin, if the phase's attack succeeded, it takes
 * a struck effect from the object pool, places it at the height of the opponent's right strike
 * slot and plays it for the attacking character, with an optional camera shake. The effect is the
 * blocked effect when blocked, otherwise Effect, otherwise the character's effect for
 * StruckEffectType. With StopOnEnd set, End stops effects that are still active.
 * SetSkillActionSimulator must run before Begin, because the result is read through it.
 */
using UnityEngine;
using Dungeons;

public class SkillActionAttackBehavior : Behavior
{
	public CombatEffect Effect;
	
	public CombatEffect BlockedEffect;
	
	public string StruckEffectType;
	
	public bool BodyStrike = true;
	
	public bool StopOnEnd = false;
	
	public bool GroundStrike = false;
	
	public float CameraShakeIntensity = 0.0F;
	
	public float CameraShakeDecay = 0.0F;
	
	private CombatEffect strikeEffect;
	
	private CombatEffect struckEffect;
	
	private SkillActionSimulator actionSimulator;

	public override void SetSkillActionSimulator(SkillActionSimulator actionSimulator)
	{
		base.SetSkillActionSimulator(actionSimulator);
		this.actionSimulator = actionSimulator;
	}
	
	public override void Begin()
	{
		base.Begin();
		
		if (this.actionSimulator.Phase.AttackResult.Success)
		{
			this.PerformStrike();
		}
	}

	public override void End()
	{
		base.End();
		
		if (StopOnEnd)
		{
			this.StopEffects();
		}
	}
	
	private void PerformStrike()
	{
		this.AddEffects();
		
		bool attackSuccess = this.actionSimulator.Phase.AttackResult.Success;
		
		// Begin reaches PerformStrike only on success, so here the shake depends only on intensity
		// and decay both being positive.
		if (attackSuccess || GroundStrike)
		{
			if (CameraShakeIntensity > 0 && CameraShakeDecay > 0)
			{
				Singleton<CameraController>.Instance.Shake(CameraShakeIntensity, CameraShakeDecay);
			}
		}
	}
	
	private void AddEffects()
	{
		if (!this.IsActive)
		{
			return;
		}

		this.struckEffect = this.CreateStruckEffect();

		GameObject rightStrikeSlot = this.opponent.GetSlot("RightStrikeSlot");
		Vector3 struckEffectPosition = rightStrikeSlot.transform.position;
		// Caps the height at 1.8 units above the character: a slot at y 2.5 with the character at
		// y 0 gives 1.8.
		struckEffectPosition.y = Mathf.Min(struckEffectPosition.y, this.self.transform.position.y + 1.8F);

		if (BodyStrike)
		{
			this.StartEffectOnBody(this.struckEffect, struckEffectPosition, self);
		}
		else
		{
			this.StartEffectOnPoint(this.struckEffect, struckEffectPosition, self);
		}
	}
	
	private CombatEffect CreateStrikeEffect()
	{
		// Unity's object bool test also treats a destroyed reference as missing.
		if (!this.Effect)
		{
			return null;
		}

		GameObject effectObject = Singleton<ObjectPool>.Instance.GetObject(this.Effect.gameObject, true, false, null);
		return effectObject.GetComponent<CombatEffect>();	
	}
	
	private CombatEffect CreateStruckEffect()
	{
		CombatEffect targetEffect;
		AttackResult result = this.actionSimulator.Phase.AttackResult;
		
		// A blocked result without a BlockedEffect falls through to Effect, then to the
		// StruckEffectType lookup.
		if (result.Blocked && this.BlockedEffect != null)
		{
			targetEffect = this.BlockedEffect;
		}
		else if (this.Effect != null)
		{
			targetEffect = this.Effect;
		}
		else
		{
			targetEffect = this.self.GetEffect(this.StruckEffectType);
		}

		GameObject effectObject = Singleton<ObjectPool>.Instance.GetObject(targetEffect.gameObject, true, false, null);
		return effectObject.GetComponent<CombatEffect>();
	}

	private void StartEffectOnBody(CombatEffect effect, Vector3 p, DungeonCharacter character)
	{
		if (!effect)
		{
			return;
		}
		
		// Ground strikes sit unparented at the character's position and its origin's height, so
		// they do not follow the character.
		if (this.GroundStrike)
		{
			Vector3 position = character.transform.position;
			position.y = character.Origin.position.y;
			effect.transform.parent = null;
			effect.transform.position = position;
		}
		else
		{
			Vector3 position = character.transform.position;
			// Otherwise the effect is parented to the character so it moves with it, shifted 0.25
			// units on x at the capped slot height, with its local rotation reset.
			effect.transform.parent = character.transform;
			effect.transform.position = new Vector3(position.x + 0.25F, p.y, position.z); 
			effect.transform.localRotation = Quaternion.Euler(new Vector3(0.0F, 0.0F, 0.0F));
		}
		
		effect.SetCharacter(character);
		effect.Play();
	}
	
	private void StartEffectOnPoint(CombatEffect effect, Vector3 p, DungeonCharacter character)
	{
		if (!effect)
		{
			return;
		}
		
		if (this.GroundStrike)
		{
			// Ground strikes drop the point to the origin's height and keep its x and z.
			p.y = character.Origin.position.y;
		}
		
		effect.transform.position = p;	
		effect.SetCharacter(character);
		effect.Play();
	}
	
	private void StopEffects()
	{
		this.StopEffect(this.strikeEffect);
		this.StopEffect(this.struckEffect);
		
		this.strikeEffect = null;
		this.struckEffect = null;
	}
	
	private void StopEffect(CombatEffect effect)
	{
		// Effects whose GameObject is already inactive are not stopped again.
		if (effect != null && effect.gameObject.activeInHierarchy)
		{
			effect.Stop();	
		}
	}
}
