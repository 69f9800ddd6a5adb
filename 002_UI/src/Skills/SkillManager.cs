/*
 * Auto-created singleton that caches one pooled, inactive SkillItem per item id. Load waits for
 * the content manager, builds a SkillItemModel from the content item models, loads the prefab, and
 * then creates and stores the instance. The lookup methods walk from item id to Skill, then to a
 * phase by name, then to an action by name. Every lookup indexes the cache directly, so it throws
 * for an item that is not loaded yet.
 */
using Foundation;
using Proto;
using Service;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{
	public class SkillManager : AutoSingleton<SkillManager>
	{
		private Dictionary<int, SkillItem> skillItems = new Dictionary<int, SkillItem>();

		public Task<SkillItemModel> Load(SkillModel skillModel)
		{
			if (skillItems.ContainsKey(skillModel.ItemId))
			{
				// An item that is already cached skips content access and prefab loading entirely;
				// its stored model is wrapped in a new Task.
				return new Task<SkillItemModel>(skillItems[skillModel.ItemId].Model);
			}

			// Unwrap flattens the nested task produced by the prefab load, so the final
			// continuation receives the loaded SkillItemModel itself.
			return Foundation.TaskExtensions.Unwrap(PersistentSingleton<ContentManager>.Instance.WhenReady()
				.ContinueWith<SkillItemModel>(t => { return CreateModel(skillModel); })
				.ContinueWith<Task<SkillItemModel>>(t => { return t.Result.Load(); }))
				.ContinueWith(t => 
			{ 
				CreateInstance(t.Result);
				return t.Result; 
			});
		}

		public SkillItem GetSkillItem(int itemId)
		{
			return skillItems[itemId];
		}

		public Skill GetSkill(int itemId)
		{
			SkillItem item = GetSkillItem(itemId);
			return item.Skill;
		}

		public Skill GetSkill(SkillModel model)
		{
			return GetSkill(model.ItemId);
		}

		public SkillPhase GetPhase(SkillPhaseModel model)
		{
			Skill skill = GetSkill(model.SkillModel);
			return skill.GetPhase(model.Name);
		}
		
		public SkillAction GetAction(SkillActionModel model)
		{
			SkillPhase phase = GetPhase(model.PhaseModel);
			return phase.GetAction(model.Name);
		}
		
		public SkillAction GetDeferredAction(SkillActionModel model)
		{
			SkillPhase phase = GetPhase(model.PhaseModel);
			return phase.GetDeferredAction(model.Name);
		}
		
		private SkillItemModel CreateModel(SkillModel skillModel)
		{
            int itemId = skillModel.ItemId;
			ItemModel itemModel = PersistentSingleton<ContentManager>.Instance.Content.ItemModels[itemId];
			return new SkillItemModel(itemModel, skillModel);
		}

		private void CreateInstance(SkillItemModel model)
		{
			// Two Loads for one item that both start before either finishes both reach this point.
			// The first to finish is stored, and the later ones return here.
			if (skillItems.ContainsKey(model.ItemModel.id))
			{
				return;
			}

			// The pooled copy is initialized and then deactivated, so it stays in the cache
			// without being shown.
			SkillItem skillItem = Singleton<ObjectPool>.Instance.GetObjectWithComponent<SkillItem>(model.SkillItem, true, true, null);
			skillItem.Initialize(model);
			skillItems.Add(model.ItemModel.id, skillItem);
			skillItem.gameObject.SetActive(false);
		}
	}
}
