/*
 * Fades one music track in and out with iTween, following both the requested state and the music
 * setting. Start registers the track with MusicManager and silences the source. SetPlaying and
 * setting changes both go through UpdateMusicAudio, which starts a fade only when the effective
 * state flips.
 */
using System.Collections;

public class Music : UnityEngine.MonoBehaviour
{
	public float	FadeInDelay;
	public float	FadeInTime	= 0.5f;
	public float	FadeOutTime	= 1.0f;
	public float	Volume		= 1.0f;
	public bool		PlayOnAwake;

	/// <summary>
	/// _playing is the requested state; _playingActual is the state the last fade moved towards.
	/// </summary>
	bool			_playing;
	bool			_playingActual;
	UnityEngine.AudioSource _audioSource;

	//---------------------------------------------------------------------------
	// overloads
	//---------------------------------------------------------------------------
	public virtual void Start()
	{
		AutoSingleton<MusicManager>.Instance.RegisterTrack(this);

		if (PersistentSingleton<SettingsManager>.HasInstance)
			PersistentSingleton<SettingsManager>.Instance.Settings.MusicChanged += OnMusicChanged;

		_audioSource	= GetComponent<UnityEngine.AudioSource>();
		_audioSource.volume	= 0;

		UpdateMusicAudio();

		if (Singleton<AudioManager>.HasInstance)
			Singleton<AudioManager>.Instance.RegisterAudioSource(_audioSource);

		if (PlayOnAwake)
			SetPlaying(true);
	}

	void	OnDestroy()
	{
		if (PersistentSingleton<SettingsManager>.HasExistingInstance)
			PersistentSingleton<SettingsManager>.Instance.Settings.MusicChanged -= OnMusicChanged;

		if (Singleton<AudioManager>.HasExistingInstance)
			Singleton<AudioManager>.Instance.UnregisterAudioSource(_audioSource);
	}

	public void SetPlaying(bool value, bool restart = true)
	{
		_playing	= value;

		// A faded-out source can still be playing at volume 0. Stopping it makes StartPlaying
		// restart the track from the beginning instead of resuming it.
		if (restart && _playing && !_playingActual)
			_audioSource.Stop();

		UpdateMusicAudio();
	}

	//---------------------------------------------------------------------------
	// misc
	//---------------------------------------------------------------------------

	void	OnMusicChanged(Settings settings)
	{
		UpdateMusicAudio();
	}

	void	UpdateMusicAudio()
	{
		bool	settings	= PersistentSingleton<SettingsManager>.Instance.Settings.Music;
		bool	playing		= _playing && settings;

		if (playing && !_playingActual)
		{
			var parameters	= new Hashtable();

			parameters.Add("volume",			Volume);
			parameters.Add("time",				FadeInTime);
			parameters.Add("delay",				FadeInDelay);
			// The fade keeps running while Time.timeScale is 0, and iTween invokes StartPlaying by
			// name when the fade begins.
			parameters.Add("ignoretimescale",	true);
			parameters.Add("onstart",			"StartPlaying");

			iTween.AudioTo(gameObject, parameters);
		}
		else if (!playing && _playingActual)
		{
			var parameters	= new Hashtable();

			// Fading out only lowers the volume to 0; the source is not stopped here.
			parameters.Add("volume",			0f);
			parameters.Add("time",				FadeOutTime);
			parameters.Add("ignoretimescale",	true);

			iTween.AudioTo(gameObject, parameters);
		}

		_playingActual	= playing;
	}

	void	StartPlaying()
	{
		if (!_audioSource.isPlaying)
			_audioSource.Play();
	}

	void	StopPlaying()
	{
		_audioSource.Stop();
	}
}
