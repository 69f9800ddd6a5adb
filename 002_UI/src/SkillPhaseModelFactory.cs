/*
 * Picks the phase model subclass from the proto's type; any type other than Timed or Projectile
 * throws.
 */
using System;

public class SkillPhaseModelFactory
{
  public SkillPhaseModelFactory ()
  {
  }

  /// <summary>
  /// The matching sub-proto is passed along, and the subclass constructor throws if it is null.
  /// </summary>
  public static SkillPhaseModel Create (int level, Proto.SkillPhase proto, SkillModel skillModel)
  {
    switch (proto.type)
    {
      case Proto.SkillPhase.Type.Timed:
        return new SkillPhaseTimedModel (level, proto, proto.timedPhase, skillModel);
      case Proto.SkillPhase.Type.Projectile:
        return new SkillPhaseProjectileModel (level, proto, proto.projectilePhase, skillModel);
      default:
        throw new Exception ("Invalid skill phase type - " + proto.type);
    }
  }
}
