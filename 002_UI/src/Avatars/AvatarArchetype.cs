using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// The base of an avatar: its gender ("Male" or "Female"), the rig prefab, the default
	/// animation set and the item prefabs every avatar of it wears (body, head).
	/// </summary>
	public class AvatarArchetype : MonoBehaviour {
		public string Gender = "Male";
		public AvatarRig Rig;
		public AvatarAnimationController Animator;
		public List<AvatarItem> Items = new List<AvatarItem>();
	}
}
