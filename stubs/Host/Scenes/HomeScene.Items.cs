// The host plays Unity's part: the Home scene's items part: the Equip, Spells, Craft, Upgrade and
// Salvage screens with their item dialogs, and the item info dialog every area shows (the dungeon
// scene's Victory, Defeat and Dungeon screens use the same prefab: HomeScene.ItemInfoDialog()).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Items()
		{
			GameObject equip = SceneBuilder.Screen("EquipScreen", "UI.EquipScreenModel", "UI.EquipScreenViewModel");
			EquipAvatar(equip);
			SceneBuilder.Set(equip, "EquipSelectItemDialog", SelectItemDialog("EquipSelectItemDialog", "UI.EquipSelectItemDialogModel", "UI.EquipSelectItemDialogViewModel"));
			SceneBuilder.Set(equip, "AttributeTable", SceneBuilder.ViewChild(equip, "AttributeTable", typeof(UITable)).GetComponent<UITable>());

			GameObject skills = SceneBuilder.Screen("SkillsScreen", "UI.SkillsScreenModel", "UI.SkillsScreenViewModel", "UI.ItemRaritySounds");
			SceneBuilder.Set(skills, "ItemInfoDialog", ItemInfoDialog());
			SceneBuilder.Set(skills, "CurrencyDialog", CurrencyDialog());
			SceneBuilder.Set(skills, "SkillScrollView", SceneBuilder.ScrollView(skills, "SkillScrollView"));

			SceneBuilder.Screen("CraftScreen", "UI.CraftScreenModel", "UI.CraftScreenViewModel");

			GameObject upgrade = SceneBuilder.Screen("UpgradeScreen", "UI.UpgradeScreenModel", "UI.UpgradeScreenViewModel", "CurrencySounds", "UI.ItemAffinitySounds");
			SceneBuilder.Set(upgrade, "SelectItemDialog", SelectItemDialog("UpgradeSelectItemDialog", "UI.UpgradeSelectItemDialogModel", "UI.UpgradeSelectItemDialogViewModel"));
			SceneBuilder.Set(upgrade, "ItemInfoDialog", ItemInfoDialog());

			GameObject salvage = SceneBuilder.Screen("SalvageScreen", "UI.SalvageScreenModel", "UI.SalvageScreenViewModel", "CurrencySounds", "UI.ItemAffinitySounds");
			SceneBuilder.Set(salvage, "SelectItemDialog", SelectItemDialog("SalvageSelectItemDialog", "UI.SalvageSelectItemDialogModel", "UI.SalvageSelectItemDialogViewModel"));
		}

		/// <summary>The item card: its rarity, element and type sounds sit on the dialog.</summary>
		internal static GameObject ItemInfoDialog()
		{
			return SceneBuilder.Dialog("ItemInfoDialog", "UI.ItemInfoDialogModel", "UI.ItemInfoDialogViewModel", "UI.ItemRaritySounds", "UI.ItemAffinitySounds", "UI.ItemTypeSounds");
		}

		/// <summary>The "you got this amount" alert (rewards, spell points), with its currency sounds.</summary>
		internal static GameObject CurrencyDialog()
		{
			return SceneBuilder.Dialog("CurrencyDialog", "UI.CurrencyDialogModel", "UI.CurrencyDialogViewModel", "CurrencySounds");
		}

		/// <summary>An inventory picker: its item grid's scroll view in its view, the item card behind Details.</summary>
		static GameObject SelectItemDialog(string name, string model, string viewModel)
		{
			return SceneBuilder.Dialog(name, new object[] { model, viewModel }, dialog =>
			{
				SceneBuilder.Set(dialog, "ItemScrollView", SceneBuilder.ScrollView(dialog, "ItemScrollView"));
				SceneBuilder.Set(dialog, "ItemInfoDialog", ItemInfoDialog());
			});
		}
	}
}
