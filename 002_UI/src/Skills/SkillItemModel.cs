/*
 * Pairs a content ItemModel with a SkillModel and loads the SkillItem prefab named by the item's
 * asset id. The task from Load completes with this same model once the prefab continuation has set
 * SkillItem, and SkillItem stays null until then.
 */
using Assets;
using Foundation;
using UnityEngine;

namespace Skills
{
	public class SkillItemModel
	{
		public Proto.ItemModel ItemModel;
		public SkillModel SkillModel;
		
		public SkillItemModel(Proto.ItemModel itemModel, SkillModel skillModel)
		{
			ItemModel = itemModel;
			SkillModel = skillModel;
		}
		
		public SkillItem SkillItem { get; private set; }
		
		public Task<SkillItemModel> Load()
		{
			return LoadSkillItemPrefab().ContinueWith(t => this);
		}

		private Task LoadSkillItemPrefab()
		{
			return AssetManager.LoadIdAs<SkillItem>(ItemModel.assetId)
				.ContinueWith(t => { SkillItem = t.Result; });
		}
	}
}
