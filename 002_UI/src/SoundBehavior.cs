/*
 * Plays a sound on the acting character when begun, optionally after Delay seconds, preferring the
 * named Sound over a RandomSound component on the same object.
 */
using UnityEngine;


public class SoundBehavior : Behavior
{
    public string Sound;
    public float Delay;

    private RandomSound sound;

    public override void Begin()
    {
        base.Begin();

        if (sound == null) sound = GetComponent<RandomSound>();

        if (Delay > 0f) Invoke("PlaySound", Delay);
        else PlaySound();
    }

    public override void End()
    {
        base.End();

        // Ending before Delay elapses cancels the pending play.
        CancelInvoke("PlaySound");
    }

    private void PlaySound()
    {
        if (!string.IsNullOrEmpty(Sound)) self.PlaySound(Sound);
        else self.PlaySound(sound);
    }
}
