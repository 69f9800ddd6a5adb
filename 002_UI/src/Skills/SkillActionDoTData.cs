/*
 * Inspector data for a damage-over-time action, with hit points and an interval; the base class
 * builds its proto.
 */
namespace Skills
{

	public class SkillActionDoTData : SkillActionData
	{
		public int HitPoints;
		public int Interval;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;	
		}
	}
}
