/// <summary>
/// Skill phase timed model.
/// </summary>
public class SkillPhaseTimedModel : SkillPhaseModel
{
  /// <summary>
  /// The base constructor builds the action models first; a missing timed sub-proto then throws.
  /// </summary>
  public SkillPhaseTimedModel(int level, Proto.SkillPhase proto, Proto.SkillPhaseTimed timedProto, SkillModel skill)
    : base(level, proto, skill)
  {
    if (timedProto == null)
    {
      throw new System.Exception("Null timed proto");
    }

    TimedData = timedProto;
  }
  
  public Proto.SkillPhaseTimed TimedData { get; private set; }

  /// <summary>
  /// Creates the timed simulator, seeded from skill.GetRandomSeed().
  /// </summary>
  public override SkillPhaseSimulator GetSimulator(SkillSimulator skill)
  {
    return new SkillPhaseTimedSimulator(skill.GetRandomSeed(), this, skill);
  }
}
