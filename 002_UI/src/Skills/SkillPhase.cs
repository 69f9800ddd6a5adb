using System.Collections.Generic;
using UnityEngine;

namespace Skills
{
	/// <summary>
	/// The look of one phase of a skill (the client side of Proto.SkillPhase, found by the same name):
	/// the behaviors the attacker and the defender play while the phase runs, and its SkillAction
	/// children, found by action name. Every action, immediate or deferred, is one SkillAction
	/// child; a deferred one plays its DeferredPendingBehavior and DeferredAttackBehavior.
	/// </summary>
	public class SkillPhase : MonoBehaviour
	{
		public SkillPhaseBehavior AttackerBehavior;
		public SkillPhaseBehavior DefenderBehavior;

		private string phaseName;
		private Dictionary<string, SkillAction> actionMap;

		public bool HasAttackerBehavior
		{
			get
			{
				return AttackerBehavior != null;
			}
		}

		public bool HasDefenderBehavior
		{
			get
			{
				return DefenderBehavior != null;
			}
		}

		/// <summary>
		/// Names the pools of this phase's behaviors after the skill item and the phase, e.g. 12_Hit,
		/// and initializes the actions with that name. Only active child actions are registered.
		/// </summary>
		public void Initialize(int itemId)
		{
			phaseName = itemId + "_" + name;
			actionMap = new Dictionary<string, SkillAction>();

			foreach (SkillAction action in GetComponentsInChildren<SkillAction>(false))
			{
				if (actionMap.ContainsKey(action.name))
				{
					Debug.LogWarning("Duplicate action " + action.name + " in phase " + name);
					continue;
				}

				actionMap.Add(action.name, action);
				action.Initialize(phaseName);
			}
		}

		/// <summary>
		/// The action of that name, or null.
		/// </summary>
		public SkillAction GetAction(string name)
		{
			SkillAction action;
			if (actionMap == null || name == null || !actionMap.TryGetValue(name, out action))
			{
				return null;
			}
			return action;
		}

		/// <summary>
		/// The action of that name, for its deferred behaviors; null when there is none.
		/// </summary>
		public SkillAction GetDeferredAction(string name)
		{
			return GetAction(name);
		}

		/// <summary>
		/// A pooled copy of AttackerBehavior bound to the phase; null when there is none.
		/// </summary>
		public SkillPhaseBehavior GetAttackerBehavior(SkillPhaseSimulator phaseSimulator)
		{
			return InstantiateBehavior(AttackerBehavior, "_Attacker", phaseSimulator);
		}

		/// <summary>
		/// A pooled copy of DefenderBehavior bound to the phase; null when there is none.
		/// </summary>
		public SkillPhaseBehavior GetDefenderBehavior(SkillPhaseSimulator phaseSimulator)
		{
			return InstantiateBehavior(DefenderBehavior, "_Defender", phaseSimulator);
		}

		private SkillPhaseBehavior InstantiateBehavior(SkillPhaseBehavior template, string suffix, SkillPhaseSimulator phaseSimulator)
		{
			if (template == null)
			{
				return null;
			}

			SkillPhaseBehavior behavior = Singleton<ObjectPool>.Instance.GetObjectWithComponent<SkillPhaseBehavior>(template, true, false,
			                                                                                                    phaseName + suffix);
			behavior.SetSkillPhaseSimulator(phaseSimulator);
			return behavior;
		}
	}
}
