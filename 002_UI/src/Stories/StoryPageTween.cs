namespace Stories
{
  using UnityEngine;
  
  /// <summary>
  /// One change a story page makes when it reaches Step. A subclass runs it over Duration seconds
  /// with EaseType and calls Complete when it is done (at once when Duration is not positive).
  /// </summary>
  public abstract class StoryPageTween : MonoBehaviour {
    public int Step;
    public float Duration;
    public iTween.EaseType EaseType = iTween.EaseType.linear;
    
    public bool Running { get; private set; }
    
    public void Play()
    {
      Running = true;
      Execute();
    }
    
    /// <summary>
    /// Leaves a running tween where it stands. This stops every iTween on the object.
    /// </summary>
    public void Stop()
    {
      if (!Running) {
        return;
      }
      
      Running = false;
      iTween.Stop(gameObject);
    }
    
    protected abstract void Execute();
    
    /// <summary>
    /// Also iTween's "oncomplete", which reaches every behaviour on the object, so it may come to a
    /// tween that is not running.
    /// </summary>
    protected void Complete()
    {
      Running = false;
    }
  }
}
