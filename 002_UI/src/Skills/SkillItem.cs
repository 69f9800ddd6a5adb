/*
 * Component on a skill item prefab that holds its icon, item model and child Skill. Initialize
 * takes a loaded SkillItemModel. InitializeFromData instead builds a SkillModel from a child
 * SkillData, leaves Model unset, and does nothing if there is no SkillData. Both paths initialize
 * the first child Skill.
 */
using UnityEngine;

namespace Skills
{
	public class SkillItem : MonoBehaviour
	{
		public ItemIcon Icon;
		
		public SkillItemModel Model { get; private set; }
		public Skill Skill { get; private set; }
		
		public void Initialize(SkillItemModel model)
		{
			Model = model;
			
			InitializeSkill(model.SkillModel);
		}
		
		public void InitializeFromData(int id = 0, int level = 1)
		{
			SkillData data = GetComponentInChildren<SkillData>();
			if (!data)
			{
				return;
			}
			
			Proto.Skill skillData = data.CreateProto();
			SkillModel skillModel = new SkillModel(id, level, skillData);
			InitializeSkill(skillModel);
		}

		private void InitializeSkill(SkillModel skillModel)
		{
			Skill = GetComponentInChildren<Skill>();
			Skill.Initialize(skillModel);
		}
	}
}
