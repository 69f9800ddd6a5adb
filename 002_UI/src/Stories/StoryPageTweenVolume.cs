/*
 * Fades an audio source toward a target volume over Duration, or jumps to it when Duration is not
 * positive, then calls Complete.
 */
namespace Stories
{
  using UnityEngine;
  
  public class StoryPageTweenVolume : StoryPageTween {
    public AudioSource Audio;
    public float Volume;
    
    private void Awake()
    {
      iTween.Init(gameObject);
    }
    
    protected override void Execute()
    {
      // Non-looping audio is restarted when fading up; UpdateVolume also starts any stopped source
      // once the volume rises above zero and stops it at zero.
      if (!Audio.loop && Volume > 0) {
        Audio.Play();
      }
      
      if (Duration > 0) {
        iTween.ValueTo(gameObject, iTween.Hash("from", Audio.volume, "to", Volume, "time", Duration, "easetype", EaseType, "onupdate", "UpdateVolume", "oncomplete", "Complete"));
      } else {
        UpdateVolume(Volume);
        Complete();
      }
    }
    
    private void UpdateVolume(float value)
    {
      if (!Audio.isPlaying && value > 0) {
        Audio.Play();
      }
      
      Audio.volume = value;
      
      if (value <= 0) {
        Audio.Stop();
      }
    }
  }
}
