// The host plays Unity's part: the dungeon scene's story part: the story overlay with its pages and
// images (HomeScene.StoryOverlay), the hero-creation screen with the hero list it picks the new
// hero in (CharacterManager), and the story target on the dungeon
// screen's auto-play button that a story step points at ("DungeonAuto").
using UI;
using UnityEngine;

namespace Host
{
	static partial class DungeonScene
	{
		/// <summary>Where the auto-play button sits on the dungeon screen, and its size.</summary>
		static readonly Vector3 AutoButtonPosition = new Vector3(260f, -420f, 0f);
		const int AutoButtonSize = 120;

		static partial void Story()
		{
			HomeScene.StoryOverlay();
			// Hero creation selects the new hero among the player's heroes (the manager outlives the scene; a
			// copy in a scene where it is already alive goes).
			SceneBuilder.Object("CharacterManager", "CharacterManager");
			SceneBuilder.Screen("CharacterScreen", "UI.CharacterModel", "UI.CharacterViewModel");

			GameObject dungeon = SceneBuilder.Root("DungeonScreen");
			if (dungeon == null)
				return;
			GameObject auto = SceneBuilder.ViewChild(dungeon, "AutoButton", typeof(UIWidget), typeof(StoryUITarget));
			auto.transform.localPosition = AutoButtonPosition;
			UIWidget widget = auto.GetComponent<UIWidget>();
			widget.width = AutoButtonSize;
			widget.height = AutoButtonSize;
			auto.GetComponent<StoryUITarget>().Name = "DungeonAuto";
		}
	}
}
