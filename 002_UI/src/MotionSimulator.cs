/// <summary>
/// Moves a character along one axis, its distance from origin, either toward the opponent or toward
/// a set distance from origin. Move sets the target and state; if the character is already in range
/// it stops at once and returns true, otherwise it records the start and fires BeginEvent. Each
/// Update while moving recomputes the end point, since the opponent can move. It then interpolates
/// linearly from start to end over a duration of distance divided by speed, with elapsed time
/// scaled by the character's speed. Reaching range, or calling Stop, fires CompleteEvent and resets
/// speed to 1.
/// </summary>
public class MotionSimulator : Simulator
{
    public delegate void MotionSimulatorEventHandler(MotionSimulator motionSimulator);
    public enum MotionState
    {
        Stopped = 0,
        Advancing = 1,
        Retreating = 2
    }

    public enum MotionTarget
    {
        Opponent = 0,
        Origin = 1
    }

    private DungeonCharacterSimulator character;
    private Fixed range;
    /// <summary>
    /// Position when the current motion began. Progress and normalized distance are measured from
    /// here.
    /// </summary>
    private Fixed start;
    /// <summary>
    /// Recomputed on each tick from the current opponent position or range.
    /// </summary>
    private Fixed end;
    private Fixed duration;
    private Fixed distance;
    /// <summary>
    /// Tick time since Move began this motion, before scaling by character speed.
    /// </summary>
    private int motionTime;
    private MotionTarget target;
    private Fixed speed = 1;

    /// <summary>
    /// The current movement speed multiplier; 1 is base speed.
    /// </summary>
    public float Speed { get { return this.speed.FloatValue; } }

    /// <summary>
    /// The duration of the movement simulation in seconds.
    /// </summary>
    public float DurationSeconds { get { return this.duration.FloatValue * 0.001f; } }

    public Fixed NormalizedDistanceFixed
    {
        get
        {
            // Example: start 0, distance 6000 and the character at 1500 give 0.25. A distance of 0
            // or less gives 0.
            return this.distance <= 0 ? 0 : Fixed.Abs(this.character.DistanceFromOrigin - this.start) / this.distance;
        }
    }

    public float NormalizedDistance { get { return this.NormalizedDistanceFixed.FloatValue; } }

    /// <summary>
    /// Equal to normalized distance, because position moves linearly with time between start and
    /// end.
    /// </summary>
    public Fixed NormalizedTimeFixed { get { return this.NormalizedDistanceFixed; } }

    public MotionState State { get; private set; }

    public bool IsAdvancing { get { return this.State == MotionState.Advancing; } }

    public bool IsRetreating { get { return this.State == MotionState.Retreating; } }

    public bool IsStopped { get { return this.State == MotionState.Stopped; } }

    private DungeonCharacterSimulator opponent { get { return this.character.Opponent; } }

    public MotionSimulator(int randomSeed, DungeonCharacterSimulator character) : base(randomSeed)
    {
        this.character = character;
        this.start = this.character.DistanceFromOrigin;
        this.State = MotionState.Stopped;
    }

    public event MotionSimulatorEventHandler BeginEvent;

    public event MotionSimulatorEventHandler CompleteEvent;

    public override void Update()
    {
        base.Update();

        if (this.State == MotionState.Stopped)
            return;

        this.UpdateDistanceFromOrigin();
    }

    public bool Move(MotionTarget target, int range, Fixed speed)
    {
        var motionState = this.GetMotionState(target, range);

        // Returns false without restarting when nothing changed, so repeated calls don't reset
        // start or elapsed time.
        if (this.State == motionState && this.range == range && this.speed == speed)
            return false;

        this.target = target;
        this.range = range;
        this.speed = speed;
        this.State = motionState;

        // Already in range: the state is now Stopped and true is returned, with neither BeginEvent
        // nor CompleteEvent fired.
        if (this.UpdateMotionState())
            return true;

        this.start = this.character.DistanceFromOrigin;
        this.motionTime = 0;

        if (this.BeginEvent != null)
            this.BeginEvent(this);

        return false;
    }

    public void Stop()
    {
        if (this.State == MotionState.Stopped)
        {
            return;
        }

        this.State = MotionState.Stopped;
        this.Complete();
    }

    private MotionState GetMotionState(MotionTarget target, int range)
    {
        if (target == MotionTarget.Opponent)
            return MotionState.Advancing;

        var distanceFromOrigin = this.character.DistanceFromOrigin;

        // Toward origin, a character beyond range retreats, and one at or inside it advances.
        return distanceFromOrigin > range ? MotionState.Retreating : MotionState.Advancing;
    }

    private bool UpdateMotionState()
    {
        if (this.target == MotionTarget.Opponent)
            this.end = this.GetOpponentDistance() - this.range - this.opponent.Model.Radius;
        else
            this.end = this.range;

        if (this.InRange())
        {
            this.State = MotionState.Stopped;
            return true;
        }

        return false;
    }

    private bool InRange()
    {
        switch (this.target)
        {
            case MotionTarget.Opponent:
                return (this.end - this.character.DistanceFromOrigin <= 0);
            case MotionTarget.Origin:
                // An origin target is reached once the character crosses range in its direction of
                // travel.
                if (this.State == MotionState.Retreating && this.character.DistanceFromOrigin <= this.range)
                    return true;

                if (this.State == MotionState.Advancing && this.character.DistanceFromOrigin >= this.range)
                    return true;

                break;
        }

        return false;
    }

    private void UpdateDistanceFromOrigin()
    {
        this.motionTime = this.motionTime + this.tickDuration;
        this.distance =Fixed.Abs(this.end - this.start);
        // Example: start 0, end 6000 and speed 2 give a duration of 3000. After 1500 elapsed at
        // character speed 1, the fraction is 0.5 and the position 3000.
        this.duration = this.distance / this.speed;

        var motionTime = (Fixed)this.motionTime * this.character.Speed;
        var percentTime = Fixed.Clamp01(motionTime / this.duration);
        var distanceFromOrigin = Fixed.Lerp(this.start, this.end, percentTime);

        this.character.SetDistanceFromOrigin(distanceFromOrigin.IntValue);

        if (this.UpdateMotionState())
            this.Complete();
    }

    private Fixed GetOpponentDistance()
    {
        var characterDistance = this.character.Player.Dungeon.CharacterDistance;
        // The opponent's position in this character's frame: the total separation minus how far
        // the opponent has moved from its own origin.
        return (Fixed)(characterDistance - this.opponent.DistanceFromOrigin);
    }

    private void Complete()
    {
        // Speed falls back to 1, so the next Move's change check compares against base speed.
        this.speed = 1;

        if (this.CompleteEvent != null)
            this.CompleteEvent(this);
    }
}
