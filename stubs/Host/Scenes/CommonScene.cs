// The host plays Unity's part: what every scene holds, as the editor would have saved it: the main
// camera, NGUI's camera and the dialog manager (on its own panel, the dialog layer) with its alert
// prefab; the manager instantiates dialog prefabs under itself.
using UnityEngine;

namespace Host
{
	static class CommonScene
	{
		public static void Build()
		{
			SceneBuilder.MainCamera();
			SceneBuilder.UICamera();
			GameObject dialogs = SceneBuilder.Object("DialogManager", "UI.DialogManager", typeof(UIPanel));
			SceneBuilder.Set(dialogs, "AlertDialog", SceneBuilder.Dialog("AlertDialog", "UI.AlertDialogModel", "UI.AlertDialogViewModel"));
		}
	}
}
