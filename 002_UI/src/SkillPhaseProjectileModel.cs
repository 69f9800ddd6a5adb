/*
 * Phase model for projectile phases that keeps the projectile sub-proto and creates
 * SkillPhaseProjectileSimulator instances.
 */
using System;

public class SkillPhaseProjectileModel : SkillPhaseModel
{
  public SkillPhaseProjectileModel (int level, Proto.SkillPhase proto, Proto.SkillPhaseProjectile projectileProto, SkillModel skillModel)
    : base (level, proto, skillModel)
  {
    // Runs after the base constructor, so the action models are already built when a missing
    // sub-proto throws.
    if (projectileProto == null)
    {
      throw new Exception ("Null projectile proto");
    }

    ProjectileData = projectileProto;
  }

  public Proto.SkillPhaseProjectile ProjectileData { get; private set; }

  public override SkillPhaseSimulator GetSimulator (SkillSimulator skill)
  {
    return new SkillPhaseProjectileSimulator (skill.GetRandomSeed(), this, skill);
  }
}
