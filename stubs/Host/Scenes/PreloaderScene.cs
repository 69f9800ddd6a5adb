// The host plays Unity's part: the Preloader scene (level 0) as the editor would have saved it: the
// preloader screen with its terms-of-service dialog prefab.
using UnityEngine;

namespace Host
{
	static class PreloaderScene
	{
		public static void Build()
		{
			CommonScene.Build();
			GameObject preloader = SceneBuilder.Screen("Preloader", "UI.PreloaderModel", "UI.PreloaderViewModel");
			SceneBuilder.Set(preloader, "TermsOfServiceDialog", TermsOfServiceDialog());
		}

		/// <summary>The terms dialog: its text label (the links under a tap) sits in its view.</summary>
		static GameObject TermsOfServiceDialog()
		{
			return SceneBuilder.Dialog("PreloaderTOSDialog", new object[] { "UI.PreloaderTOSDialogModel", "UI.PreloaderTOSDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "TosLabel", SceneBuilder.ViewChild(dialog, "TosLabel", typeof(UILabel)).GetComponent<UILabel>()));
		}
	}
}
