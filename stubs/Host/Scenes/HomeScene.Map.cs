// The host plays Unity's part: the Home scene's map part: the map screen (its scroll view holding the
// zoomed root and the backdrop the region prefabs sit on) with the location info, enter, campaign,
// ally and potion dialogs, the town's camera rig and avatar under the town backdrop, and the map and
// region prefabs the content names with the dungeons' minimaps (in Unity they are in the content
// bundle: a Maps.Map, a Maps.MapRegion per region, a Dungeons.DungeonMinimap per dungeon).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Map()
		{
			GameObject map = SceneBuilder.Screen("MapScreen", "UI.MapScreenModel", "UI.MapScreenViewModel");
			UIScrollView scroll = SceneBuilder.ScrollView(map, "MapScrollView");
			GameObject root = SceneBuilder.Child(scroll.gameObject, "Root");
			SceneBuilder.Set(map, "ScrollView", scroll);
			SceneBuilder.Set(map, "Root", root);
			SceneBuilder.Set(map, "Backdrop", SceneBuilder.Child(root, "Backdrop"));
			SceneBuilder.Set(map, "ArenaSound", new AudioClip { name = "ArenaSound" });
			SceneBuilder.Set(map, "LocationInfoDialog", SceneBuilder.Dialog("LocationInfoDialog", new object[] { "UI.LocationInfoDialogModel", "UI.LocationInfoDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "MinimapScrollView", SceneBuilder.ScrollView(dialog, "MinimapScrollView"))));
			SceneBuilder.Set(map, "LocationCampaignDialog", SceneBuilder.Dialog("LocationCampaignDialog", "UI.LocationCampaignDialogModel", "UI.LocationCampaignDialogViewModel"));
			SceneBuilder.Set(map, "LocationEnterDialog", LocationEnterDialog());

			TownObjects();
			MapPrefabs();
		}

		/// <summary>Prepare a dungeon (the Ranked and Unranked screens show it too): the potion picker for its potion slots, the ally picker (viewing an ally's heroes in the character sheet), its sounds.</summary>
		static GameObject LocationEnterDialog()
		{
			return SceneBuilder.Dialog("LocationEnterDialog", new object[] { "UI.LocationEnterDialogModel", "UI.LocationEnterDialogViewModel" }, dialog =>
			{
				SceneBuilder.Set(dialog, "Name", "LocationEnterDialog");
				SceneBuilder.Set(dialog, "PotionSelectDialog", SelectItemDialog("PotionSelectDialog", "UI.EquipSelectItemDialogModel", "UI.EquipSelectItemDialogViewModel"));
				SceneBuilder.Set(dialog, "AllySelectDialog", SceneBuilder.Dialog("LocationAlliesDialog", new object[] { "UI.LocationAlliesDialogModel", "UI.LocationAlliesDialogViewModel" }, allies =>
				{
					SceneBuilder.Set(allies, "AlliesScrollView", SceneBuilder.ScrollView(allies, "AlliesScrollView"));
					SceneBuilder.Set(allies, "CharacterSelectDialog", CharacterSheetDialog());
				}));
				foreach (string sound in new[] { "ChangeCharacterSound", "PutSound", "RemoveSound" })
					SceneBuilder.Set(dialog, sound, new AudioClip { name = sound });
			});
		}

		/// <summary>
		/// Under the town backdrop: the camera rig (it flies to "&lt;State&gt;Camera" looking at
		/// "&lt;State&gt;CameraTarget" on each screen change, swaying its Sway child) and the hero
		/// avatar shown in Equip at "EquipAvatarTarget".
		/// </summary>
		static void TownObjects()
		{
			GameObject rig = SceneBuilder.Child(Town, "TownCamera", "TownCameraController");
			SceneBuilder.Set(rig, "Sway", SceneBuilder.Child(rig, "Sway").transform);
			float x = 0f;
			foreach (string state in new[] { "Home", "Equip", "Shop", "Craft", "Spells" })
			{
				SceneBuilder.Child(Town, state + "Camera").transform.position = new Vector3(x, 2f, -10f);
				SceneBuilder.Child(Town, state + "CameraTarget").transform.position = new Vector3(x, 1f, 0f);
				x += 5f;
			}
			SceneBuilder.Child(Town, "EquipAvatarTarget").transform.position = new Vector3(5f, 0f, 0f);
			SceneBuilder.Child(Town, "TownAvatar", "TownAvatarController");
		}

		/// <summary>
		/// The map's prefab (a Maps.Map) and each region's backdrop (a Maps.MapRegion) under the asset
		/// paths of the loaded content, as its bundle holds them.
		/// </summary>
		static void MapPrefabs()
		{
			Service.Content content = ContentAssets.Content;
			if (content == null || content.Data.map == null)
				return;
			ContentAssets.RegisterOver(content.Path(content.Data.map.assetId), name => SceneBuilder.Prefab(name, "Maps.Map"));
			foreach (Proto.MapRegion region in content.Data.map.regions)
				ContentAssets.RegisterOver(content.Path(region.assetId), name => SceneBuilder.Prefab(name, "Maps.MapRegion"));
			// The location info dialog shows each dungeon's minimap.
			ContentAssets.RegisterMinimaps(content);
		}
	}
}
