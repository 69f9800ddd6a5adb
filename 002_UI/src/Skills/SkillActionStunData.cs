/*
 * Inspector data for a stun action, with no fields beyond the base action data.
 */
namespace Skills
{

	public class SkillActionStunData : SkillActionData
	{
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;
		}
	}
}
