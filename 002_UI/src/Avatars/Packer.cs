using System.Collections.Generic;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// Packs rectangles (texture sizes in pixels) into an atlas without overlap. Pack tries atlas
	/// sizes from minSize, doubling up to maxSize (square ones, or also 2:1 ones with
	/// NonSquareAllowed), and takes the smallest that holds every rectangle at full size; if none
	/// does, the rectangles are halved until they fit at maxSize. Rectangles are laid in shelves,
	/// tallest first. PackedUVs gives each rectangle's place in 0..1 of the atlas, in input order;
	/// Width and Height are the atlas size times the quality scale.
	/// </summary>
	public class Packer {

		public bool NonSquareAllowed;

		public int Width { get; private set; }
		public int Height { get; private set; }
		public List<Rect> PackedUVs { get; private set; }

		public Packer(int width, int height) {
			Width = width;
			Height = height;
			PackedUVs = new List<Rect>();
		}

		public void Pack(List<Rect> sizes, int minSize, int maxSize, float scale) {
			minSize = Mathf.Max(1, minSize);
			maxSize = Mathf.Max(minSize, maxSize);

			List<Vector2> atlasSizes = AtlasSizes(minSize, maxSize);
			Vector2 atlas = atlasSizes[atlasSizes.Count - 1];
			Rect[] placed = null;
			foreach (Vector2 size in atlasSizes) {
				placed = Place(sizes, 1f, (int)size.x, (int)size.y);
				if (placed != null) {
					atlas = size;
					break;
				}
			}
			// Too big even for the largest atlas: shrink every rectangle alike until they fit (at
			// worst to nothing).
			for (float shrink = 0.5f; placed == null; shrink *= 0.5f) {
				placed = Place(sizes, shrink > 1e-6f ? shrink : 0f, (int)atlas.x, (int)atlas.y);
			}

			PackedUVs = new List<Rect>();
			foreach (Rect r in placed) {
				PackedUVs.Add(new Rect(r.x / atlas.x, r.y / atlas.y, r.width / atlas.x, r.height / atlas.y));
			}
			Width = Mathf.Max(1, Mathf.RoundToInt(atlas.x * scale));
			Height = Mathf.Max(1, Mathf.RoundToInt(atlas.y * scale));
		}

		/// <summary>Candidate atlas sizes, smallest area first, squares before 2:1 of equal area.</summary>
		private List<Vector2> AtlasSizes(int minSize, int maxSize) {
			List<int> sides = new List<int>();
			for (int side = minSize; side < maxSize; side *= 2) {
				sides.Add(side);
			}
			sides.Add(maxSize);

			List<Vector2> sizes = new List<Vector2>();
			foreach (int w in sides) {
				foreach (int h in sides) {
					if (w == h || (NonSquareAllowed && (w == 2 * h || h == 2 * w))) {
						sizes.Add(new Vector2(w, h));
					}
				}
			}
			sizes.Sort((a, b) => {
				int byArea = (a.x * a.y).CompareTo(b.x * b.y);
				return byArea != 0 ? byArea : Mathf.Abs(a.x - a.y).CompareTo(Mathf.Abs(b.x - b.y));
			});
			return sizes;
		}

		/// <summary>
		/// Shelf packing: rectangles go left to right on a shelf as tall as its tallest, shelves
		/// bottom to top. Sizes are scaled and rounded up to whole pixels. Null when they don't fit.
		/// </summary>
		private static Rect[] Place(List<Rect> sizes, float scale, int width, int height) {
			int count = sizes.Count;
			int[] w = new int[count];
			int[] h = new int[count];
			List<int> order = new List<int>();
			for (int i = 0; i < count; i++) {
				w[i] = Mathf.CeilToInt(Mathf.Max(0f, sizes[i].width) * scale);
				h[i] = Mathf.CeilToInt(Mathf.Max(0f, sizes[i].height) * scale);
				order.Add(i);
			}
			order.Sort((a, b) => h[a] != h[b] ? h[b].CompareTo(h[a]) : (w[a] != w[b] ? w[b].CompareTo(w[a]) : a.CompareTo(b)));

			Rect[] placed = new Rect[count];
			int x = 0;
			int y = 0;
			int shelf = 0;
			foreach (int i in order) {
				if (w[i] > width) {
					return null;
				}
				if (x + w[i] > width) {
					y += shelf;
					x = 0;
					shelf = 0;
				}
				if (y + h[i] > height) {
					return null;
				}
				placed[i] = new Rect(x, y, w[i], h[i]);
				x += w[i];
				shelf = Mathf.Max(shelf, h[i]);
			}
			return placed;
		}
	}
}
