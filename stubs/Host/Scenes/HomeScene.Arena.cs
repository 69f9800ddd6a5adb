// The host plays Unity's part: the Home scene's arena part: the Arena hub and the Ranked and
// Unranked screens (their lists' scroll views and tables) with the dialogs they open: entering the
// arena location, arena energy and shield, a player's heroes, a league's info; the hub's card
// backdrops are in the content bundle.
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Arena()
		{
			SceneBuilder.Screen("ArenaScreen", "UI.ArenaScreenModel", "UI.ArenaScreenViewModel");
			ArenaBackdrops();

			GameObject ranked = SceneBuilder.Screen("RankedScreen", "UI.RankedScreenModel", "UI.RankedScreenViewModel");
			SceneBuilder.Set(ranked, "LocationEnterDialog", LocationEnterDialog());
			SceneBuilder.Set(ranked, "ArenaEnergyDialog", ArenaEnergyDialog());
			SceneBuilder.Set(ranked, "ArenaShieldDialog", ArenaShieldDialog());
			SceneBuilder.Set(ranked, "CharacterSelectDialog", CharacterSheetDialog());
			SceneBuilder.Set(ranked, "LeagueInfoDialog", SceneBuilder.Dialog("LeagueInfoDialog", "UI.LeagueInfoDialogModel", "UI.LeagueInfoDialogViewModel"));
			foreach (string list in new[] { "Leagues", "Leaderboard", "Results" })
				ScrollingTable(ranked, list);

			GameObject unranked = SceneBuilder.Screen("UnrankedScreen", "UI.UnrankedScreenModel", "UI.UnrankedScreenViewModel");
			SceneBuilder.Set(unranked, "LocationEnterDialog", LocationEnterDialog());
			SceneBuilder.Set(unranked, "CharacterSelectDialog", CharacterSheetDialog());
			ScrollingTable(unranked, "Opponents");
			SceneBuilder.Set(unranked, "LeaderboardScrollView", SceneBuilder.ScrollView(unranked, "LeaderboardScrollView"));
			SceneBuilder.Set(unranked, "ResultsScrollView", SceneBuilder.ScrollView(unranked, "ResultsScrollView"));
		}

		/// <summary>The arena hub's card backdrops (an ItemIcon each) under the paths the content names, or the code's defaults.</summary>
		static void ArenaBackdrops()
		{
			if (ContentAssets.Content == null)
				return;
			foreach (string card in new[] { "Leaders", "Ranked", "Unranked", "ComingSoon" })
				ContentAssets.Register(Service.ContentManager.GetStringConstant("ARENA_" + card.ToUpperInvariant() + "_BACKDROP", "Arena/Prefabs/ArenaButton" + card + ".prefab"), typeof(ItemIcon));
		}

		/// <summary>A list of the screen's view: "&lt;list&gt;ScrollView" holding the "&lt;list&gt;Table" that lays its rows out.</summary>
		static void ScrollingTable(GameObject screen, string list)
		{
			UIScrollView scroll = SceneBuilder.ScrollView(screen, list + "ScrollView");
			SceneBuilder.Set(screen, list + "ScrollView", scroll);
			SceneBuilder.Set(screen, list + "Table", SceneBuilder.Child(scroll.gameObject, list + "Table", typeof(UITable)).GetComponent<UITable>());
		}
	}
}
