/*
 * Tints a character by layering an additive and a multiplicative gradient modifier onto its
 * colors, either at once or after a delay. Both modifiers are blended out when the behavior
 * completes. With CompleteOnAnimationComplete set, the end of the additive gradient's animation
 * calls End, which reaches Complete and so the removal.
 */
using System.Collections;
using UnityEngine;

public class AnimateColorBehavior : Behavior
{
    public enum TargetType
    {
        Self,
        Opponent,
    }

    public TargetType Target;
    public float Duration = 1;
    public bool Loop = false;
    public float BlendInDuration = 0.25f;
    public float BlendOutDuration = 0.25f;
    public Gradient AddGradient;
    public Gradient MultiplyGradient;
    public float Delay = 0;

    public bool CompleteOnAnimationComplete = false;
    private float scheduledTime;
    private ColorModifier add;
    private ColorModifier multiply;

    /// <summary>
    /// Resolved on each access, so it follows whatever opponent the bound character reports at that
    /// moment.
    /// </summary>
    private Dungeons.DungeonCharacter Character
    {
        get
        {
            return Target == TargetType.Self? self: opponent;
        }
    }

    public override void Begin()
    {
        base.Begin();

        if (Delay <= 0)
        {
            BeginAnimation();
        }
        else
        {
            StartCoroutine(Schedule());
        }
    }

    protected override void Complete()
    {
        base.Complete();

        EndAnimation();
    }

    private void OnColorAnimationComplete(ColorModifier modifier)
    {
        // Unsubscribes before calling End so this handler runs at most once for a given modifier.
        modifier.AnimationCompleteEvent -= OnColorAnimationComplete;
        End();
    }

    private IEnumerator Schedule()
    {
        scheduledTime = Time.time + Delay;
        while (Time.time < scheduledTime)
        {
            yield return null;
        }

        BeginAnimation();
    }

    private void BeginAnimation()
    {
        add = Character.AddColor.BeginGradient(AddGradient, Duration, Loop, BlendInDuration);
        multiply = Character.MultiplyColor.BeginGradient(MultiplyGradient, Duration, Loop, BlendInDuration);

        if (CompleteOnAnimationComplete)
        {
            add.AnimationCompleteEvent += OnColorAnimationComplete;
        }

        scheduledTime = 0;
    }

    private void EndAnimation()
    {
        // Guards the case where Complete runs during the delay, before any gradient was started.
        if (add == null)
        {
            return;
        }

        Character.AddColor.RemoveModifier(add, BlendOutDuration);
        Character.MultiplyColor.RemoveModifier(multiply, BlendOutDuration);
    }
}
