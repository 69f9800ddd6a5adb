using UnityEngine;

/// <summary>
/// A sound with variations: each Play picks one of Clips at random, so repeated hits or footsteps
/// don't all sound the same.
/// </summary>
public class RandomSound : MonoBehaviour
{
	public AudioClip[] Clips;
	public float Volume = 1f;

	/// <summary>Plays on this object's AudioSource, adding one if there is none.</summary>
	public void Play()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		Play(source);
	}

	/// <summary>Plays on the given source; a null source plays on this object's own.</summary>
	public void Play(AudioSource source)
	{
		if (source == null)
		{
			Play();
			return;
		}
		if (Clips == null || Clips.Length == 0)
		{
			return;
		}
		source.clip = Clips[Random.Range(0, Clips.Length)];
		source.volume = Volume;
		source.Play();
	}
}
