/*
 * Loads every skill a dungeon character can use through SkillManager: its AI skills, its weak,
 * medium and strong melee skills, and the skills in its equipped containers. Each container state
 * is wrapped in a SkillContainer and indexed by slot. Load gathers all load tasks, then marks the
 * set Loaded and raises LoadedEvent once they finish, or at once when there is nothing to load.
 * Containers exist as soon as Load returns, before their skills have finished loading.
 * RegisterCharacter passes the character on to every container.
 */
using Assets;
using Dungeons;
using Foundation;
using Proto;
using System;
using System.Collections.Generic;
using UnityEngine;
using DungeonCharacter = Dungeons.DungeonCharacter;

namespace Skills
{
	using Slot = Proto.Slot;

	public class EquippedSkills
	{
		public delegate void EquippedSkillsEventHandler(EquippedSkills skills);

		/// <summary>
		/// Holds one container per slot, so two states for the same slot make Dictionary.Add throw.
		/// </summary>
		private Dictionary<Slot.Type, SkillContainer> slots;

		public EquippedSkills()
		{
			Containers = new List<SkillContainer>();
			slots = new Dictionary<Slot.Type, SkillContainer>();
		}

		public event EquippedSkillsEventHandler LoadedEvent = null;
		
		public List<SkillContainer> Containers { get; private set; }
		public bool Loaded { get; private set; }
		
		public void Load(SkillContainers skillContainers, DungeonCharacterModel model)
		{
			List<Task> loadTasks = new List<Task>();

			AddAISkills(loadTasks, model);
			AddMeleeSkills(loadTasks, model);
			AddContainerSkills(loadTasks, skillContainers);

			// With no tasks, SetLoaded runs inside Load itself, so subscribers must attach to
			// LoadedEvent before calling Load.
			if (loadTasks.Count > 0)
			{
				// SetLoaded runs in a continuation only after every AI, melee and container load
				// task has completed.
				Task.WhenAll(loadTasks).ContinueWith(t => { SetLoaded(); });
			}
			else
			{
				SetLoaded();
			}
		}

		public void RegisterCharacter(DungeonCharacter character)
		{
			foreach (SkillContainer skillContainer in Containers)
			{
				skillContainer.RegisterCharacter(character);
			}
		}

		public SkillContainer GetSkillContainer(Slot.Type slot)
		{
			// An unequipped slot returns null instead of throwing.
			if (!slots.ContainsKey(slot))
			{
				return null;
			}
			return slots[slot];
		}

		private void AddAISkills(List<Task> loadTasks, DungeonCharacterModel model)
		{
			if (!model.HasAI)
			{
				return;
			}

			DungeonCharacterAIModel ai = model.AI;
			// AI skills are only loaded into SkillManager; no SkillContainer is created for them.
			foreach (SkillModel skillModel in ai.SkillModels.Values)
			{
				Task<SkillItemModel> loadTask = AutoSingleton<SkillManager>.Instance.Load(skillModel);
				loadTasks.Add(loadTask);
			}
		}

		private void AddMeleeSkills(List<Task> loadTasks, DungeonCharacterModel model)
		{
			if (!model.HasMelee)
			{
				return;
			}

			DungeonCharacterMeleeModel melee = model.Melee;
			// An ItemId of zero or less marks an empty melee tier, and that tier is skipped.
			if (melee.WeakMeleeSkillModel.ItemId > 0)
			{
				Task<SkillItemModel> loadTask = AutoSingleton<SkillManager>.Instance.Load(melee.WeakMeleeSkillModel);
				loadTasks.Add(loadTask);
			}
			if (melee.MediumMeleeSkillModel.ItemId > 0)
			{
				Task<SkillItemModel> loadTask = AutoSingleton<SkillManager>.Instance.Load(melee.MediumMeleeSkillModel);
				loadTasks.Add(loadTask);
			}				
			if (melee.StrongMeleeSkillModel.ItemId > 0)
			{
				Task<SkillItemModel> loadTask = AutoSingleton<SkillManager>.Instance.Load(melee.StrongMeleeSkillModel);
				loadTasks.Add(loadTask);
			}
		}

		private void AddContainerSkills(List<Task> loadTasks, SkillContainers skillContainers)
		{
			foreach (SkillContainerState state in skillContainers.States.Values)
			{
				Task<SkillItemModel> loadTask = AutoSingleton<SkillManager>.Instance.Load(state.Model);
				loadTasks.Add(loadTask);

				// The container keeps the item id so that its name, icon and Skill properties can
				// look up the loaded SkillItem from SkillManager later.
				SkillContainer container = new SkillContainer(state.Model.ItemId, state);
				Containers.Add(container);
				slots.Add(state.Slot, container);
			}
		}

		private void SetLoaded()
		{
			Loaded = true;
			
			if (LoadedEvent != null)
			{
				LoadedEvent(this);
			}
		}
	}
}
