// The host plays Unity's part: the Home scene's hub part: the nav bar and the status bar with the
// currency dialogs a tap on a balance opens (rating, scrolls, coins, emeralds; each with the video
// dialog of its Watch button).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Hub()
		{
			SceneBuilder.Screen("NavBar", "UI.NavBarModel", "UI.NavBarViewModel");
			GameObject status = SceneBuilder.Screen("StatusBar", "UI.StatusBarModel", "UI.StatusBarViewModel");
			foreach (string currency in new[] { "Rating", "Scrolls", "Coins", "Emeralds" })
			{
				string name = currency + "Dialog";
				SceneBuilder.Set(status, name, SceneBuilder.Dialog(name, new object[] { "UI." + name + "Model", "UI." + name + "ViewModel" }, dialog =>
					SceneBuilder.Set(dialog, "VideoDialog", VideoDialog())));
			}
		}
	}
}
