/*
 * Inspector data for a motion action with a distance; its proto comes from the base class.
 */
namespace Skills
{

	public class SkillActionMotionData : SkillActionData
	{
		public int Distance;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;
		}
	}
}
