/*
 * Drives a phase by elapsed time: duration is the proto's seconds times 1000, and after the phase
 * has begun each Update adds tickDuration * character.Speed to phaseTime, completing once it
 * reaches duration.
 */
using System.Linq;

public class SkillPhaseTimedSimulator : SkillPhaseSimulator
{
  public SkillPhaseTimedModel TimedModel { get; private set; }

  public override float DurationSeconds { get { return duration.FloatValue / 1000f; } }

  public override Fixed NormalizedTimeFixed
  {
    get
    {
      // Example: duration 1.5 s is 1500; phaseTime 750 gives 0.5, and any overrun still gives 1.
      var result = Fixed.Min(phaseTime, duration) / (Fixed)duration;
      return result;
    }
  }

  Fixed phaseTime;
  Fixed duration;

  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="model">Model.</param>
  public SkillPhaseTimedSimulator(int randomSeed, SkillPhaseTimedModel model, SkillSimulator skill)
    : base (randomSeed, model, skill)
  {
    TimedModel = model;

    // Track duration to milliseconds
    duration = (Fixed)(model.TimedData.duration * 1000);
  }

  public override void Update()
  {
    base.Update();

    if (!begun) { return; }

    // Add skill speed to make the phase go faster.
    var speed = tickDuration * character.Speed;

    phaseTime += speed;

    // Complete already calls Changed, so each tick signals a change once.
    if (phaseTime >= duration)
    {
      Complete();
    }
    else
    {
      Changed();
    }
  }
}
