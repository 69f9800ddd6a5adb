/*
 * Drives the weight of one named animation layer over time. Play sets a target weight and an end
 * time, Stop drops the target to zero, and each active, unpaused Update moves the current weight
 * toward the target at BlendSpeed per second before writing it to the layer. Once the end time
 * passes, the target is forced to zero, and CompleteOnEnd finishes the behavior after the weight
 * has reached zero.
 */
using UnityEngine;

public class AnimationLayerBehavior : Behavior
{
    public string Layer;
    public string Trigger;
    public float Weight = 1;
    public float BlendSpeed = 1;
    public float Duration = -1;
    public bool PlayOnBegin = false;
    public bool CompleteOnEnd = false;

    /// <summary>
    /// Starts at zero, so before the first Play every active frame forces the target weight to
    /// zero.
    /// </summary>
    private float endTime;
    private float currentWeight;
    private float targetWeight;

    protected override void Update()
    {
        base.Update();

        if (!IsActive || paused)
        {
            return;
        }

        // Go to zero weight
        if (Time.time >= endTime)
        {
            targetWeight = 0;

            // Complete
            if (CompleteOnEnd && currentWeight == targetWeight && targetWeight == 0)
            {
                Complete();
            }
        }

        // Blend between target
        float difference = targetWeight - currentWeight;
        if (difference > 0)
        {
            currentWeight = Mathf.Min(currentWeight + Time.deltaTime * BlendSpeed, targetWeight);
        }
        else if (difference < 0)
        {
            currentWeight = Mathf.Max(currentWeight - Time.deltaTime * BlendSpeed, targetWeight);
        }

        // Set layer weight
        animationController.SetLayerWeight(Layer, currentWeight);
    }

    public override void Begin()
    {
        base.Begin();

        if (PlayOnBegin)
        {
            Play();
        }
    }

    public void Play()
    {
        // The trigger fires only for a non-positive weight or a set duration.
        if (Weight <= 0 || Duration > -1)
        {
            animationController.Play(Trigger);
        }

        targetWeight = Weight;
        // A Duration of -1 or less means no end time.
        endTime = Duration > -1? Time.time + Duration: Mathf.Infinity;
    }

    public void Play(float weight, float blendSpeed, float duration = -1)
    {
        Weight = weight;
        BlendSpeed = blendSpeed;
        Duration = duration;

        Play();
    }

    public void Play(string trigger, float weight, float blendSpeed, float duration = -1)
    {
        Trigger = trigger;

        Play(weight, blendSpeed, duration);
    }

    public void Stop()
    {
        targetWeight = 0;
    }

    public void Stop(float blendSpeed)
    {
        BlendSpeed = blendSpeed;

        Stop();
    }
}
