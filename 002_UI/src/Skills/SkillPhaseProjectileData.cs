/*
 * Phase data for a projectile phase. CreateProto adds TYPE_PROJECTILE plus the speed and miss
 * overshoot to the base phase and its actions.
 */
namespace Skills
{

	public class SkillPhaseProjectileData : SkillPhaseData
	{
		public int Speed;
		public int MissOvershoot;
		
		public override Proto.SkillPhase CreateProto()
		{
			Proto.SkillPhase phase = base.CreateProto();
			phase.type = Proto.SkillPhase.Type.TYPE_PROJECTILE;
			phase.projectilePhase = new Proto.SkillPhaseProjectile()
			{
				speed = Speed,
				missOvershoot = MissOvershoot
			};
			return phase;
		}
	}
}
