using Proto;
using UnityEngine;

/// <summary>
/// Performs and controls a skill phase animation
/// </summary>
public class SkillPhaseAnimationBehavior : TimedBehavior
{
    public string Trigger;
    public float Speed = 1.0f;
    public float DurationFraction = 1.0f;
    public float NormalizedStartTime; // required based on animation length
    public float NormalizedCompleteTime;
    public float NormalizedDelay = 0f;
    public bool Continuation;
   
    private float previousNormalizedTime;
    private float speed;
    private float requiredDuration;
    private bool animationStarted;
    private bool playing;
    private SkillPhaseSimulator phaseSimulator;
    private float phaseTime; // time since the beginning of the phase (accounting for combatant speed)

    protected override void Update()
    {
        base.Update();

        // no processing if not active
        if (!IsActive) return;

        // Don't continue updating if deltatime is zero (why is FixedUpdate() still being called, then?)
        if (Time.deltaTime <= 0) return;

        // increment the phase time
        phaseTime += Time.deltaTime * phaseSimulator.CombatantSpeed.FloatValue * timeScale;

        // check to see if we should start the animation
        float phaseDelay = NormalizedDelay / (NormalizedCompleteTime - NormalizedStartTime);

        if (!playing && phaseSimulator.NormalizedTime >= phaseDelay) Play();
    }

    /// <summary>
    /// Runs after Update, once the animator has advanced this frame, so the normalized time read
    /// here already includes this frame's playback.
    /// </summary>
    private void LateUpdate()
    {
        // Don't continue updating if deltatime is zero (why is FixedUpdate() still being called, then?)
        if (Time.deltaTime <= 0) return;

        // no processing if the animation hasn't started, is paused, or isn't active
        if (!playing || paused || !IsActive || !animationController.IsCurrent(Trigger)) return;

        // calculate required skill phase duration
        float phaseDuration = phaseSimulator.DurationSeconds;

        AnimatorStateInfo currentState = animationController.GetCurrentAnimationInfo();
        AnimatorStateInfo nextState = animationController.GetNextAnimationInfo();

        // A nameHash of 0 means no transition is in progress. During a crossfade the incoming
        // state is timed instead, so speed tracks the clip being played.
        AnimatorStateInfo info = nextState.nameHash == 0 ? currentState : nextState;

        // calculate the required animation duration
        if (!animationStarted)
        {
            // Computed once, on the first frame the trigger is current. Phase time already spent
            // waiting on the delay is subtracted: phase 2s, fraction 0.5 and 0.25s elapsed gives
            // 0.75s, or 0.5s at Speed 1.5.
            animationStarted = true;

            // incorporate fractional duration and animation speed
            requiredDuration = phaseDuration * DurationFraction - phaseTime;
            requiredDuration /= Speed;
        }

        // Completion follows the clip reaching NormalizedCompleteTime, not the simulated phase
        // ending.
        if (info.normalizedTime >= NormalizedCompleteTime)
        {
            Complete();
            return;
        }

        // see how much of the phase animation has played
        float normalizedTime = info.normalizedTime;
        // Progress this frame in normalized units; previousNormalizedTime restarts at 0 on Begin.
        float normalizedPhaseTime = normalizedTime - previousNormalizedTime;
        previousNormalizedTime = normalizedTime;

        // adjust animation speed to end at the target normalized normalizedTime
        float fractionDuration = NormalizedCompleteTime - NormalizedStartTime;

        // Projects how long the whole span would take at this frame's rate. A span of 0.5 with
        // 0.01 progress over 0.02s gives 1.0s. If there is no progress, the full phase share is
        // used instead.
        float phaseTimeRemaining = normalizedPhaseTime > 0.0f ? 
            fractionDuration / normalizedPhaseTime * unscaledDeltaTime : phaseDuration * DurationFraction;

        float combatantSpeed = phaseSimulator.CombatantSpeed.FloatValue * timeScale;

        // The correction is multiplicative, so it builds on the current speed. A projected 1.0s
        // against a required 0.5s at combatant speed 1 doubles the speed.
        speed *= (phaseTimeRemaining / (requiredDuration / combatantSpeed));
        animationController.SetSpeed(speed);
    }

    public override void SetSkillPhaseSimulator(SkillPhaseSimulator phaseSimulator)
    {
        base.SetSkillPhaseSimulator(phaseSimulator);

        this.phaseSimulator = phaseSimulator;
    }

    public override void Begin()
    {
        base.Begin();

        // Reset because speed accumulates multiplicatively in LateUpdate.
        speed = 1f;
        previousNormalizedTime = 0f;
        animationStarted = false;
        playing = false;
        phaseTime = 0f;

        animationController.SetSpeed(speed);

        // if there is no delay, start playing the animation
        if (NormalizedDelay <= 0) Play();
    }

    // Plays the animation
    private void Play()
    {
        // A continuation keeps an already-current clip running instead of restarting it with the
        // 0.2 crossfade.
        if (!Continuation || !animationController.IsCurrent(Trigger))
        {
            animationController.Play(Trigger, 0.2f);
        }

        playing = true;
    }
}
