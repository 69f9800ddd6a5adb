using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// Draws atlas regions into a render texture: the target is cleared, then each region's layers
	/// are drawn in order, each with a copy of its material carrying its tints.
	/// </summary>
	public class Compositor : AutoSingleton<Compositor> {

		public void Composite(List<CompositorRegion> regions, RenderTexture target) {
			RenderTexture previous = RenderTexture.active;
			RenderTexture.active = target;
			GL.PushMatrix();
			GL.LoadPixelMatrix(0f, target.width, target.height, 0f);
			GL.Clear(true, true, new Color(0f, 0f, 0f, 0f));
			foreach (CompositorRegion region in regions) {
				Rect pixels = PixelRect(region.Area, target.width, target.height);
				foreach (CompositorLayer layer in region.Layers) {
					if (layer.Material == null) {
						continue;
					}
					Material material = new Material(layer.Material);
					for (int i = 0; i < layer.Tints.Count; i++) {
						material.SetColor("_Tint" + i, layer.Tints[i]);
					}
					Graphics.DrawTexture(pixels, layer.Material.mainTexture, material);
					Destroy(material);
				}
			}
			GL.PopMatrix();
			RenderTexture.active = previous;
		}

		/// <summary>
		/// The area in pixels of a width x height target, y counted down from the top as the pixel
		/// matrix has it: area (0.5, 0, 0.5, 0.25) of 512 x 512 is (256, 384, 256, 128).
		/// </summary>
		public static Rect PixelRect(Rect area, int width, int height) {
			return new Rect(area.xMin * width, (1f - area.yMax) * height, area.width * width, area.height * height);
		}
	}
}
