// The host plays Unity's part: the visual part of every scene: the content bundle's placeholder
// prefabs (registered once the content is in, see ContentAssets), the avatar manager with the
// archetypes of both genders, the quality manager with its device detector (blank device lists: no
// device matches, so a first run detects the top level) and the framerate setter; and the music
// tracks the Home and dungeon scenes hold.
using UnityEngine;

namespace Host
{
	static partial class CommonScene
	{
		static partial void Visual()
		{
			ContentAssets.RegisterLoaded();
			GameObject avatars = SceneBuilder.Object("AvatarManager", "Avatars.AvatarManager");
			SceneBuilder.Set(avatars, "Archetypes", HeroAvatars.Archetypes());
			GameObject quality = SceneBuilder.Object("QualityManager", "Quality.QualityManager", "AndroidDeviceDetection.AndroidDeviceDetector");
			SceneBuilder.Set(quality, "DeviceList", new TextAsset(""));
			SceneBuilder.Set(quality, "GPUList", new TextAsset(""));
			GameObject framerate = SceneBuilder.Object("Framerate", "Framerate");
			SceneBuilder.Set(framerate, "VeryLowTargetFramerate", 30);
			SceneBuilder.Set(framerate, "LowTargetFramerate", 30);
		}

		/// <summary>A music track: an object named like the track (MusicManager finds it by that name) with its looping source.</summary>
		internal static GameObject Music(string track, bool playOnAwake)
		{
			GameObject go = SceneBuilder.Object(track, typeof(AudioSource), "Music");
			SceneBuilder.Set(go, "clip", new AudioClip { name = track });
			SceneBuilder.Set(go, "loop", true);
			SceneBuilder.Set(go, "PlayOnAwake", playOnAwake);
			return go;
		}
	}
}
