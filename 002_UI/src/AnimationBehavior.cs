/*
 * Plays an animator trigger on the bound controller, either at once or after a delay. It completes
 * when the controller reports that trigger finished, or early once its normalized time passes a
 * threshold. Play subscribes to the completion event and Complete unsubscribes.
 */
using UnityEngine;

public class AnimationBehavior : Behavior
{
    public string Trigger;
    public float Speed = 1;
    public bool AffectAnimationSpeed = true;
    public bool IgnoreSpeedScale = false;
    public float Delay = 0;
    public bool Continuation = false;
    public float NormalizedCompleteTime = -1;
    private float playTime;
    private bool playing;

    protected override void Update()
    {
        base.Update();

        if (!IsActive)
        {
            return;
        }

        // A playTime of zero means nothing is scheduled, and Play resets it so a delayed play
        // fires only once.
        if (playTime > 0 && Time.time > playTime)
        {
            Play();
        }

        bool exiting = animationController.IsCurrent(Trigger);
        // A NormalizedCompleteTime of zero or below, such as the default -1, disables early
        // completion. For example, 0.8 completes once the current trigger is 80% through.
        if (playing && exiting && NormalizedCompleteTime > 0 && animationController.NormalizedTime > NormalizedCompleteTime)
        {
            Complete();
        }

        if (AffectAnimationSpeed)
        {
            // Keeps the speed updated every active frame, e.g. Speed 2 with a speed scale of 0.5
            // gives 1.
            animationController.SetSpeed(Speed * (IgnoreSpeedScale? 1: speedScale));
        }
    }

    public override void Begin()
    {
        base.Begin();

        playing = false;

        if (Delay <= 0)
        {
            Play();
        }
        else
        {
            Schedule();
        }
    }

    protected override void Complete()
    {
        base.Complete();

        playing = false;

        RemoveAnimationListeners();
    }

    protected virtual void OnAnimationComplete(string trigger)
    {
        if (!IsActive)
        {
            return;
        }

        if (Trigger != trigger)
        {
            return;
        }

        Complete();
    }

    private void Schedule()
    {
        playTime = Time.time + Delay;
    }

    private void Play()
    {
        // With Continuation set, a trigger that is already current is left running instead of
        // restarted, but listeners are still added.
        if (!Continuation || !animationController.IsCurrent(Trigger))
        {
            animationController.Play(Trigger);
        }

        AddAnimationListeners();
        playTime = 0;
        playing = true;
    }

    private void AddAnimationListeners()
    {
        animationController.AnimationCompleteEvent += OnAnimationComplete;
    }

    private void RemoveAnimationListeners()
    {
        animationController.AnimationCompleteEvent -= OnAnimationComplete;
    }
}
