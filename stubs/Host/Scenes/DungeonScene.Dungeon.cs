// The host plays Unity's part: the dungeon scene's fight: the UI controller and the scene's managers,
// the dungeon manager, the camera rig on the main camera, the pop-up notifications (their controllers
// under a GUI root and their prefabs), the dungeon, countdown, victory, defeat, level-up and spells
// screens with the paused, item and upgrade-hint dialogs, and the prefabs of the content's dungeons,
// rooms, characters, skills and minimap icons (in Unity they are in the content bundle): a
// Dungeons.Dungeon, a Dungeons.DungeonRoom with its markers and walking path, a
// Dungeons.DungeonCharacter with its behaviours, sounds, effects and shadow, a Skills.SkillItem
// with a phase and an action for each of the skill's, and the minimap's enemy, loot and affinity
// icons.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	static partial class DungeonScene
	{
		/// <summary>A room's walking path runs along x from Start to End, through the Left marker's place.</summary>
		const float RoomHalfLength = 6f;

		static partial void Dungeon()
		{
			SceneBuilder.Object("UIController", "UI.UIController");
			foreach (string manager in new[] { "TimeManager", "AudioManager", "SwipeInput", "TouchInput", "FlashManager", "EnergyEffectController" })
				SceneBuilder.Object(manager, manager);
			SceneBuilder.Object("DungeonManager", "Dungeons.DungeonManager");
			// After the dungeon manager (script order): the story's sections are the ones at the location the dungeon manager takes at its start.
			SceneBuilder.Object("Stories.StoryManager", "Stories.StoryManager");
			CameraRig();
			Notifications();
			Screens();
			ContentPrefabs();
		}

		/// <summary>The camera follows the walk between rooms and frames the two fighters in combat, shaking on big hits.</summary>
		static void CameraRig()
		{
			GameObject camera = CommonScene.MainCamera;
			camera.AddComponent(SceneBuilder.FindType("CameraShake"));
			camera.AddComponent(SceneBuilder.FindType("CameraController"));
			camera.transform.position = new Vector3(0f, 2f, -8f);
			SceneBuilder.Set(camera, "CombatFocusPoint", SceneBuilder.Object("CombatFocusPoint").transform);
			SceneBuilder.Set(camera, "CombatMinOffset", new Vector3(0f, 1.5f, -4f));
			SceneBuilder.Set(camera, "CombatMaxOffset", new Vector3(0f, 2.5f, -8f));
			SceneBuilder.Set(camera, "FollowOffset", new Vector3(0f, 2f, -6f));
			SceneBuilder.Set(camera, "FollowLookat", new Vector3(0f, 1f, 2f));
		}

		/// <summary>Damage numbers and splashes by each side, the combat banner and the board's QTE prompts, under a GUI root.</summary>
		static void Notifications()
		{
			GameObject gui = SceneBuilder.Object("Notifications", typeof(UIRoot), typeof(UIPanel));
			GameObject manager = SceneBuilder.Object("NotificationManager", "NotificationManager");
			foreach (string controller in new[] { "AttackNotificationsLeft", "AttackNotificationsRight", "SplashNotificationsLeft", "SplashNotificationsRight", "CombatNotifications", "BoardNotifications" })
				SceneBuilder.Set(manager, controller, SceneBuilder.Child(gui, controller, "NotificationController").GetComponent(SceneBuilder.FindType("NotificationController")));
			SceneBuilder.Set(manager, "AttackNotification", AttackNotificationPrefab());
			SceneBuilder.Set(manager, "CombatNotification", NotificationPrefab("CombatNotification"));
			foreach (string kind in new[] { "Critical", "Stun", "Block", "Dodge", "Miss" })
				foreach (string side in new[] { "Left", "Right" })
					SceneBuilder.Set(manager, kind + "Notification" + side, NotificationPrefab(kind + "Notification" + side));
		}

		static void Screens()
		{
			SceneBuilder.Screen("LoadingScreen", "UI.LoadingScreenModel", "UI.LoadingScreenViewModel");

			// The view model first: the dungeon model reads its context when it wakes.
			GameObject dungeon = SceneBuilder.Screen("DungeonScreen", "UI.DungeonViewModel", "UI.DungeonModel");
			SceneBuilder.Set(dungeon, "AutoSlider", SceneBuilder.Child(dungeon.transform.Find("View").gameObject, "AutoSlider", typeof(UISlider)).GetComponent<UISlider>());
			SceneBuilder.Set(dungeon, "Rewards", RewardsPanel());
			SceneBuilder.Set(dungeon, "ItemInfoDialog", HomeScene.ItemInfoDialog());
			SceneBuilder.Set(dungeon, "PausedDialog", SceneBuilder.Dialog("PausedDialog", new object[] { "PausedDialogModel", "UI.PausedDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "CharacterAttributesScrollView", ScrollView(dialog, "CharacterAttributesScrollView"))));

			SceneBuilder.Screen("CountdownScreen", "UI.CountdownModel", "UI.CountdownViewModel");

			GameObject victory = SceneBuilder.Screen("VictoryScreen", "UI.VictoryModel", "UI.VictoryViewModel");
			SceneBuilder.Set(victory, "Rewards", RewardsPanel());
			SceneBuilder.Set(victory, "ItemInfoDialog", HomeScene.ItemInfoDialog());

			GameObject defeat = SceneBuilder.Screen("DefeatScreen", "UI.DefeatModel", "UI.DefeatViewModel");
			SceneBuilder.Set(defeat, "Rewards", RewardsPanel());
			SceneBuilder.Set(defeat, "ItemInfoDialog", HomeScene.ItemInfoDialog());
			SceneBuilder.Set(defeat, "UpgradeHintDialog", SceneBuilder.Dialog("UpgradeHintDialog", "UI.UpgradeHintDialogModel", "UI.UpgradeHintDialogViewModel"));

			GameObject levelUp = SceneBuilder.Screen("LevelUpScreen", "UI.LevelUpModel", "UI.LevelUpViewModel");
			SceneBuilder.Set(levelUp, "AttributeNotification", NotificationPrefab("AttributeNotification").GetComponent(SceneBuilder.FindType("Notification")));
			// Each hero's stat gains pop up in its own list in the view.
			foreach (string list in new[] { "Attributes1", "Attributes2", "Attributes3" })
				SceneBuilder.Set(levelUp, list, SceneBuilder.Child(levelUp.transform.Find("View").gameObject, list, "NotificationController").GetComponent(SceneBuilder.FindType("NotificationController")));

			GameObject skills = SceneBuilder.Screen("SkillsScreen", "UI.SkillsScreenModel", "UI.SkillsScreenViewModel", "UI.ItemRaritySounds");
			SceneBuilder.Set(skills, "ItemInfoDialog", HomeScene.ItemInfoDialog());
			SceneBuilder.Set(skills, "CurrencyDialog", HomeScene.CurrencyDialog());
			SceneBuilder.Set(skills, "SkillScrollView", ScrollView(skills, "SkillScrollView"));
		}

		/// <summary>The rewards panel the screens instantiate: its item grid's scroll view and the binding that shows the loot pack.</summary>
		static GameObject RewardsPanel()
		{
			GameObject panel = Prefab("RewardsPanel", typeof(UIPanel));
			Part(panel, "RewardScrollView", typeof(UIPanel), typeof(UIScrollView));
			Part(panel, "LootPack", typeof(PrefabBinding));
			return panel;
		}

		static UIScrollView ScrollView(GameObject owner, string name)
		{
			return SceneBuilder.Child(owner.transform.Find("View").gameObject, name, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		}

		/// <summary>
		/// The damage number: a style for each kind of result on either side (damage with a minus
		/// sign, heals with a plus, misses and dodges in brackets); the element colours none.
		/// </summary>
		static GameObject AttackNotificationPrefab()
		{
			GameObject prefab = NotificationPrefab("AttackNotification", "AttackNotification");
			Component attack = prefab.GetComponent(SceneBuilder.FindType("AttackNotification"));
			var configurations = (System.Collections.IList)attack.GetType().GetField("Configurations").FieldType.GetConstructor(Type.EmptyTypes).Invoke(null);
			foreach (CombatantNotificationType type in Enum.GetValues(typeof(CombatantNotificationType)))
				foreach (CombatantNotificationTargetType target in Enum.GetValues(typeof(CombatantNotificationTargetType)))
					configurations.Add(new TypeConfiguration
					{
						Type = type, TargetType = target, FontSize = type == CombatantNotificationType.CriticalHit ? 48 : 32,
						Color = type == CombatantNotificationType.Heal ? new Color(0f, 1f, 0f) : target == CombatantNotificationTargetType.Hero ? new Color(1f, 0f, 0f) : Color.white,
						TextDecoration = type == CombatantNotificationType.Heal ? CombatantNotificationTextDecoration.PositiveSign
							: type == CombatantNotificationType.Miss || type == CombatantNotificationType.Dodge ? CombatantNotificationTextDecoration.Brackets
							: CombatantNotificationTextDecoration.MinusSign,
					});
			attack.GetType().GetField("Configurations").SetValue(attack, configurations);
			EmptyList(attack, "ElementColors");
			return prefab;
		}

		/// <summary>An empty list in a list field (as Unity deserializes an empty one).</summary>
		static void EmptyList(Component c, string field)
		{
			System.Reflection.FieldInfo f = c.GetType().GetField(field);
			f.SetValue(c, Activator.CreateInstance(f.FieldType));
		}

		/// <summary>A pooled pop-up: its text label, and the components given.</summary>
		static GameObject NotificationPrefab(string name, params string[] components)
		{
			GameObject prefab = Prefab(name, new[] { "Notification", typeof(UILabel).FullName }.Concat(components).ToArray());
			SceneBuilder.Set(prefab, "TextLabel", prefab.GetComponent<UILabel>());
			return prefab;
		}

		/// <summary>
		/// The content's dungeon prefabs: each dungeon (a Dungeons.Dungeon), its rooms, and every
		/// character (the heroes' bodies and the enemies), over the visual placeholders.
		/// </summary>
		static void ContentPrefabs()
		{
			Service.Content content = Service.ContentManager.HasExistingInstance ? Service.ContentManager.Instance.Content : null;
			if (content == null)
				return;
			foreach (Proto.Dungeon dungeon in content.Data.dungeons)
			{
				Register(content.Path(dungeon.assetId), () => Prefab("Dungeon", "Dungeons.Dungeon"));
				foreach (Proto.DungeonRoom room in dungeon.rooms)
					Register(content.Path(room.assetId), RoomPrefab);
			}
			foreach (string path in ContentAssets.CharacterPaths(content))
				Register(path, () => CharacterPrefab(path.Substring(path.LastIndexOf('/') + 1)));
			foreach (Proto.ItemModel model in content.Data.items.Where(m => m.skill != null))
				Register(content.Path(model.assetId), () => SkillPrefab(model));
			ContentAssets.RegisterMinimaps(content);
		}

		/// <summary>
		/// A skill item (a spell, a potion, a strike): its Skill with a SkillPhase for each phase of
		/// the skill and a SkillAction for each action of the phase, by the content's names; a QTE
		/// action holds its QTE (passed by a tap) with the board pop-up that shows it. Its icon shows on
		/// the spell buttons.
		/// </summary>
		static GameObject SkillPrefab(Proto.ItemModel model)
		{
			GameObject item = Prefab(model.name, "Skills.SkillItem", typeof(ItemIcon));
			item.GetComponent<ItemIcon>().Icon = new Texture2D(64, 64) { name = model.name };
			SceneBuilder.Set(item, "Icon", item.GetComponent<ItemIcon>());
			GameObject skill = Part(item, "Skill", "Skills.Skill");
			SceneBuilder.Set(skill, "AttackGroup", HeroAvatars.AttackGroup);
			foreach (Proto.SkillPhase phase in model.skill.phases)
			{
				GameObject phaseObject = Part(skill, phase.name, "Skills.SkillPhase");
				foreach (Proto.SkillAction action in phase.actions)
				{
					GameObject actionObject = Part(phaseObject, action.name, "Skills.SkillAction");
					if (action.type != Proto.SkillAction.Type.QTE)
						continue;
					GameObject qte = Part(actionObject, "QTE", "QTETap");
					GameObject popup = Prefab("QTENotification", "Notification", "QTENotification");
					SceneBuilder.Set(popup, "Arrow", Part(popup, "Arrow").transform);
					SceneBuilder.Set(popup, "Circle", Part(popup, "Circle").transform);
					SceneBuilder.Set(qte, "NotificationTemplate", popup.GetComponent(SceneBuilder.FindType("QTENotification")));
				}
			}
			return item;
		}

		static readonly System.Collections.Generic.Dictionary<string, GameObject> s_ContentPrefabs = new System.Collections.Generic.Dictionary<string, GameObject>();

		/// <summary>Registers the prefab made once for the path (kept for the program's life, as the bundle's).</summary>
		static void Register(string path, Func<GameObject> make)
		{
			if (string.IsNullOrEmpty(path))
				return;
			GameObject prefab;
			if (!s_ContentPrefabs.TryGetValue(path, out prefab))
				s_ContentPrefabs[path] = prefab = make();
			UnityStubs.Assets.Register(path, prefab);
		}

		/// <summary>
		/// A room: its markers (Start and End at the ends of the path, Left and Right where the
		/// fighters stand; Left walks the path) and the path, a straight line along x.
		/// </summary>
		static GameObject RoomPrefab()
		{
			GameObject room = Prefab("Room", "Dungeons.DungeonRoom");
			GameObject markers = Part(room, "Markers");
			Part(markers, "Start").transform.localPosition = new Vector3(-RoomHalfLength, 0f, 0f);
			Part(markers, "End").transform.localPosition = new Vector3(RoomHalfLength, 0f, 0f);
			Part(markers, "Left", "Dungeons.BezierSplineFollower").transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			Part(markers, "Right").transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
			GameObject path = Part(room, "Path", "Dungeons.BezierSpline");
			SceneBuilder.Set(path, "Points", new[] { new Vector3(-RoomHalfLength, 0f, 0f), new Vector3(-RoomHalfLength / 3f, 0f, 0f), new Vector3(RoomHalfLength / 3f, 0f, 0f), new Vector3(RoomHalfLength, 0f, 0f) });
			return room;
		}

		/// <summary>
		/// A character: the visual placeholder (its avatar) with one archetype per gender holding
		/// the behaviours the fight plays (walk in, follow, challenge, idle, animate, move, win,
		/// die), its sounds and its effects, and a shadow.
		/// </summary>
		static GameObject CharacterPrefab(string name)
		{
			GameObject character = ContentAssets.Placeholder(name, typeof(Dungeons.DungeonCharacter));
			GameObject shadow = Prefab("Shadow", "Dungeons.DungeonCharacterShadow", typeof(MeshRenderer));
			GameObject shadowCamera = Part(shadow, "ShadowCamera", typeof(Camera), "CameraRenderShadow");
			SceneBuilder.Set(shadowCamera, "ShadowMaterial", new Material((Shader)null) { name = "Shadow" });
			SceneBuilder.Set(shadowCamera, "ShadowRenderer", shadow.GetComponent<MeshRenderer>());
			SceneBuilder.Set(character, "ShadowTemplate", shadow);
			SceneBuilder.Set(character, "ShadowSize", 0.5f);
			foreach (Proto.Gender gender in new[] { Proto.Gender.MALE, Proto.Gender.FEMALE })
			{
				GameObject archetype = Part(character, "Archetype" + gender, "DungeonCharacterArchetype");
				SceneBuilder.Set(archetype, "Gender", gender);
				SceneBuilder.Set(archetype, "Behavior", CharacterBehavior().GetComponent(SceneBuilder.FindType("DungeonCharacterBehavior")));
				SceneBuilder.Set(archetype, "Sounds", Prefab("Sounds", "RandomSoundList").GetComponent(SceneBuilder.FindType("RandomSoundList")));
				GameObject effects = Prefab("Effects", "CombatEffectList", "Dungeons.DungeonCharacterEffects");
				SceneBuilder.Set(effects, "Default", effects.GetComponent(SceneBuilder.FindType("CombatEffectList")));
				SceneBuilder.Set(effects, "Mirrored", effects.GetComponent(SceneBuilder.FindType("CombatEffectList")));
				SceneBuilder.Set(archetype, "Effects", effects.GetComponent(SceneBuilder.FindType("CombatEffectList")));
			}
			return character;
		}

		/// <summary>
		/// The behaviour tree of a character: each part a child the group collects, the timed ones
		/// playing the animation of their name.
		/// </summary>
		static GameObject CharacterBehavior()
		{
			GameObject root = Prefab("Behavior", "DungeonCharacterBehavior");
			Action<string, string> animation = (field, trigger) =>
			{
				GameObject part = Part(root, field, "AnimationBehavior");
				SceneBuilder.Set(part, "Trigger", trigger);
				SceneBuilder.Set(root, field, part.GetComponent(SceneBuilder.FindType("AnimationBehavior")));
			};
			animation("EnterBehavior", "Enter");
			animation("ChallengeBehavior", "Challenge");
			animation("VictoryBehavior", "Victory");
			animation("DieBehavior", "Die");
			animation("AnimateBehavior", null);
			SceneBuilder.Set(root, "FollowBehavior", Part(root, "FollowBehavior", "OriginSnapBehavior").GetComponent(SceneBuilder.FindType("OriginSnapBehavior")));
			// The base idle: status effects stack their IdleBehavior layers over it.
			animation("IdleBehavior", "Idle");
			GameObject footsteps = Part(root, "FootstepsBehavior", "FootstepsBehavior");
			SceneBuilder.Set(footsteps, "ActiveInGroup", false);
			foreach (string foot in new[] { "Left", "Right" })
				SceneBuilder.Set(footsteps, foot, Part(footsteps, foot, "EffectBehavior").GetComponent(SceneBuilder.FindType("EffectBehavior")));
			SceneBuilder.Set(root, "FootstepsBehavior", footsteps.GetComponent(SceneBuilder.FindType("FootstepsBehavior")));
			GameObject motion = Part(root, "MotionBehavior", "MotionBehavior");
			SceneBuilder.Set(motion, "ActiveInGroup", false);
			foreach (string state in new[] { "Advance", "Retreat", "Stopped" })
			{
				GameObject part = Part(motion, state + "Animation", "AnimationBehavior");
				SceneBuilder.Set(part, "Trigger", state);
				SceneBuilder.Set(motion, state + "Animation", part.GetComponent(SceneBuilder.FindType("AnimationBehavior")));
			}
			SceneBuilder.Set(root, "MotionBehavior", motion.GetComponent(SceneBuilder.FindType("MotionBehavior")));
			return root;
		}

		/// <summary>A prefab (outside the scene) holding the components (each a Type or a type name).</summary>
		static GameObject Prefab(string name, params object[] components)
		{
			GameObject prefab = UnityStubs.Assets.Prefab(name);
			Add(prefab, components);
			return prefab;
		}

		/// <summary>A child of a prefab holding the components.</summary>
		static GameObject Part(GameObject parent, string name, params object[] components)
		{
			GameObject go = Prefab(name, components);
			go.transform.parent = parent.transform;
			return go;
		}

		static void Add(GameObject go, object[] components)
		{
			foreach (object spec in components)
			{
				Type type = spec as Type ?? SceneBuilder.FindType((string)spec);
				if (type == null)
					Debug.LogWarning("DungeonScene: no component " + spec);
				else if (type != typeof(Transform))
					go.AddComponent(type);
			}
		}
	}
}
