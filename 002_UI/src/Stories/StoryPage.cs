namespace Stories
{
  using UnityEngine;
  
  /// <summary>
  /// A story page: a prefab of panels and tweens shown over the game by the page camera. Its tweens
  /// are grouped into steps by StoryPageTween.Step: Initialize plays step 0, NextStep the next step
  /// in order and Skip the last. The page stays until Hide, which raises CompleteEvent and puts it
  /// back in the object pool.
  /// </summary>
  public class StoryPage : MonoBehaviour {
    public delegate void StoryPageEventHandler(StoryPage page);
    public event StoryPageEventHandler CompleteEvent;
    
    /// <summary>
    /// In the order of the step data's imageAssetIds and texts.
    /// </summary>
    public StoryPagePanel[] Panels = new StoryPagePanel[0];
    
    public int SectionId { get; private set; }
    public int SkipToStepId { get; private set; }
    
    public bool IsOnLastStep
    {
      get { return step >= lastStep; }
    }
    
    private StoryPageTween[] tweens;
    private int step;
    private int lastStep;
    
    public void Initialize(StoryStepPage page)
    {
      if (tweens == null) {
        tweens = GetComponentsInChildren<StoryPageTween>(true);
        
        foreach (StoryPageTween tween in tweens) {
          lastStep = Mathf.Max(lastStep, tween.Step);
        }
      }
      
      SectionId = page.SectionId;
      SkipToStepId = page.Data.skipToStepId;
      
      StopTweens();
      
      for (int i = 0; i < Panels.Length; i++) {
        StoryImage image = i < page.Data.imageAssetIds.Count ? StoryManager.Instance.Images.GetImage(page.Data.imageAssetIds[i]) : null;
        string text = i < page.Data.texts.Count ? page.Data.texts[i] : null;
        
        Panels[i].Initialize(image, text);
      }
      
      PlayStep(0);
    }
    
    public void NextStep()
    {
      if (IsOnLastStep) {
        return;
      }
      
      StopTweens();
      PlayStep(step + 1);
    }
    
    /// <summary>
    /// The steps in between are not played.
    /// </summary>
    public void Skip()
    {
      if (IsOnLastStep) {
        return;
      }
      
      StopTweens();
      PlayStep(lastStep);
    }
    
    public void Hide()
    {
      StopTweens();
      
      if (CompleteEvent != null) {
        CompleteEvent(this);
      }
      
      ObjectPool.Instance.ReturnObject(gameObject);
    }
    
    private void PlayStep(int index)
    {
      step = index;
      
      foreach (StoryPageTween tween in tweens) {
        if (tween.Step == index) {
          tween.Play();
        }
      }
    }
    
    private void StopTweens()
    {
      foreach (StoryPageTween tween in tweens) {
        tween.Stop();
      }
    }
  }
}
