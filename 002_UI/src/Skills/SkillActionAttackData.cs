/*
 * Inspector data for an attack action with a damage percent that defaults to 100; its proto comes
 * from the base class.
 */
namespace Skills
{
	public class SkillActionAttackData : SkillActionData
	{
		public int DamagePercent = 100;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			return action;
		}
	}
}
