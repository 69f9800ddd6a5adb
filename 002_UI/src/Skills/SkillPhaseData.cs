/*
 * Base inspector data for a skill phase. Awake collects the child SkillActionData components
 * sorted by GameObject name, and CreateProto emits one action proto for each in that order.
 * Subclasses override CreateProto to add the phase type and its settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{

	public class SkillPhaseData : MonoBehaviour
	{
		private List<SkillActionData> actions;

		private void Awake()
		{
			actions = new List<SkillActionData>(GetComponentsInChildren<SkillActionData>());
			actions.Sort(delegate(SkillActionData a, SkillActionData b)
						 {
							 return string.Compare(a.name, b.name);
						 });
		}
		
		public virtual Proto.SkillPhase CreateProto()
		{
			Proto.SkillPhase phase = new Proto.SkillPhase();
			foreach (SkillActionData action in actions)
			{
				phase.actions.Add(action.CreateProto());
			}
			return phase;
		}
	}
}
