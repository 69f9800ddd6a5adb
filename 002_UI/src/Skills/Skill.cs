/*
 * A skill prefab component that holds its SkillModel and indexes its child SkillPhase components
 * by GameObject name. Initialize fills that map, so it must run before GetPhase. GetAttack asks
 * AvatarAttacks for a random attack from AttackGroup.
 */
using Avatars;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{
	// Defines a single skill, e.g. Jungle Stun
	public class Skill : MonoBehaviour
	{
		public string AttackGroup;

		private Dictionary<string, SkillPhase> phaseMap = new Dictionary<string, SkillPhase>();
		
		public SkillModel Model { get; private set; }
		
		public void Initialize(SkillModel model)
		{
			Model = model;

			PopulatePhases();
		}

		public SkillPhase GetPhase(string name)
		{
			// A missing name is logged, and then the indexer below still throws
			// KeyNotFoundException.
			if (!phaseMap.ContainsKey(name))
			{
				Debug.LogWarning("Phase " + name + " not found in skill " + transform.parent.name);
			}
			return phaseMap[name];
		}

		public AvatarAttack GetAttack(AvatarAttacks attacks)
		{
			if (attacks == null)
			{
				return null;
			}

			return attacks.GetRandomAttack(AttackGroup);
		}

		private void PopulatePhases()
		{
			// Only active children are collected. Two phases with the same name, or a second
			// Initialize call, make Add throw.
			SkillPhase[] allPhases = GetComponentsInChildren<SkillPhase>(false);
			foreach(SkillPhase phase in allPhases)
			{
				phaseMap.Add(phase.name, phase);
				phase.Initialize(Model.ItemId);
			}
		}
	}
}
