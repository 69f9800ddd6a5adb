/// <summary>
/// Simulates a phase as a projectile flying from the caster's edge toward the opponent. Initialize
/// runs the base setup, then sets start to the character's distance from origin plus its radius;
/// once begun, each Update advances distance by tickDuration * speed * character.Speed, clamps it
/// at end and completes there. end is the opponent's position (dungeon CharacterDistance minus the
/// opponent's DistanceFromOrigin), extended by missOvershoot when AttackResult failed. Progress
/// reported to the base class is (distance - start) / (end - start), or 0 when end is not past
/// start, so actions fire by distance travelled.
/// </summary>
public class SkillPhaseProjectileSimulator : SkillPhaseSimulator
{
  Fixed speed;
  int missOvershoot;

  Fixed start;
  Fixed distance;
  
  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="model">Model.</param> 
  public SkillPhaseProjectileSimulator (int randomSeed, SkillPhaseProjectileModel model, SkillSimulator skill)
    : base (randomSeed, model, skill)
  {
    speed = (Fixed)model.ProjectileData.speed;
    missOvershoot = (int)(model.ProjectileData.missOvershoot*1000);
  }

  public float MissOvershoot { get { return (float)missOvershoot / 1000f; } }
  
  public Fixed NormalizedDistanceFixed
  {
    get
    {
      Fixed lengthTotal = (end - start);

      if (lengthTotal <= 0)
      {
        return 0;
      }

      Fixed result = (distance - start) / lengthTotal;

      return result;
    }
  }
  
  public float NormalizedDistance { get { return NormalizedDistanceFixed.FloatValue; } }

  public override float DurationSeconds { get { return (end / speed).FloatValue; } }
  
  public override Fixed NormalizedTimeFixed { get { return NormalizedDistanceFixed; } }

  Fixed end { get { return AttackResult.Success ? GetOpponentDistance() : GetOpponentDistance() + missOvershoot; } }

  public override void Update ()
  {
    base.Update ();

    if (!begun) { return; }

    UpdateDistance ();

    Changed ();
  }
  
  public override void Initialize ()
  {
    base.Initialize ();

    start = (Fixed)(character.DistanceFromOrigin + character.Model.Radius);
    distance = start;
  }

  void UpdateDistance ()
  {
    distance += tickDuration * speed * character.Speed;

    if (distance >= end)
    {
      distance = end;
      Complete ();
    }
  }

  Fixed GetOpponentDistance ()
  {
    var dungeonDistance = character.Player.Dungeon.CharacterDistance;
    var myDistance = opponent.DistanceFromOrigin;
    var result = (Fixed)(dungeonDistance - myDistance);
    return result;
  }
}
