using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// An item prefab an avatar wears: its parts are the AvatarPart components on it and below it.
	/// </summary>
	public class AvatarItem : MonoBehaviour {
		public IEnumerable<AvatarPart> Parts {
			get { return GetComponentsInChildren<AvatarPart>(true); }
		}
	}
}
