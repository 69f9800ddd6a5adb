/*
 * Keeps registered AudioSources at a shared pitch and sets the global listener volume from its own
 * Volume. The volume is muted whenever the sound setting is off and is refreshed when that setting
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager> 
{
	List<AudioSource> audioSources = new List<AudioSource>();

	public float Pitch { get; private set; }
	public float Volume { get; private set; }

	private void Awake()
	{
		Pitch = 1.0f;
		Volume = 1.0f;

		PersistentSingleton<SettingsManager>.Instance.Settings.SoundChanged += OnSoundChanged;
		UpdateVolume();
	}

	private void Start()
	{
		// Only sources present when Start runs are picked up; later ones must be registered.
		RegisterAudioSources(FindObjectsOfType(typeof(AudioSource)) as AudioSource[]);
	}

	private void OnSoundChanged(Settings settings)
	{
		UpdateVolume();
	}

	public void RegisterAudioSource(AudioSource source)
	{
		// Duplicates are ignored, so each source has one entry, and a new source takes the current
		// pitch.
		if (audioSources.Contains(source))
		{
			return;
		}

		source.pitch = Pitch;
		
		audioSources.Add(source);
    }

    public void UnregisterAudioSource(AudioSource source)
	{
        audioSources.Remove(source);
    }

    public void RegisterAudioSources(AudioSource[] sources)
	{
		foreach (var source in sources)
		{
			RegisterAudioSource(source);
		}
	}

    public void SetPitch(float pitch)
	{
		Pitch = pitch;
		foreach (var source in audioSources) 
		{
			source.pitch = pitch;
		}
	}

	public void SetVolume(float volume)
	{
		Volume = volume;
		UpdateVolume();
	}

	private void UpdateVolume()
	{
		var soundOn = PersistentSingleton<SettingsManager>.Instance.Settings.Sound;
		// Volume is kept while muted, so switching sound back on restores it.
		AudioListener.volume = soundOn ? Volume : 0.0f;
	}
}
