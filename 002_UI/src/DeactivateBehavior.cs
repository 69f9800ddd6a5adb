/*
 * Deactivates the bound character on Begin, either immediately or from a coroutine that waits
 * Delay seconds.
 */
using System.Collections;
using UnityEngine;

public class DeactivateBehavior : Behavior
{
    public float Delay = 0;
    private float scheduledTime;

    public override void Begin()
    {
        base.Begin();

        if (Delay <= 0)
        {
            Deactivate();
        }
        else
        {
            StartCoroutine(Schedule());
        }
    }

    private IEnumerator Schedule()
    {
        // Measured against Time.time, so the wait follows Unity's scaled game time rather than
        // this behavior's timeScale.
        scheduledTime = Time.time + Delay;
        while (Time.time < scheduledTime)
        {
            yield return null;
        }

        Deactivate();
    }

    private void Deactivate()
    {
        self.Deactivate();

        scheduledTime = 0;
    }
}
