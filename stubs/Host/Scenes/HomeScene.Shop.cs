// The host plays Unity's part: the Home scene's shop part: the Shop and Gacha screens with the
// product and video dialogs, the purchase and reward managers (with the dialogs the rewards are
// revealed in), and the arena energy and shield dialogs the Ranked screen opens
// (HomeScene.ArenaEnergyDialog(), ArenaShieldDialog()), and the packs' box prefabs the gacha screen
// and the reward panels open. The currency dialogs of the status bar show the same video dialog:
// HomeScene.VideoDialog().
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Shop()
		{
			SceneBuilder.Object("PurchaseManager", "PurchaseManager", "CurrencySounds");
			GameObject rewards = SceneBuilder.Object("RewardManager", "RewardManager");
			SceneBuilder.Set(rewards, "ItemInfoDialog", ItemInfoDialog());
			SceneBuilder.Set(rewards, "CurrencyDialog", CurrencyDialog());
			SceneBuilder.Set(rewards, "ShieldRewardDialog", SceneBuilder.Dialog("ShieldRewardDialog", "UI.ShieldRewardDialogModel", "UI.ShieldRewardDialogViewModel"));

			GameObject shop = SceneBuilder.Screen("ShopScreen", "UI.ShopScreenModel", "UI.ShopScreenViewModel");
			SceneBuilder.Set(shop, "ProductDialog", SceneBuilder.Dialog("ProductDialog", new object[] { "UI.ProductDialogModel", "UI.ProductDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "ProductScrollView", SceneBuilder.ScrollView(dialog, "ProductScrollView"))));
			SceneBuilder.Set(shop, "VideoDialog", VideoDialog());

			GameObject gacha = SceneBuilder.Screen("GachaScreen", "UI.GachaScreenModel", "UI.GachaScreenViewModel", "CurrencySounds");
			GameObject box = SceneBuilder.ViewChild(gacha, "Box", typeof(PrefabBinding));
			box.GetComponent<PrefabBinding>().Path = "Pack.Prefab";
			SceneBuilder.Set(gacha, "BoxBinding", box.GetComponent<PrefabBinding>());
			PackPrefabs();
		}

		/// <summary>Each pack's prefab, under its asset path of the loaded content: a box with its lock (a GachaBox), closed and open.</summary>
		static void PackPrefabs()
		{
			Service.Content content = ContentAssets.Content;
			if (content == null)
				return;
			foreach (Proto.Pack pack in content.Data.packs)
				ContentAssets.RegisterOver(content.Path(pack.assetId), name =>
				{
					GameObject prefab = SceneBuilder.Prefab(name);
					UI.GachaBox box = prefab.AddComponent<UI.GachaBox>();
					box.ClosedObject = SceneBuilder.Part(prefab, "Closed");
					box.OpenObject = SceneBuilder.Part(prefab, "Open");
					return prefab;
				});
		}

		/// <summary>"Watch a video for this currency?"</summary>
		internal static GameObject VideoDialog()
		{
			return SceneBuilder.Dialog("VideoDialog", "UI.VideoDialogModel", "UI.VideoDialogViewModel");
		}

		/// <summary>Buy (or watch for) arena energy; its Watch button shows the video dialog.</summary>
		internal static GameObject ArenaEnergyDialog()
		{
			return SceneBuilder.Dialog("ArenaEnergyDialog", new object[] { "UI.ArenaEnergyDialogModel", "UI.ArenaEnergyDialogViewModel" }, dialog =>
				SceneBuilder.Set(dialog, "VideoDialog", VideoDialog()));
		}

		/// <summary>Buy an arena shield.</summary>
		internal static GameObject ArenaShieldDialog()
		{
			return SceneBuilder.Dialog("ArenaShieldDialog", "UI.ArenaShieldDialogModel", "UI.ArenaShieldDialogViewModel");
		}
	}
}
