/*
 * Hands its trigger, speed, delay and completion settings to the bound character's Animate call on
 * Begin, and does nothing if no character is bound.
 */
using UnityEngine;

public class AnimateBehavior : Behavior
{
    public string Trigger;
    public float Speed = 1;
    public bool AffectAnimationSpeed = true;
    public bool IgnoreSpeedScale = false;
    public float Delay = 0;
    public float NormalizedCompleteTime = -1;

    public override void Begin()
    {
        base.Begin();

        if (self == null)
        {
            return;
        }

        self.Animate(Trigger, Speed, Delay, NormalizedCompleteTime, AffectAnimationSpeed, IgnoreSpeedScale);
    }
}
