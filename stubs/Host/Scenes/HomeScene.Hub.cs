// The host plays Unity's part: the Home scene's hub part: the nav bar and the status bar (with the
// currency dialogs it opens, when they are built).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Hub()
		{
			SceneBuilder.Screen("NavBar", "UI.NavBarModel", "UI.NavBarViewModel");
			SceneBuilder.Screen("StatusBar", "UI.StatusBarModel", "UI.StatusBarViewModel");
		}
	}
}
