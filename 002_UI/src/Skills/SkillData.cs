/*
 * Inspector data for a whole skill that turns itself into a Proto.Skill. Awake gathers the child
 * SkillPhaseData components and sorts them by GameObject name, so a phase named "A_Start" comes
 * before "B_Hit". CreateProto writes the element, one max charge and one default charge at level
 * 1, then each phase's proto in that sorted order. CreateProto relies on Awake having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Skills
{

	public class SkillData : MonoBehaviour
	{
		public Proto.Element Element;
		public int MaxLevel;
		public int DefaultLevel;
		
		private List<SkillPhaseData> phases;

		private void Awake()
		{
			phases = new List<SkillPhaseData>(GetComponentsInChildren<SkillPhaseData>());
			phases.Sort(delegate(SkillPhaseData a, SkillPhaseData b)
						 {
							 return string.Compare(a.name, b.name);
						 });
		}
		
		public Proto.Skill CreateProto()
		{
			Proto.Skill skill = new Proto.Skill();

			Proto.SkillCharge maxCharge = new Proto.SkillCharge() { level = 1, value = MaxLevel };
			Proto.SkillCharge defaultCharge = new Proto.SkillCharge() { level = 1, value = DefaultLevel };

			skill.element = Element;
			skill.maxCharge.Add(maxCharge);
			skill.defaultCharge.Add(defaultCharge);

			foreach (SkillPhaseData phase in phases)
			{
				skill.phases.Add(phase.CreateProto());
			}
			return skill;
		}
	}
}
