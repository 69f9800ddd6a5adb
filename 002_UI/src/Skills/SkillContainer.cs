/*
 * Runtime wrapper for one equipped skill slot. It pairs an item id with its SkillContainerState
 * and reads name, description, rarity, icon and Skill live from SkillManager, so those properties
 * throw while the item is not cached. RegisterCharacter must come before Use, because Use reads
 * Character and the subscription made there is what makes PointsAddedEvent fire. Use checks
 * combat, queue, player and charge state, then queues a UseSkillCommand on the dungeon simulator's
 * turns, and also on the immediate simulator in multiplayer. If any check fails, it raises
 * UseFailedEvent instead.
 */
using Dungeons;
using System;
using UnityEngine;

namespace Skills
{
	public class SkillContainer
	{
		public delegate void SkillContainerHandler(SkillContainer container);

		public delegate void PointsHandler(SkillContainer container, int points);

		public SkillContainer(int id, SkillContainerState state)
		{
			Id = id;
			State = state;
		}

		public event SkillContainerHandler UseFailedEvent = null;
		public event PointsHandler PointsAddedEvent = null;
		
		public int Id { get; private set; }

		public string Name
		{
			get
			{
				return AutoSingleton<SkillManager>.Instance.GetSkillItem(Id).Model.ItemModel.name;
			}
		}

		public string Description
		{
			get
			{
				return AutoSingleton<SkillManager>.Instance.GetSkillItem(Id).Model.ItemModel.description;
			}
		}

		public Proto.ItemModelRarity.Type Rarity
		{
			get
			{
				return AutoSingleton<SkillManager>.Instance.GetSkillItem(Id).Model.ItemModel.skill.rarity;
			}
		}

		public ItemIcon Icon
		{
			get
			{
				return AutoSingleton<SkillManager>.Instance.GetSkillItem(Id).Icon;
			}
		}
		
		public Skill Skill
		{
			get
			{
				return AutoSingleton<SkillManager>.Instance.GetSkill(Id);
			}
		}

		public SkillContainerState State { get; private set; }
		public DungeonCharacter Character { get; private set; }
		
		private void OnPointsAdded(System.Collections.Generic.Dictionary<SkillContainerState, int> points)
		{
			// The points map can cover several containers. Only this container's own state entry
			// raises the event, and only when its value is positive.
			if (points.ContainsKey(State))
			{
				int skillPoints = points[State];
				if (skillPoints > 0 && 
				    PointsAddedEvent != null)
				{
					PointsAddedEvent.Invoke(this, skillPoints);
				}
			}
		}
		
		public void RegisterCharacter(DungeonCharacter character)
		{
			Character = character;
			// Each call adds another handler, so registering twice makes PointsAddedEvent fire
			// twice for one award.
			character.Simulator.SpellContainers.PointsAddedEvent += OnPointsAdded;
		}
		
		public bool Use()
		{
			DungeonPlayerSimulator playerSimulator = Character.Player.Simulator;

			if (!CanUseSkill(playerSimulator))
			{
				UseFailed();
				return false;
			}

			UseSkillCommand command = new UseSkillCommand(Id);
			// The same command object is queued on both simulators under the player's id.
			Singleton<DungeonManager>.Instance.Simulator.Turns.AddCommand(playerSimulator.PlayerId, command);
			if (Singleton<DungeonManager>.Instance.Multiplayer)
			{
				Singleton<DungeonManagerImmediate>.Instance.Simulator.Turns.AddCommand(playerSimulator.PlayerId, command);
			}
			return true;
		}

		private bool CanUseSkill(DungeonPlayerSimulator playerSimulator)
		{
			if (!Singleton<DungeonManager>.Instance.InCombat)
			{
				return false;
			}

			// All four checks must pass: the dungeon is in combat, the skill is not already
			// queued, the player may use skills, and the charge is full.
			if (State.IsQueued)
			{
				return false;
			}

			if (!playerSimulator.CanUseSkills)
			{
				return false;
			}

			if (!State.Full)
			{
				return false;
			}

			return true;
		}

		private void UseFailed()
		{
			if (UseFailedEvent != null)
			{
				UseFailedEvent(this);
			}
		}
	}
}
