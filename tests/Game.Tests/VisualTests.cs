using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets;
using Avatars;
using Bundles;
using Dungeons;
using Service;
using UI;
using UnityEngine;
using UnityStubs;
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
			UnityEngine.Object.Destroy(manager.gameObject);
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

	/// <summary>
	/// The visual jobs from the program's start, against the stand-in server: the preloader's bundle
	/// step and asset loads from the bundle, the hero's avatar on the Equip screen, music and sound
	/// following the settings, and the quality and framerate settings applied.
	/// </summary>
	[Collection("StandInServer")]
	public class VisualStartTests : IDisposable
	{
		private const int OldCrypt = 101;

		private readonly StandInServerFixture _fixture;

		public VisualStartTests(StandInServerFixture fixture)
		{
			_fixture = fixture;
		}

		public void Dispose()
		{
			Host.Game.Stop();
		}

		static T Loaded<T>(Foundation.Task<T> task)
		{
			Assert.True(Loop.RunUntil(() => task.IsCompleted, 10f), "the load did not finish");
			return task.Result;
		}

		[Fact]
		public void PreloaderDownloadsTheBundleAndAssetsLoadFromIt()
		{
			var storageChecks = new List<string>();
			Action<LogKind, string> log = (kind, message) => { if (message.StartsWith("PreloaderModel.CheckDeviceStorage")) lock (storageChecks) storageChecks.Add(message); };
			Logs.Logged += log;
			try
			{
				ItemsPlay.StartAtHome(_fixture);
			}
			finally
			{
				Logs.Logged -= log;
			}
			BundleManager bundles = BundleManager.Instance;
			Assert.True(bundles.Loaded);
			Assert.Equal(1f, bundles.Progress);
			// Downloaded, not found in the cache: so the preloader checked the device's storage.
			Assert.False(bundles.Cached);
			Assert.Single(storageChecks);
			Assert.Contains(ContentManager.GetIntConstant("CONTENT_MIN_DEVICE_STORAGE", 536870912) + " bytes required", storageChecks[0]);

			// An item's icon comes out of the bundle with its texture; a pack's art as a plain prefab.
			Proto.ItemModel sword = ContentManager.Instance.Content.Data.items.First(m => m.type == Proto.ItemModel.Type.EQUIPMENT);
			ItemIcon icon = Loaded(AssetManager.LoadIdAs<ItemIcon>(sword.iconAssetId));
			Assert.NotNull(icon);
			Assert.NotNull(icon.Icon);
			int pack = ContentManager.Instance.Content.Data.packs.First(p => p.assetId > 0).assetId;
			Assert.NotNull(Loaded(AssetManager.LoadId(pack)));
			Assert.Equal(0, AssetManager.Instance.ActiveRequestCount);

			// An AssetLoader in a scene puts a copy of its prefab under itself.
			AssetLoader loader = new GameObject("Loader").AddComponent<AssetLoader>();
			loader.Path = ContentManager.Path(pack);
			Loop.RunUntil(() => loader.Task != null && loader.Task.IsCompleted, 10f);
			Assert.Equal(1, loader.transform.childCount);
			Assert.Equal(ContentManager.Path(pack).Split('/').Last() + "(Clone)", loader.transform.GetChild(0).name);
		}

		[Fact]
		public void AssetsMissingFromTheBundleLoadAsNothing()
		{
			ItemsPlay.StartAtHome(_fixture);
			// A path the bundle lacks: the typed load gives null rather than failing, and the asset
			// keeps its failure (it is not tried again); a prefab without the component gives null too.
			Foundation.Task<GameObject> missing = AssetManager.Load("Nowhere/Nothing");
			Assert.Null(Loaded(AssetManager.LoadAs<ItemIcon>("Nowhere/Nothing")));
			Assert.True(missing.IsFaulted);
			Assert.Same(missing, AssetManager.Load("Nowhere/Nothing"));
			int pack = ContentManager.Instance.Content.Data.packs.First(p => p.assetId > 0).assetId;
			Assert.Null(Loaded(AssetManager.LoadIdAs<ItemIcon>(pack)));
			// No id and no path load nothing.
			Assert.Null(Loaded(AssetManager.LoadOptionalId(0)));
			Assert.Null(Loaded(AssetManager.LoadOptionalAs<ItemIcon>(null)));
			Assert.Equal(0, AssetManager.Instance.ActiveRequestCount);
		}

		[Fact]
		public void AMissingBundleEndsTheStartInTheErrorDialog()
		{
			List<Proto.Bundle> served = _fixture.Server.Content.platforms.SelectMany(p => p.bundles).ToList();
			served.ForEach(b => b.filename = "gone.unity3d");
			try
			{
				Loop.Reset();
				Host.Game.Start();
				Assert.True(Loop.RunUntil(() => DialogManager.HasInstance && DialogManager.Instance.Current is AlertDialogModel, 30f), "no error dialog");
				Assert.True(BundleManager.Instance.Error);
				Assert.Equal("BundleManagerErrorBundleLoadTitle", ((AlertDialogModel)DialogManager.Instance.Current).ViewModel.context.Title);
				Assert.False(Host.Game.IsVisible("PreloaderTOSDialogContext"));
			}
			finally
			{
				served.ForEach(b => b.filename = "content.unity3d");
			}
		}

		/// <summary>The Equip screen, from the nav bar, once its hero's avatar is built.</summary>
		static Avatars.Avatar EquipAvatar()
		{
			Host.Game.Press("NavBarContext.Equip");
			Avatars.Avatar avatar = null;
			Assert.True(Loop.RunUntil(() => (avatar = ItemsPlay.Find<Avatars.Avatar>()) != null && avatar.Loaded, 10f), "no avatar built");
			return avatar;
		}

		[Fact]
		public void EquipShowsTheSelectedHerosAvatar()
		{
			ItemsPlay.StartAtHome(_fixture);
			Avatars.Avatar avatar = EquipAvatar();
			PlayerCharacter hero = CharacterManager.Instance.Selected;
			Assert.Same(hero, avatar.GetComponent<CharacterBinding>().Character);

			// The rig and the animation set of the hero's gender; the skin holds the body, face, hair
			// and the hero's equipment, one quad (4 vertices) each, all of it weighted to rig bones.
			Assert.NotNull(avatar.Rig);
			Assert.NotNull(avatar.Rig.Animator);
			Assert.NotNull(avatar.Attacks);
			SkinnedMeshRenderer skin = avatar.GetComponent<SkinnedMeshRenderer>();
			int equipment = hero.Data.items.Count(i => i.item != null && ContentManager.Instance.Content.Slots[i.slotId].type <= Proto.Slot.Type.NECKLACE);
			Assert.True(equipment > 0);
			// Quads: the body's legs and torso, the face, the hair, then the equipment.
			int quads = 2 + 2 + equipment;
			Assert.Equal(quads * 4, skin.sharedMesh.vertexCount);
			Assert.Equal(skin.sharedMesh.vertexCount, skin.sharedMesh.boneWeights.Length);
			Assert.All(skin.sharedMesh.boneWeights, w => Assert.InRange(w.boneIndex0, 0, skin.bones.Length - 1));

			// The atlas: the body's 256 and the other parts' 128 squares packed into one texture; each
			// part's UVs span its own region.
			RenderTexture atlas = (RenderTexture)skin.sharedMaterial.mainTexture;
			Assert.Equal(512, atlas.width);
			Vector2[] uv = skin.sharedMesh.uv;
			var regions = Enumerable.Range(0, quads).Select(q => new Rect(uv[q * 4].x, uv[q * 4].y, uv[q * 4 + 3].x - uv[q * 4].x, uv[q * 4 + 3].y - uv[q * 4].y)).ToList();
			Assert.Equal(regions[0], regions[1]);
			Assert.Equal(256f / 512f, regions[0].width, 4);
			Assert.All(regions.Skip(2), r => Assert.Equal(128f / 512f, r.width, 4));
			for (int i = 1; i < quads; i++)
				for (int j = 1; j < i; j++)
					Assert.False(regions[i].xMin < regions[j].xMax && regions[j].xMin < regions[i].xMax && regions[i].yMin < regions[j].yMax && regions[j].yMin < regions[i].yMax, "parts " + j + " and " + i + " share atlas space");

			// A drag over no widget turns the hero round.
			Quaternion before = avatar.transform.rotation;
			Host.Game.Execute("swipe 100 300 500 300");
			Loop.Run(1f);
			Assert.True(((before * Vector3.forward) - (avatar.transform.rotation * Vector3.forward)).magnitude > 0.02f, "the avatar did not turn");
		}

		[Fact]
		public void DungeonFightersWearTheirAvatarsToTheFightMusic()
		{
			ItemsPlay.StartAtHome(_fixture);
			ItemsPlay.OpenMap();
			ItemsPlay.OpenEnterDialog(OldCrypt);
			ItemsPlay.Press("LocationEnterDialogContext.MainButtonPressed");
			ItemsPlay.Until(() => Application.loadedLevelName == SceneManager.DungeonLevel, "the dungeon scene did not load");

			// The hero in full (body, face, hair, equipment); the enemy, who names no face, hair or
			// equipment, in its archetype's body alone.
			DungeonCharacter[] fighters = null;
			ItemsPlay.Until(() => (fighters = UnityEngine.Object.FindObjectsOfType(typeof(DungeonCharacter)).Cast<DungeonCharacter>().ToArray()).Length == 2 && fighters.All(f => f.Avatar != null && f.Avatar.Loaded), "the fighters' avatars did not build", 30f);
			DungeonCharacter hero = fighters.Single(f => !f.IsEnemy);
			int equipment = hero.Model.Data.Data.items.Count(i => i.item != null && ContentManager.Instance.Content.Slots[i.slotId].type <= Proto.Slot.Type.NECKLACE);
			Assert.Equal((2 + 2 + equipment) * 4, hero.Avatar.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertexCount);
			Assert.Equal(2 * 4, fighters.Single(f => f.IsEnemy).Avatar.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertexCount);
			Assert.All(fighters, f => Assert.NotNull(f.Avatar.Rig.Animator));

			// The dungeon plays its fight music, and only that.
			AudioSource combat = GameObject.Find("Combat").GetComponent<AudioSource>();
			ItemsPlay.Until(() => combat.isPlaying && combat.volume > 0.99f, "no fight music");
			Assert.All(new[] { "Win", "Lose" }, track => Assert.False(GameObject.Find(track).GetComponent<AudioSource>().isPlaying));
		}

		/// <summary>The settings dialog, opened from the Home screen as a player does.</summary>
		static SettingsDialogContext OpenSettings()
		{
			Host.Game.Press("HomeScreenContext.Settings");
			Assert.True(Host.Game.IsVisible("SettingsDialogContext"), "no settings dialog");
			return (SettingsDialogContext)((SettingsDialogModel)DialogManager.Instance.Current).ViewModel.context;
		}

		[Fact]
		public void MusicAndSoundFollowTheSettings()
		{
			ItemsPlay.StartAtHome(_fixture);
			AudioSource home = GameObject.Find("Home").GetComponent<AudioSource>();
			Loop.Run(1f);
			Assert.True(home.isPlaying);
			Assert.Equal(1f, home.volume, 3);
			Assert.Equal(1f, AudioListener.volume);
			OpenSettings();
			try
			{
				// Music off fades the track out; sound off mutes everything, keeping the volume for later.
				Host.Game.Press("SettingsDialogContext.ToggleMusic");
				Loop.Run(1.5f);
				Assert.False(SettingsManager.Instance.Settings.Music);
				Assert.Equal(0f, home.volume, 3);
				AudioManager.Instance.SetVolume(0.5f);
				Host.Game.Press("SettingsDialogContext.ToggleSound");
				Assert.Equal(0f, AudioListener.volume);
				Host.Game.Press("SettingsDialogContext.ToggleSound");
				Assert.Equal(0.5f, AudioListener.volume);
				Host.Game.Press("SettingsDialogContext.ToggleMusic");
				Loop.Run(1f);
				Assert.Equal(1f, home.volume, 3);
			}
			finally
			{
				SettingsManager.Instance.ResetToDefault();
				AudioManager.Instance.SetVolume(1f);
			}

			// A track the scene does not hold plays nothing and leaves the others as they are.
			MusicManager.Instance.PlayTrack("Nothing");
			Loop.Run(1f);
			Assert.Equal(1f, home.volume, 3);
		}

		[Fact]
		public void QualityAndFramerateSettingsApply()
		{
			ItemsPlay.StartAtHome(_fixture);
			SettingsDialogContext settings = OpenSettings();
			try
			{
				// Auto: the detected level (no device in the detector's lists: the top one) and its rate.
				Assert.Equal(0, settings.Qualities.SelectedIndex);
				Assert.Equal(Quality.Level.VeryHigh, Quality.QualityManager.Instance.CurrentLevel);
				Assert.Equal(60, Application.targetFrameRate);
				settings.Qualities.SelectItem((int)Quality.Level.Low);
				Assert.Equal(Quality.Level.Low, Quality.QualityManager.Instance.CurrentLevel);
				Assert.Equal(30, Application.targetFrameRate);
				// A chosen framerate wins over the level's; automatic goes back to it.
				settings.Framerates.SelectItem(3);
				Assert.Equal(50, Application.targetFrameRate);
				settings.Framerates.SelectItem(0);
				Assert.Equal(30, Application.targetFrameRate);

				// The avatar's atlas follows the level: half size at Low.
				Host.Game.Execute("key Escape");
				Assert.Equal(256, EquipAvatar().GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture.width);
			}
			finally
			{
				SettingsManager.Instance.ResetToDefault();
			}
		}
	}
}
