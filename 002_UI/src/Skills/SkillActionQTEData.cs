/*
 * Inspector data for a quick-time-event action. Its proto adds TYPE_QTE and a QTE block carrying
 * the time-scale percentage to the base fields.
 */
namespace Skills
{

	public class SkillActionQTEData : SkillActionData
	{
		public int TimeScalePercent;
		
		public override Proto.SkillAction CreateProto()
		{
			Proto.SkillAction action = base.CreateProto();
			action.type = Proto.SkillAction.Type.TYPE_QTE;
			action.qteAction = new Proto.SkillActionQTE()
			{
				timeScalePercent = TimeScalePercent
			};
			return action;
		}
	}
}
