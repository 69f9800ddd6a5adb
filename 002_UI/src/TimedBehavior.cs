using UnityEngine;

/// <summary>
/// Base class for a behavior that runs for a defined length of time
/// </summary>
public class TimedBehavior : Behavior
{
    public bool UseCombatantSpeed;
    public bool IgnorePaused;
    public float Duration = -1f; // how long the animation should take at the given speed

    protected float time;
    protected float deltaTime;
    protected float unscaledTime;
    protected float unscaledDeltaTime;

    protected override void Update()
    {
        // don't advance until active
        if (!IsActive) return;

        // don't increment if paused
        if (paused && !IgnorePaused) return;

        if (self == null) return;

        // speed can affect both the equivalent wall time and the game timescale time
        float speed = UseCombatantSpeed ? self.Simulator.Speed.FloatValue : 1f;

        // The unscaled delta includes combatant speed only; the scaled delta adds timeScale. dt
        // 0.02 at speed 1.5 and timeScale 0.5 gives 0.03 and 0.015.
        unscaledDeltaTime = Time.deltaTime * speed;
        deltaTime = unscaledDeltaTime * timeScale;

        unscaledTime += unscaledDeltaTime;
        time += deltaTime;

        // A Duration of 0 or less, such as the default -1, never completes on time, leaving
        // completion to the subclass.
        if (Duration > 0f && time >= Duration) Complete();
    }

    /// <summary>
    /// Called when the animation starts
    /// </summary>
    public override void Begin()
    {
        base.Begin();

        // Only time restarts on Begin; unscaledTime keeps accumulating.
        time = 0f;
    }
}
