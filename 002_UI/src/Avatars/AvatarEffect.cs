using UnityEngine;

namespace Avatars {
	/// <summary>
	/// An effect under an avatar or one of its parts. When the avatar builds, it moves under Owner
	/// (keeping its local pose), or, on a part, under the rig bone named like its parent.
	/// </summary>
	public class AvatarEffect : MonoBehaviour {
		public Transform Owner;
	}
}
