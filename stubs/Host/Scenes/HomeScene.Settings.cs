// The host plays Unity's part: the Home scene's settings part: the dialogs of the Home screen's
// buttons and startup: settings, credits, profile (with the name change dialog) and the request to
// rate. The quality and framerate managers are in every scene (CommonScene.Visual.cs).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Settings()
		{
			SceneBuilder.Set(HomeScreen, "SettingsDialog", SceneBuilder.Dialog("SettingsDialog", "UI.SettingsDialogModel", "UI.SettingsDialogViewModel"));
			SceneBuilder.Set(HomeScreen, "CreditsDialog", SceneBuilder.Dialog("CreditsDialog", "UI.CreditsDialogModel", "UI.CreditsDialogViewModel"));
			SceneBuilder.Set(HomeScreen, "ProfileDialog", SceneBuilder.Dialog("ProfileDialog", new object[] { "UI.ProfileDialogModel", "UI.ProfileDialogViewModel" }, dialog =>
			{
				SceneBuilder.Set(dialog, "NameChangeDialog", SceneBuilder.Dialog("NameChangeDialog", "UI.NameChangeDialogModel", "UI.NameChangeDialogViewModel"));
				SceneBuilder.Set(dialog, "ProfileScrollView", SceneBuilder.ScrollView(dialog, "ProfileScrollView"));
			}));
			SceneBuilder.Set(HomeScreen, "RateDialog", SceneBuilder.Dialog("RateDialog", "UI.RateDialogModel", "UI.RateDialogViewModel"));
		}
	}
}
