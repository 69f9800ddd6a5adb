/*
 * Keeps Music tracks by their GameObject name so callers can start one by name and, by default,
 * stop all the others.
 */
using System.Collections.Generic;

public class MusicManager : AutoSingleton<MusicManager>
{
	private Dictionary<string, Music> trackMap = new Dictionary<string, Music>();

	//---------------------------------------------------------------------------
	// overloads
	//---------------------------------------------------------------------------

	void	Awake()
	{
	}

	void	Start()
	{
	}

	void	Update()
	{
	}

	//---------------------------------------------------------------------------
	// misc
	//---------------------------------------------------------------------------
	public void	RegisterTrack(Music music)
	{
		// A later track with an already registered name is ignored, and the first one keeps the
		// name.
		if (trackMap.ContainsKey(music.name))
			return;

		trackMap.Add(music.name, music);
	}

	public void PlayTrack(string name, bool solo = true)
	{
		// Unknown names do nothing.
		if (!trackMap.ContainsKey(name))
			return;

		var track = trackMap[name];
			track.SetPlaying(true);

		if (solo)
			StopOtherTracks(track);
	}

	private void StopOtherTracks(Music track)
	{
		foreach (var t in trackMap.Values)
		{
			if (t != track)
				t.SetPlaying(false);
		}
	}
}
