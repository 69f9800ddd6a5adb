/*
 * Inspector data for a defense action, with hit points and defend and reduce percentages; its
 * proto is built by the base class.
 */
namespace Skills
{

	public class SkillActionDefenseData : SkillActionData
	{
		public int HitPoints;
		public int DefendPercent;
		public int ReducePercent;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;	
		}
	}
}
