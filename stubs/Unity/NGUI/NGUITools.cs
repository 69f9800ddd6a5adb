// Stands in for NGUI's NGUITools: the helpers the game calls. Sound is not played.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Plays a UI sound; the stand-in plays nothing and has no audio source: null.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		return null;
	}

	/// <summary>The first camera whose culling mask includes the layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
		{
			if ((camera.cullingMask & mask) != 0)
				return camera;
		}
		return null;
	}

	/// <summary>The T on the object or the nearest parent that has one, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var component = t.GetComponent<T>();
			if (component != null)
				return component;
		}
		return null;
	}
}
