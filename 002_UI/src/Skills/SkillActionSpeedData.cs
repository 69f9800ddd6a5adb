/*
 * Inspector data for a speed action with a speed percentage; the base class builds its proto.
 */
namespace Skills
{

	public class SkillActionSpeedData : SkillActionData
	{
		public int SpeedPercent;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;	
		}
	}
}
