using Dungeons;
using UnityEngine;

/// <summary>
/// A visual effect played on a combatant: the particle systems and sounds under this object. Copies
/// come from the object pool; Play starts them, Stop lets the particles die out for StopTime and
/// then gives the copy back (through the character it was set on, which also unregisters it, or
/// straight to the pool). Behaviors that share a running effect hold it with AddReference; the last
/// RemoveReference stops it.
/// </summary>
public class CombatEffect : MonoBehaviour
{
	/// <summary>
	/// How DungeonCharacter.AddEffect attaches the effect to a rig slot: as a child of the slot, or
	/// parented to the character while following the slot's position.
	/// </summary>
	public enum SlotAttachmentType
	{
		Parent,
		Follow
	}

	public SlotAttachmentType AttachmentType = SlotAttachmentType.Parent;
	/// <summary>
	/// Set on mirrored variants (DungeonCharacterEffects.Mirrored): they keep their own rotation.
	/// </summary>
	public bool Mirrored;
	/// <summary>
	/// Seconds the effect plays before it stops by itself; 0 plays until Stop.
	/// </summary>
	public float Duration;
	/// <summary>
	/// Seconds between Stop and giving the copy back, so particles can fade out.
	/// </summary>
	public float StopTime = 1f;

	private DungeonCharacter character;
	private Transform followTarget;
	private Vector3 followOffset;
	private int references;
	private float elapsed;
	private float stopElapsed;
	private bool playing;
	private bool paused;

	public bool Stopping { get; private set; }

	public void SetCharacter(DungeonCharacter character)
	{
		this.character = character;
	}

	/// <summary>
	/// Keeps the effect at target's position plus offset (world space) until it is given back.
	/// </summary>
	public void Follow(Transform target, Vector3 offset)
	{
		followTarget = target;
		followOffset = offset;
		UpdateFollow();
	}

	public void Play()
	{
		playing = true;
		paused = false;
		Stopping = false;
		references = 0;
		elapsed = 0;
		stopElapsed = 0;

		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
		}
		foreach (AudioSource audio in GetComponentsInChildren<AudioSource>())
		{
			audio.Play();
		}
	}

	/// <summary>
	/// Stops emitting; the copy is given back StopTime seconds later. Stopping twice does nothing.
	/// </summary>
	public void Stop()
	{
		if (!playing || Stopping)
		{
			return;
		}

		Stopping = true;
		stopElapsed = 0;

		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Stop();
		}
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	public void AddReference()
	{
		references++;
	}

	public void RemoveReference()
	{
		references--;

		if (references <= 0)
		{
			references = 0;
			Stop();
		}
	}

	private void Update()
	{
		if (!playing || paused)
		{
			return;
		}

		elapsed += Time.deltaTime;

		if (!Stopping && Duration > 0 && elapsed >= Duration)
		{
			Stop();
		}

		if (Stopping)
		{
			stopElapsed += Time.deltaTime;

			if (stopElapsed >= StopTime)
			{
				Finish();
			}
		}
	}

	private void LateUpdate()
	{
		if (playing)
		{
			UpdateFollow();
		}
	}

	private void UpdateFollow()
	{
		if (followTarget != null)
		{
			transform.position = followTarget.position + followOffset;
		}
	}

	/// <summary>
	/// Gives the copy back: through its character, which unregisters it and returns it to the pool,
	/// or to the pool directly.
	/// </summary>
	private void Finish()
	{
		playing = false;
		Stopping = false;
		followTarget = null;

		DungeonCharacter owner = character;
		character = null;

		if (owner != null)
		{
			owner.RemoveEffect(this);
		}
		else if (Singleton<ObjectPool>.HasInstance)
		{
			Singleton<ObjectPool>.Instance.ReturnObject(gameObject, true);
		}
	}
}
