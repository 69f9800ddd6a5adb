// The host plays Unity's part: what every scene holds, as the editor would have saved it: the main
// camera, NGUI's camera and the dialog manager (on its own panel, the dialog layer) with its alert
// prefab; the manager instantiates dialog prefabs under itself. CommonScene.Visual.cs adds the visual
// managers and the content's placeholder prefabs.
using UnityEngine;

namespace Host
{
	static partial class CommonScene
	{
		/// <summary>The scene's main camera, for the scenes that put their camera scripts on it.</summary>
		public static GameObject MainCamera { get; private set; }

		public static void Build()
		{
			MainCamera = SceneBuilder.MainCamera();
			SceneBuilder.UICamera();
			GameObject dialogs = SceneBuilder.Object("DialogManager", "UI.DialogManager", typeof(UIPanel));
			SceneBuilder.Set(dialogs, "AlertDialog", SceneBuilder.Dialog("AlertDialog", "UI.AlertDialogModel", "UI.AlertDialogViewModel"));
			Visual();
		}

		static partial void Visual();
	}
}
