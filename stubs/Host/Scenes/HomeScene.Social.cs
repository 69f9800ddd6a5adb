// The host plays Unity's part: the Home scene's social part: the Friends, Quests and Leaders screens
// (their lists' scroll views) and the character sheet a tap on another player opens
// (HomeScene.CharacterSheetDialog(): the same "CharacterSelectDialog" prefab the map's ally picker
// shows, with the item card behind a slot).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Social()
		{
			GameObject friends = SceneBuilder.Screen("FriendsScreen", "UI.FriendsScreenModel", "UI.FriendsScreenViewModel");
			SceneBuilder.Set(friends, "CharacterSelectDialog", CharacterSheetDialog());
			SceneBuilder.Set(friends, "AlliesScrollView", SceneBuilder.ScrollView(friends, "AlliesScrollView"));
			SceneBuilder.Set(friends, "RequestsScrollView", SceneBuilder.ScrollView(friends, "RequestsScrollView"));

			GameObject quests = SceneBuilder.Screen("QuestsScreen", "UI.QuestsScreenModel", "UI.QuestsScreenViewModel");
			SceneBuilder.Set(quests, "QuestsScrollView", SceneBuilder.ScrollView(quests, "QuestsScrollView"));
			SceneBuilder.Set(quests, "AchievementsScrollView", SceneBuilder.ScrollView(quests, "AchievementsScrollView"));

			GameObject leaders = SceneBuilder.Screen("LeadersScreen", "UI.LeadersScreenModel", "UI.LeadersScreenViewModel");
			SceneBuilder.Set(leaders, "CharacterSelectDialog", CharacterSheetDialog());
			SceneBuilder.Set(leaders, "TopRankedScrollView", SceneBuilder.ScrollView(leaders, "TopRankedScrollView"));
			SceneBuilder.Set(leaders, "TopRatedScrollView", SceneBuilder.ScrollView(leaders, "TopRatedScrollView"));
		}

		/// <summary>Another player's heroes, read only: the item card behind a slot, the sound of a hero change.</summary>
		static GameObject CharacterSheetDialog()
		{
			return SceneBuilder.Dialog("CharacterSelectDialog", new object[] { "UI.CharacterSelectDialogModel", "UI.CharacterSelectDialogViewModel" }, sheet =>
			{
				SceneBuilder.Set(sheet, "ItemInfoDialog", ItemInfoDialog());
				SceneBuilder.Set(sheet, "SelectCharacterSound", new AudioClip { name = "SelectCharacterSound" });
			});
		}
	}
}
