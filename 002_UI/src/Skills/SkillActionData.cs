/*
 * Base inspector data for one skill action. CreateProto builds a Proto.SkillAction with the target
 * and start percent, and subclasses extend it.
 */
using UnityEngine;

namespace Skills
{
	public class SkillActionData : MonoBehaviour
	{
		public Proto.SkillAction.Target Target;
		public int StartPercent;
		public int Duration;
		
		public virtual Proto.SkillAction CreateProto()
		{
			return new Proto.SkillAction()
			{
				target = Target,
				startPercent = StartPercent
			};
		}
	}
}
