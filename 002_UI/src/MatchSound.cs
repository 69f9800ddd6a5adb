using UnityEngine;

using Proto;

#if !TEST
public class MatchSound : MonoBehaviour
{
    public Element Element;
    public AudioSource Sound;

    public void Play()
    {
        Sound.Play();
    }
}
#endif
