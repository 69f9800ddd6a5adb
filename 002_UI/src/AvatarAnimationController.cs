using System;
using UnityEngine;

/// <summary>
/// Plays an avatar's animations by trigger name on the Animator of its rig, and reports what the
/// clips do: the end of the triggered state (AnimationCompleteEvent, once per Play) and the
/// footstep and strike events the clips call by name (Footstep, Strike). A prefab of this class is
/// an animation set (controller, attacks, layer names); the rig applies one with Apply.
/// </summary>
public class AvatarAnimationController : MonoBehaviour
{
	public delegate void AnimationEventHandler(string trigger);

	public event AnimationEventHandler AnimationCompleteEvent;
	public event AnimationEventHandler AnimationFootstepEvent;
	public event AnimationEventHandler AnimationStrikeEvent;

	// The animator controller of this animation set.
	public RuntimeAnimatorController Controller;

	// The attacks prefab that goes with this animation set.
	public AvatarAttacks Attacks;

	// The animator's layer names in layer order, so layers can be weighted by name.
	public string[] Layers;

	private Animator animator;
	private string current;
	private bool completeSent;
	private float speed = 1f;
	private bool paused;

	/// <summary>Seconds-normalized progress of the current state (1 = one full pass).</summary>
	public float NormalizedTime
	{
		get { return GetCurrentAnimationInfo().normalizedTime; }
	}

	/// <summary>Takes the controller, attacks and layer names of an animation-set prefab.</summary>
	public void Apply(AvatarAnimationController animationSet)
	{
		Controller = animationSet.Controller;
		Attacks = animationSet.Attacks;
		Layers = animationSet.Layers;
		if (Animator != null)
		{
			Animator.runtimeAnimatorController = Controller;
		}
	}

	/// <summary>
	/// Starts the state named like the trigger; with a crossfade time it blends into it instead of
	/// following the controller's transition.
	/// </summary>
	public void Play(string trigger, float crossfade = 0f)
	{
		if (Animator == null || string.IsNullOrEmpty(trigger))
		{
			return;
		}
		current = trigger;
		completeSent = false;
		if (crossfade > 0f)
		{
			Animator.CrossFade(trigger, crossfade);
		}
		else
		{
			Animator.SetTrigger(trigger);
		}
	}

	public bool IsCurrent(string trigger)
	{
		return Animator != null && !string.IsNullOrEmpty(trigger) && GetCurrentAnimationInfo().IsName(trigger);
	}

	public AnimatorStateInfo GetCurrentAnimationInfo()
	{
		return Animator != null ? Animator.GetCurrentAnimatorStateInfo(0) : default(AnimatorStateInfo);
	}

	public AnimatorStateInfo GetNextAnimationInfo()
	{
		return Animator != null ? Animator.GetNextAnimatorStateInfo(0) : default(AnimatorStateInfo);
	}

	/// <summary>The playback speed; while paused it is kept and applied on Resume.</summary>
	public void SetSpeed(float speed)
	{
		this.speed = speed;
		if (!paused && Animator != null)
		{
			Animator.speed = speed;
		}
	}

	public void Pause()
	{
		paused = true;
		if (Animator != null)
		{
			Animator.speed = 0f;
		}
	}

	public void Resume()
	{
		paused = false;
		if (Animator != null)
		{
			Animator.speed = speed;
		}
	}

	/// <summary>Unknown layer names are ignored.</summary>
	public void SetLayerWeight(string layer, float weight)
	{
		int index = Layers != null ? Array.IndexOf(Layers, layer) : -1;
		if (index >= 0 && Animator != null)
		{
			Animator.SetLayerWeight(index, weight);
		}
	}

	// Called by clip events.
	public void Footstep(string side)
	{
		if (AnimationFootstepEvent != null)
		{
			AnimationFootstepEvent(side);
		}
	}

	// Called by clip events.
	public void Strike(string trigger)
	{
		if (AnimationStrikeEvent != null)
		{
			AnimationStrikeEvent(string.IsNullOrEmpty(trigger) ? current : trigger);
		}
	}

	private Animator Animator
	{
		get
		{
			if (animator == null)
			{
				animator = GetComponentInChildren<Animator>();
			}
			return animator;
		}
	}

	private void Update()
	{
		// The triggered state is complete once it has played through one full pass.
		if (current == null || completeSent || !IsCurrent(current) || NormalizedTime < 1f)
		{
			return;
		}
		completeSent = true;
		if (AnimationCompleteEvent != null)
		{
			AnimationCompleteEvent(current);
		}
	}
}
