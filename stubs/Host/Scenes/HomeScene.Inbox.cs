// The host plays Unity's part: the Home scene's inbox part: the Inbox screen (its gifts and messages
// lists) with the message and login reward dialogs (the reward grid, and the plain widget prefabs
// that pop up over a selected reward), which the Home screen also shows at startup.
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Inbox()
		{
			GameObject message = SceneBuilder.Dialog("MessageDialog", new object[] { "UI.MessageDialogModel", "UI.MessageDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "ScrollView", SceneBuilder.ScrollView(dialog, "ScrollView")));
			GameObject loginRewards = SceneBuilder.Dialog("LoginRewardDialog", new object[] { "UI.LoginRewardDialogModel", "UI.LoginRewardDialogViewModel" }, dialog =>
			{
				UIScrollView scroll = SceneBuilder.ScrollView(dialog, "RewardsScrollView");
				UIGrid grid = SceneBuilder.Child(scroll.gameObject, "RewardsGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				grid.maxPerLine = 7;
				grid.cellHeight = 160f;
				SceneBuilder.Set(dialog, "RewardsScrollView", scroll);
				SceneBuilder.Set(dialog, "RewardsGrid", grid);
				SceneBuilder.Set(dialog, "ItemPopupPrefab", UnityStubs.Assets.Prefab("LoginRewardItemPopup"));
				SceneBuilder.Set(dialog, "EntryPopupPrefab", UnityStubs.Assets.Prefab("LoginRewardEntryPopup"));
			});
			SceneBuilder.Set(HomeScreen, "MessageDialog", message);
			SceneBuilder.Set(HomeScreen, "LoginRewardsDialog", loginRewards);

			GameObject inbox = SceneBuilder.Screen("InboxScreen", "UI.InboxScreenModel", "UI.InboxScreenViewModel");
			SceneBuilder.Set(inbox, "MessageDialog", message);
			SceneBuilder.Set(inbox, "LoginRewardsDialog", loginRewards);
			SceneBuilder.Set(inbox, "MessagesScrollView", SceneBuilder.ScrollView(inbox, "MessagesScrollView"));
			SceneBuilder.Set(inbox, "GiftsScrollView", SceneBuilder.ScrollView(inbox, "GiftsScrollView"));
		}
	}
}
