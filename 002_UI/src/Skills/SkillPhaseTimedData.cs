/*
 * Phase data for a timed phase. CreateProto marks the base proto TYPE_TIMED and records its
 * duration.
 */
namespace Skills
{

	public class SkillPhaseTimedData : SkillPhaseData
	{
		public int Duration;
		
		public override Proto.SkillPhase CreateProto()
		{
			Proto.SkillPhase phase = base.CreateProto();
			phase.type = Proto.SkillPhase.Type.TYPE_TIMED;
			phase.timedPhase = new Proto.SkillPhaseTimed()
			{
				duration = Duration
			};
			return phase;
		}
	}
}
