using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// A region of the atlas (Area, in 0..1 texture coordinates) and the layers drawn into it,
	/// bottom first.
	/// </summary>
	public class CompositorRegion {
		public Rect Area;
		public List<CompositorLayer> Layers = new List<CompositorLayer>();
	}
}
