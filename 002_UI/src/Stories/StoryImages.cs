/*
 * Preloads the image prefabs used by story dialogs and pages, and serves them by asset ID. Load
 * walks the local player's story sections, keeps only those StoryManager reports as in the current
 * location, gathers every nonzero image ID from each step's dialog and page, drops IDs already
 * cached, and starts one asset load per ID, each filling the cache when it finishes. GetImage
 * reads only that cache, so images must be loaded before the StoryStepDialog objects that need
 * them are built.
 */
namespace Stories
{
  using System.Collections.Generic;
  using UnityEngine;
  
  public class StoryImages {
    /// <summary>
    /// Cache keyed by asset ID, filled by load continuations and never emptied by this class.
    /// </summary>
    private Dictionary<int, StoryImage> images = new Dictionary<int, StoryImage>();
    
    public Foundation.Task Load()
    {
      HashSet<int> assetIds = GetImageAssetIds();
      List<Foundation.Task> tasks = new List<Foundation.Task>();
      
      foreach (int assetId in assetIds) {
        tasks.Add(LoadImage(assetId));
      }
      
      return Foundation.Task.WhenAll(tasks);
    }
    
    public StoryImage GetImage(int assetId)
    {
      // Zero is the no-image ID, so it returns null without a warning.
      if (assetId == 0) {
        return null;
      }
      
      if (!images.ContainsKey(assetId)) {
        Debug.LogWarning("Story image with asset ID " + assetId + " not found.");
        return null;
      }
      
      return images[assetId];
    }
    
    private HashSet<int> GetImageAssetIds()
    {
      HashSet<int> assetIds = new HashSet<int>();
      Service.Player player = Service.PlayerManager.Instance.LocalPlayer;
      
      foreach (int id in player.Data.storySectionIds) {
        GetSectionImageAssetIds(Service.ContentManager.Instance.Content.StorySections[id], assetIds);
      }
      
      return assetIds;
    }
    
    private void GetSectionImageAssetIds(Proto.StorySection section, HashSet<int> assetIds)
    {
      if (!StoryManager.Instance.IsSectionInLocation(section)) {
        return;
      }
      
      foreach (Proto.StoryStep step in section.steps) {
        GetStepImageAssetIds(step, assetIds);
      }
    }
    
    private void GetStepImageAssetIds(Proto.StoryStep step, HashSet<int> assetIds)
    {
      if (step.dialog != null) {
        AddImageAssetId(step.dialog.imageAssetId, assetIds);
      }
      
      if (step.page != null) {
        foreach (int id in step.page.imageAssetIds) {
          AddImageAssetId(id, assetIds);
        }
      }
    }
    
    private void AddImageAssetId(int id, HashSet<int> assetIds)
    {
      // Skips the no-image ID, repeats within one Load, and images cached by an earlier Load.
      if (id == 0 || assetIds.Contains(id) || images.ContainsKey(id)) {
        return;
      }
      
      assetIds.Add(id);
    }
    
    private Foundation.Task LoadImage(int assetId)
    {
      if (images.ContainsKey(assetId)) {
        return null;
      }
      
      return Assets.AssetManager.LoadIdAs<StoryImage>(assetId).ContinueWith((t) => {
        images[assetId] = t.Result;
      });
    }
  }
}
