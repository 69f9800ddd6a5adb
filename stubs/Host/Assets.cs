// The host plays Unity's part: the content bundle's prefabs. Unity builds the bundle from prefabs made
// in its editor; here each asset path of the loaded content gets a placeholder prefab, registered with
// UnityStubs.Assets so that the blank bundle holds it. A placeholder carries the component its loader
// asks for, known by the content field that names the path: an item model's prefab an AvatarItem (a
// spell's a SkillItem), icons (items, leagues, achievements) an ItemIcon with a texture, a hero's
// face and hair an AvatarItem, characters (the rest of "Characters/...": the enemies and the heroes'
// bodies, see CharacterPaths) a DungeonCharacter with its avatar; any other path (packs, products,
// the map, dungeons) a blank GameObject. A path another part of the host registered keeps its
// prefab, and a part that needs a richer prefab registers its own over this one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class ContentAssets
	{
		/// <summary>The folder of character prefabs (DungeonCharacter with an Avatar child).</summary>
		public const string CharacterFolder = "Characters/";

		static readonly Dictionary<string, GameObject> s_Made = new Dictionary<string, GameObject>();

		/// <summary>The content the game has loaded; null before it is in.</summary>
		public static Service.Content Content
		{
			get { return Service.ContentManager.HasExistingInstance ? Service.ContentManager.Instance.Content : null; }
		}

		/// <summary>Registers a placeholder for every asset path of the loaded content that has no asset yet; nothing before the content is in.</summary>
		public static void RegisterLoaded()
		{
			Service.Content content = Content;
			if (content == null)
				return;
			Proto.Content data = content.Data;
			foreach (Proto.ItemModel model in data.items)
			{
				Type kind = model.type == Proto.ItemModel.Type.SKILL ? typeof(Skills.SkillItem) : typeof(global::Avatars.AvatarItem);
				Register(content.Path(model.assetId), kind);
				Register(content.Path(model.iconAssetId), typeof(ItemIcon));
				foreach (Proto.ItemModelRarity rarity in model.rarities)
				{
					Register(content.Path(rarity.assetId), kind);
					Register(content.Path(rarity.iconAssetId), typeof(ItemIcon));
				}
			}
			foreach (Proto.CharacterOptions options in data.characterOptions)
				foreach (int id in options.faceAssetIds.Concat(options.hairAssetIds))
					Register(content.Path(id), typeof(global::Avatars.AvatarItem));
			foreach (Proto.League league in data.leagues)
				Register(content.Path(league.assetId), typeof(ItemIcon));
			foreach (Proto.Achievement achievement in data.achievements)
			{
				Register(content.Path(achievement.iconAssetId), typeof(ItemIcon));
				Register(content.Path(achievement.rewardIconAssetId), typeof(ItemIcon));
			}
			foreach (string path in CharacterPaths(content))
				Register(path, typeof(Dungeons.DungeonCharacter));
			foreach (Proto.Asset asset in data.assets)
				Register(asset.path, typeof(GameObject));
		}

		/// <summary>The character prefabs' paths: those in the character folder that are not a hero's face or hair (the heroes' bodies, the enemies).</summary>
		public static IEnumerable<string> CharacterPaths(Service.Content content)
		{
			HashSet<int> heads = new HashSet<int>(content.Data.characterOptions.SelectMany(o => o.faceAssetIds.Concat(o.hairAssetIds)));
			return content.Data.assets.Where(a => a.path.StartsWith(CharacterFolder, StringComparison.Ordinal) && !heads.Contains(a.id)).Select(a => a.path);
		}

		/// <summary>Registers the placeholder of that kind (a component type, or GameObject for a blank one) under the path, unless the path has an asset.</summary>
		public static void Register(string path, Type kind)
		{
			if (string.IsNullOrEmpty(path) || UnityStubs.Assets.IsRegistered(path))
				return;
			UnityStubs.Assets.Register(path, Placeholder(path.Substring(path.LastIndexOf('/') + 1), kind));
		}

		/// <summary>Registers under the path (none when empty), over any placeholder, the prefab make builds from the path's last part: made once and kept for the program's life, as the bundle's are.</summary>
		public static void RegisterOver(string path, Func<string, GameObject> make)
		{
			if (string.IsNullOrEmpty(path))
				return;
			GameObject prefab;
			if (!s_Made.TryGetValue(path, out prefab))
				s_Made[path] = prefab = make(path.Substring(path.LastIndexOf('/') + 1));
			UnityStubs.Assets.Register(path, prefab);
		}

		/// <summary>
		/// The minimaps, for the dungeon's minimap and the location info dialog's: each dungeon's (a
		/// Dungeons.DungeonMinimap), a tile per room beside the room's asset (its markers: where it starts,
		/// its middle, where the next room joins, and the open and closed caps of both ends), and the
		/// icons: each character's (an enemy or a hero's body, as an arena opponent) and loot pack's
		/// beside its asset, each element's affinity.
		/// </summary>
		public static void RegisterMinimaps(Service.Content content)
		{
			foreach (Proto.Dungeon dungeon in content.Data.dungeons)
			{
				RegisterOver(content.Path(dungeon.mapId), name => SceneBuilder.Prefab(name, "Dungeons.DungeonMinimap"));
				foreach (Proto.DungeonRoom room in dungeon.rooms)
					RegisterOver(Dungeons.DungeonRoomModel.MinimapPath(room.assetId), MinimapRoomPrefab);
			}
			foreach (string path in CharacterPaths(content))
				RegisterOver(path + "Minimap", name => SceneBuilder.Prefab(name, "Dungeons.DungeonMinimapEnemy"));
			foreach (Proto.Pack pack in content.Data.packs)
				RegisterOver(Dungeons.DungeonRoomModel.MinimapPath(pack.assetId), name => SceneBuilder.Prefab(name, "Dungeons.DungeonMinimapLoot"));
			foreach (Proto.Element element in Enum.GetValues(typeof(Proto.Element)))
				RegisterOver(Dungeons.DungeonEnemyModel.AffinityPath + element, name => SceneBuilder.Prefab(name, "Dungeons.DungeonMinimapAffinity"));
		}

		/// <summary>A room's minimap tile.</summary>
		static GameObject MinimapRoomPrefab(string name)
		{
			GameObject tile = SceneBuilder.Prefab(name, "Dungeons.DungeonMinimapRoom");
			GameObject markers = SceneBuilder.Part(tile, "Markers");
			SceneBuilder.Part(markers, "Start");
			SceneBuilder.Part(markers, "Center");
			SceneBuilder.Part(markers, "End").transform.localPosition = new Vector3(0f, 100f, 0f);
			foreach (string cap in new[] { "Open", "Closed" })
			{
				GameObject ends = SceneBuilder.Part(tile, cap);
				SceneBuilder.Part(ends, "Start");
				SceneBuilder.Part(ends, "End");
			}
			return tile;
		}

		/// <summary>A prefab named name holding the component kind and what that component needs to work.</summary>
		public static GameObject Placeholder(string name, Type kind)
		{
			GameObject prefab = UnityStubs.Assets.Prefab(name);
			if (kind == typeof(GameObject))
				return prefab;
			if (kind == typeof(Dungeons.DungeonCharacter))
			{
				// The character registers its audio source with the AudioManager when it wakes.
				prefab.AddComponent<AudioSource>();
				prefab.AddComponent<Dungeons.DungeonCharacter>();
				HeroAvatars.AddAvatar(SceneBuilder.Part(prefab, "Avatar"));
				return prefab;
			}
			Component component = prefab.AddComponent(kind);
			if (component is ItemIcon)
				((ItemIcon)component).Icon = new Texture2D(64, 64) { name = name };
			else if (component is global::Avatars.AvatarItem)
				HeroAvatars.ItemPart(prefab, name);
			else if (component is Skills.SkillItem)
				SceneBuilder.Part(prefab, "Skill", typeof(Skills.Skill)).GetComponent<Skills.Skill>().AttackGroup = HeroAvatars.AttackGroup;
			return prefab;
		}
	}
}
