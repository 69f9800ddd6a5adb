// The host plays Unity's part: the Home scene (the menus over the town backdrop) as the editor would
// have saved it. Core() holds what the start needs; each area adds its screens, dialogs and managers
// in its own file by implementing its partial method (HomeScene.Hub.cs: static partial void Hub() {...}).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		/// <summary>The Home screen object, for the areas that give it their dialog prefabs (its Settings, Credits and Profile dialogs).</summary>
		static GameObject HomeScreen;

		/// <summary>The town backdrop (hidden on the map and a few other screens), for the areas that put their town objects under it.</summary>
		static GameObject Town;

		public static void Build()
		{
			CommonScene.Build();
			Core();
			Hub();
			Inbox();
			Items();
			Shop();
			Map();
			// The Arena hub before the Leaders screen (Social): on the state change the hub drops its
			// back handler before Leaders adds its own, which the UI controller keeps one of.
			Arena();
			Social();
			Settings();
			Story();
			Visual();
		}

		/// <summary>The UI controller first (the screens read it from Awake and Start), the scene's managers, then the start screens.</summary>
		static void Core()
		{
			SceneBuilder.Object("UIController", "UI.UIController");
			foreach (string manager in new[] { "TimeManager", "AudioManager", "SwipeInput", "TouchInput", "Stories.StoryManager" })
				SceneBuilder.Object(manager, manager);
			Town = SceneBuilder.Object("Town", "TownSceneController");
			SceneBuilder.Screen("Connecting", "UI.ConnectingModel", "UI.ConnectingViewModel");
			SceneBuilder.Screen("LoadingScreen", "UI.LoadingScreenModel", "UI.LoadingScreenViewModel");
			SceneBuilder.Screen("Dimmer", "UI.DimmerModel", "UI.DimmerViewModel");
			HomeScreen = SceneBuilder.Screen("HomeScreen", "UI.HomeScreenModel", "UI.HomeScreenViewModel");
			SceneBuilder.Screen("HomeNav", "UI.HomeNavModel", "UI.HomeNavViewModel");
		}

		static partial void Hub();
		static partial void Inbox();
		static partial void Social();
		static partial void Items();
		static partial void Shop();
		static partial void Map();
		static partial void Arena();
		static partial void Settings();
		static partial void Story();
		static partial void Visual();
	}
}
