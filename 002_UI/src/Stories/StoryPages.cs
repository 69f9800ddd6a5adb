/*
 * Preloads story page prefabs and shows one page at a time. Load gathers nonzero page asset IDs
 * from the local player's story sections in the current location, skipping cached ones, and loads
 * each into a cache. ShowPage hides the current page, takes a pooled instance of the requested
 * prefab, initializes it and hands audio to the page camera; when the page raises CompleteEvent,
 * audio returns to the main camera and ActivePage is cleared. SkipPage and NextStep forward to the
 * active page and do nothing when none is shown.
 */
namespace Stories
{
  using System.Collections.Generic;
  using UnityEngine;

  public class StoryPages {
    private Dictionary<int, StoryPage> pages = new Dictionary<int, StoryPage>();
    
    public bool IsPageActive
    {
      get { return ActivePage != null; }
    }
    
    public bool IsPageOnLastStep
    {
      get { return ActivePage != null && ActivePage.IsOnLastStep; }
    }
    
    public StoryPage ActivePage { get; private set; }
    
    public Foundation.Task Load()
    {
      HashSet<int> assetIds = GetPageAssetIds();
      List<Foundation.Task> tasks = new List<Foundation.Task>();
      
      foreach (int assetId in assetIds) {
        tasks.Add(LoadPage(assetId));
      }
      
      return Foundation.Task.WhenAll(tasks);
    }
    
    public void ShowPage(StoryStepPage page)
    {
      // The old page is hidden even when the new request is empty or its prefab is missing.
      if (ActivePage != null) {
        ActivePage.Hide();
      }
      
      if (page == null || page.Data.assetId == 0) {
        return;
      }
      
      if (!pages.ContainsKey(page.Data.assetId)) {
        Debug.LogWarning("Story page with asset ID " + page.Data.assetId + " not found.");
        return;
      }
      
      ActivePage = ObjectPool.Instance.GetObjectWithComponent<StoryPage>(pages[page.Data.assetId], true);
      ActivePage.gameObject.SetParent(StoryManager.Instance.gameObject, true);
      ActivePage.Initialize(page);
      
      EnableAudioListener();
      
      // Removed in OnPageComplete, so a pooled instance reused later does not carry a second
      // handler.
      ActivePage.CompleteEvent += OnPageComplete;
    }
    
    public void SkipPage()
    {
      // Unity's object test also treats a destroyed page as absent.
      if (!ActivePage) {
        return;
      }
      
      ActivePage.Skip();
    }
    
    public void NextStep()
    {
      if (!ActivePage) {
        return;
      }
      
      ActivePage.NextStep();
    }
    
    private void OnPageComplete(StoryPage page)
    {
      page.CompleteEvent -= OnPageComplete;
      
      DisableAudioListener();
      
      ActivePage = null;
    }
    
    private HashSet<int> GetPageAssetIds()
    {
      HashSet<int> assetIds = new HashSet<int>();
      Service.Player player = Service.PlayerManager.Instance.LocalPlayer;
      
      foreach (int id in player.Data.storySectionIds) {
        GetSectionPageAssetIds(Service.ContentManager.Instance.Content.StorySections[id], assetIds);
      }
      
      return assetIds;
    }
    
    private void GetSectionPageAssetIds(Proto.StorySection section, HashSet<int> assetIds)
    {
      if (!StoryManager.Instance.IsSectionInLocation(section)) {
        return;
      }
      
      foreach (Proto.StoryStep step in section.steps) {
        GetStepPageAssetIds(step, assetIds);
      }
    }
    
    private void GetStepPageAssetIds(Proto.StoryStep step, HashSet<int> assetIds)
    {
      if (step.page != null) {
        AddPageAssetId(step.page.assetId, assetIds);
      }
    }
    
    private void AddPageAssetId(int id, HashSet<int> assetIds)
    {
      if (id == 0 || assetIds.Contains(id) || pages.ContainsKey(id)) {
        return;
      }
      
      assetIds.Add(id);
    }
    
    private Foundation.Task LoadPage(int assetId)
    {
      if (pages.ContainsKey(assetId)) {
        return null;
      }
      
      return Assets.AssetManager.LoadIdAs<StoryPage>(assetId).ContinueWith((t) => {
        pages[assetId] = t.Result;
      });
    }
    
    private void EnableAudioListener()
    {
      SwitchAudioListeners(StoryManager.Instance.PageCamera, Camera.main);
    }
    
    private void DisableAudioListener()
    {
      SwitchAudioListeners(Camera.main, StoryManager.Instance.PageCamera);
    }
    
    /// <summary>
    /// The listener being switched off is disabled before the other is enabled, so two are not
    /// active at once here; either camera may be missing.
    /// </summary>
    private void SwitchAudioListeners(Camera enable, Camera disable)
    {
      AudioListener disableListener = disable ? disable.GetComponent<AudioListener>() : null;
      
      if (disableListener) {
        disableListener.enabled = false;
      }
      
      AudioListener enableListener = enable ? enable.GetComponent<AudioListener>() : null;
      
      if (enableListener) {
        enableListener.enabled = true;
      }
    }
  }
}
