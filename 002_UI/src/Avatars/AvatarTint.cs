using UnityEngine;

namespace Avatars {
	/// <summary>
	/// A colour a part's texture is tinted with when composited. A model colour with the same Id
	/// (for example "Skin" or "Hair") replaces the default Color.
	/// </summary>
	[System.Serializable]
	public class AvatarTint {
		public string Id;
		public Color Color = Color.white;
	}
}
