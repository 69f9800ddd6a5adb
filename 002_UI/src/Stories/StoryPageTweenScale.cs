/*
 * Tweens a story page panel's scale from its current value to a target over Duration, or sets it
 * at once when Duration is zero or less, then calls Complete.
 */
namespace Stories
{
  using UnityEngine;
  
  public class StoryPageTweenScale : StoryPageTween {
    public StoryPagePanel Panel;
    public Vector2 Scale;
    
    private void Awake()
    {
      iTween.Init(gameObject);
    }
    
    protected override void Execute()
    {
      if (Duration > 0) {
        iTween.ValueTo(gameObject, iTween.Hash("from", Panel.Scale, "to", Scale, "time", Duration, "easetype", EaseType, "onupdate", "UpdateScale", "oncomplete", "Complete"));
      } else {
        UpdateScale(Scale);
        Complete();
      }
    }
    
    private void UpdateScale(Vector2 scale)
    {
      Panel.SetScale(scale);
    }
  }
}
