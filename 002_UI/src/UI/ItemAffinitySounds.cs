/*
 * Plays the clip assigned to an element through NGUITools. Metal, Fire, Water, Nature and Light
 * each map to their own clip, and every other element value falls back to NoneSound. The clips are
 * set on the component, so a new element needs a new field and branch, or it will play NoneSound.
 */
using UnityEngine;
using Proto;

namespace UI
{
  public class ItemAffinitySounds : MonoBehaviour
  {
    public AudioClip MetalSound;
    public AudioClip FireSound;
    public AudioClip WaterSound;
    public AudioClip NatureSound;
    public AudioClip LightSound;
    public AudioClip NoneSound;

    public void PlayAffinitySound(Element element)
    {
      if (element == Element.Metal)
      {
        NGUITools.PlaySound(MetalSound);
      }
      else if (element == Element.Fire)
      {
        NGUITools.PlaySound(FireSound);
      }
      else if (element == Element.Water)
      {
        NGUITools.PlaySound(WaterSound);
      }
      else if (element == Element.Nature)
      {
        NGUITools.PlaySound(NatureSound);
      }
      else if (element == Element.Light)
      {
        NGUITools.PlaySound(LightSound);
      }
      else
      {
        NGUITools.PlaySound(NoneSound);
      }
    }
  }
}
