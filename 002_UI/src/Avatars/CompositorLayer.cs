using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// One texture drawn into an atlas region with its material, tinted: tint i is handed to the
	/// material as the colour "_Tint" + i.
	/// </summary>
	public class CompositorLayer {
		public Material Material;
		public List<Color> Tints = new List<Color>();

		public void AddTint(Color tint) {
			Tints.Add(tint);
		}
	}
}
