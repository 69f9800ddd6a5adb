using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named sounds: every RandomSound on this object or below it, under its GameObject's name (the
/// first one wins a name).
/// </summary>
public class RandomSoundList : MonoBehaviour
{
	private Dictionary<string, RandomSound> sounds;

	public bool ContainsKey(string name)
	{
		return name != null && Sounds.ContainsKey(name);
	}

	/// <summary>The sound with that name, or null.</summary>
	public RandomSound Get(string name)
	{
		RandomSound sound;
		return name != null && Sounds.TryGetValue(name, out sound) ? sound : null;
	}

	private Dictionary<string, RandomSound> Sounds
	{
		get
		{
			if (sounds == null)
			{
				sounds = new Dictionary<string, RandomSound>();
				foreach (RandomSound sound in GetComponentsInChildren<RandomSound>(true))
				{
					if (!sounds.ContainsKey(sound.name))
					{
						sounds.Add(sound.name, sound);
					}
				}
			}
			return sounds;
		}
	}
}
