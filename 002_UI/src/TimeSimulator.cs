/// <summary>
/// Simulator that keeps track of server time and current (potentially adjusted)
/// time step values.
/// </summary>
public class TimeSimulator : Simulator
{
    public delegate void TimeSimulatorEventHandler(TimeSimulator simulator);
    public event TimeSimulatorEventHandler TimeScaleChangedEvent;
    public event TimeSimulatorEventHandler TimeScaleCompleteEvent;

    /// <summary>
    /// Ratio of the current scaled tick length to the base tick length; 1 when no scale is applied.
    /// </summary>
    public float TimeScale { get { return (float)scaledTickDuration / tickDuration; } }
	public int ScaledTickDuration { get { return scaledTickDuration; } }

    /// <summary>
    /// Blend state: scaledTickDuration moves from oldTickDuration to newTickDuration over
    /// blendDuration time units, starting at blendStartTime.
    /// </summary>
    private int oldTickDuration;
    private int newTickDuration;
    private int scaledTickDuration;
    private int blendStartTime;
    private int blendDuration;
    private bool blending;

    public TimeSimulator(int randomSeed) : base(randomSeed) {}

    public override void Start()
    {
        base.Start();
        InitializeTimeScale();
    }

    public override void Reset()
    {
        base.Reset();
        InitializeTimeScale();
    }

    public override void Update()
    {
        base.Update();
        UpdateTimeScale();
    }

    /// <summary>Sets the time scale to modify the tickDuration.</summary>
    public void SetTimeScale(Fixed scale, int duration = 0)
    {
        // The target is stored as a whole tick length. For example, scale 1.5 with tickDuration 20
        // gives 30. A request matching the current target and duration is ignored.
        int newScaledTickDuration = Fixed.RoundToInt(scale * tickDuration);
        if (newScaledTickDuration == newTickDuration && duration == blendDuration)
        {
            return;
        }

        // The blend starts from the current scaled value, not the previous target, so a request
        // made mid-blend continues from where the value is.
        oldTickDuration = scaledTickDuration;
        newTickDuration = newScaledTickDuration;

        blendStartTime = time;
        blendDuration = duration;
        blending = true;

        // A zero duration applies the target at once: elapsed 0 is not below 0, so the completing
        // branch runs.
        if (duration == 0)
        {
            UpdateTimeScale();
        }
    }

    /// <summary>
    /// Resets all three tick lengths to the base tick, so TimeScale reads 1.
    /// </summary>
    private void InitializeTimeScale()
    {
        scaledTickDuration = tickDuration;
        oldTickDuration = tickDuration;
        newTickDuration = tickDuration;
    }

    private void UpdateTimeScale()
    {
        if (!blending)
        {
            return;
        }

        Fixed elapsed = time - blendStartTime;
        if (elapsed < blendDuration)
        {
            // For example, old 20, new 30, duration 100 and 50 elapsed give percent 0.5 and a
            // blended value of 25.
            Fixed percent = elapsed / blendDuration;
            Fixed blendedValue = Fixed.Lerp(oldTickDuration, newTickDuration, percent);
            SetScaledTickDuration(Fixed.RoundToInt(blendedValue));
        }
        else
        {
            blending = false;
            SetScaledTickDuration(newTickDuration);

            if (TimeScaleCompleteEvent != null)
            {
                TimeScaleCompleteEvent(this);
            }
        }
    }

    private void SetScaledTickDuration(int duration)
    {
        scaledTickDuration = duration;

        if (TimeScaleChangedEvent != null)
        {
            TimeScaleChangedEvent(this);
        }
    }
}
