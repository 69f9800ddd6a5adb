using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Avatars;
using Bundles;
using Dungeons;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules the view-side classes compute: points on splines, the atlas packer's layout, which
	/// bundle an asset path is loaded from, and colour conversions.
	/// </summary>
	public class VisualTests
	{
		static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " but got " + actual);
		}

		[Fact]
		public void SplinesPassThroughAndBetweenTheirPoints()
		{
			// A quadratic Bezier (0,0) (1,2) (2,0): ends on the end points, midpoint (1,1).
			var bezier = Interpolate.NewBezier(Interpolate.Ease(Interpolate.EaseType.Linear),
				new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) }, 4).ToList();
			Assert.Equal(5, bezier.Count);
			Near(new Vector3(0, 0, 0), bezier[0]);
			Near(new Vector3(1, 1, 0), bezier[2]);
			Near(new Vector3(2, 0, 0), bezier[4]);
			// An ease moves the samples along the same curve: ease-in puts the middle sample at t = 1/4.
			var eased = Interpolate.NewBezier(Interpolate.Ease(Interpolate.EaseType.EaseInQuad),
				new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) }, 2).ToList();
			Near(new Vector3(0.5f, 0.75f, 0), eased[1]);

			// Catmull-Rom goes through every point, slices samples per segment; closed comes back.
			var points = new[] { new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 0, 0), new Vector3(3, 1, 0) };
			var open = Interpolate.NewCatmullRom(points, 3, false, false).ToList();
			Assert.Equal(1 + 3 * 3, open.Count);
			for (int i = 0; i < points.Length; i++) Near(points[i], open[i * 3]);
			var closed = Interpolate.NewCatmullRom(points, 3, false, true).ToList();
			Assert.Equal(1 + 4 * 3, closed.Count);
			Near(points[0], closed[closed.Count - 1]);

			// A two-curve cubic path in a moved transform: t 0, 0.5 and 1 are the curve ends, in world space.
			var spline = new GameObject("Path").AddComponent<BezierSpline>();
			spline.transform.position = new Vector3(10, 0, 0);
			spline.Points = new[] {
				new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 1, 0), new Vector3(3, 0, 0),
				new Vector3(4, -1, 0), new Vector3(5, -1, 0), new Vector3(6, 0, 0) };
			Near(new Vector3(10, 0, 0), spline.GetPoint(0f));
			Near(new Vector3(13, 0, 0), spline.GetPoint(0.5f));
			Near(new Vector3(16, 0, 0), spline.GetPoint(1f));
			// The first curve's middle: (p0 + 3 p1 + 3 p2 + p3) / 8 = (1.5, 0.75).
			Near(new Vector3(11.5f, 0.75f, 0), spline.GetPoint(0.25f));
			Near(new Vector3(1, 0, 0), spline.GetDirection(0.25f));
		}

		[Fact]
		public void PackerLaysRectanglesInsideTheAtlasWithoutOverlap()
		{
			var sizes = new List<Rect>();
			var random = new System.Random(3);
			for (int i = 0; i < 40; i++) sizes.Add(new Rect(0, 0, random.Next(8, 200), random.Next(8, 200)));
			sizes.Add(new Rect(0, 0, 0, 0));

			var packer = new Packer(256, 256);
			packer.Pack(sizes, 256, 2048, 1f);
			Assert.Equal(sizes.Count, packer.PackedUVs.Count);
			Assert.Equal(packer.Width, packer.Height);
			for (int i = 0; i < sizes.Count; i++)
			{
				Rect uv = packer.PackedUVs[i];
				Assert.True(uv.xMin >= 0f && uv.yMin >= 0f && uv.xMax <= 1f && uv.yMax <= 1f);
				// Every rectangle keeps its own size in pixels, in input order.
				Assert.Equal(sizes[i].width, uv.width * packer.Width, 3);
				Assert.Equal(sizes[i].height, uv.height * packer.Height, 3);
				for (int j = 0; j < i; j++)
				{
					Rect other = packer.PackedUVs[j];
					bool overlap = uv.xMin < other.xMax && other.xMin < uv.xMax && uv.yMin < other.yMax && other.yMin < uv.yMax;
					Assert.False(overlap && uv.width > 0 && uv.height > 0 && other.width > 0 && other.height > 0);
				}
			}

			// The smallest atlas that holds them: four 256 squares need 512; scale halves the texture.
			var four = Enumerable.Repeat(new Rect(0, 0, 256, 256), 4).ToList();
			packer.Pack(four, 256, 1024, 0.5f);
			Assert.Equal(256, packer.Width);
			Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), packer.PackedUVs[3]);
			// Two 2:1 fit when non-square atlases are allowed.
			packer.NonSquareAllowed = true;
			packer.Pack(four.Take(2).ToList(), 256, 1024, 1f);
			Assert.Equal(512 * 256, packer.Width * packer.Height);

			// Too big for the largest atlas: all shrink alike and still fit.
			var big = Enumerable.Repeat(new Rect(0, 0, 1024, 1024), 2).ToList();
			packer.NonSquareAllowed = false;
			packer.Pack(big, 256, 1024, 1f);
			Assert.Equal(1024, packer.Width);
			Assert.Equal(0.5f, packer.PackedUVs[0].width);
			Assert.NotEqual(packer.PackedUVs[0].x, packer.PackedUVs[1].x);
		}

		[Fact]
		public void AssetPathsFindTheirBundle()
		{
			var manager = new GameObject("BundleManager").AddComponent<BundleManager>();
			var lookup = (Dictionary<string, Bundle>)typeof(BundleManager)
				.GetField("_bundleLookup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
			MethodInfo bundleForPath = typeof(BundleManager).GetMethod("BundleForPath", BindingFlags.NonPublic | BindingFlags.Instance);
			System.Func<string, string> idFor = path =>
			{
				var bundle = (Bundle)bundleForPath.Invoke(manager, new object[] { path });
				return bundle == null ? null : bundle.Id;
			};

			// No bundles: nothing is found, not even a main bundle.
			Assert.Null(idFor("Content/Units/Tank.prefab"));

			foreach (string id in new[] { "Content", "Updates", "Characters", "Characters/Heroes" })
			{
				lookup[id] = new Bundle(new Proto.Bundle { id = id, filename = id.ToLower() + ".unity3d" });
			}
			Assert.Equal("Updates", idFor("Updates/Fx/Smoke.prefab"));
			// The shortest leading folder that names a bundle wins.
			Assert.Equal("Characters", idFor("Characters/Heroes/Knight.prefab"));
			// Other paths, and bare file names, fall back to the main bundle.
			Assert.Equal("Content", idFor("Items/Sword.prefab"));
			Assert.Equal("Content", idFor("Sword.prefab"));
			// Folders match whole: "Update" is not "Updates".
			Assert.Equal("Content", idFor("Update/Fx.prefab"));

			// Inside its bundle an asset is named without the bundle's folder.
			var updates = lookup["Updates"];
			Assert.Equal("Fx/Smoke.prefab", updates.NameForPath("updates/Fx/Smoke.prefab"));
			Assert.Equal("Items/Sword.prefab", updates.NameForPath("Items/Sword.prefab"));
			Object.Destroy(manager.gameObject);
		}

		[Fact]
		public void ColoursConvertBothWays()
		{
			AssertHsb(new Color(1f, 0f, 0f, 1f), 0f, 1f, 1f);
			AssertHsb(new Color(0f, 1f, 0f, 1f), 1f / 3f, 1f, 1f);
			AssertHsb(new Color(0f, 0f, 1f, 1f), 2f / 3f, 1f, 1f);
			AssertHsb(new Color(1f, 0.5f, 0f, 1f), 1f / 12f, 1f, 1f);
			AssertHsb(new Color(0.5f, 0.5f, 0.5f, 1f), 0f, 0f, 0.5f);
			// Magenta sits just below a full turn.
			AssertHsb(new Color(1f, 0f, 0.5f, 1f), 11f / 12f, 1f, 1f);

			var random = new System.Random(5);
			for (int i = 0; i < 200; i++)
			{
				var color = new Color((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
				Color back = HSBColor.FromColor(color).ToColor();
				Assert.Equal(color.r, back.r, 4);
				Assert.Equal(color.g, back.g, 4);
				Assert.Equal(color.b, back.b, 4);
				Assert.Equal(color.a, back.a, 4);
			}

			Assert.Equal("FF8000", UI.ColorUtils.ColorToHexRGB(new Color(1f, 0.5f, 0f, 0.2f)));
			Assert.Equal("000000", UI.ColorUtils.ColorToHexRGB(new Color(0f, 0f, 0f, 1f)));
			Assert.Equal("FFFFFF", UI.ColorUtils.ColorToHexRGB(new Color(2f, 1f, 1.5f, 1f)));
			Assert.Equal("0A141E", UI.ColorUtils.ColorToHexRGB(new Color(10 / 255f, 20 / 255f, 30 / 255f, 1f)));
		}

		static void AssertHsb(Color color, float h, float s, float b)
		{
			HSBColor hsb = HSBColor.FromColor(color);
			Assert.Equal(h, hsb.h, 4);
			Assert.Equal(s, hsb.s, 4);
			Assert.Equal(b, hsb.b, 4);
		}
	}
}
