using UnityEngine;
using Foundation;
using Proto;

namespace UI
{
  /// <summary>
  /// Controls behavior of the coins dialog
  /// </summary>
  public class CoinsDialogModel : AlertDialogModel
  {
    #region Inspector Data

    // Video prefab
    public GameObject VideoDialog;

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Shows the alert dialog
    /// </summary>
    public static bool Show(GameObject prefab)
    {
      // Any dialog already showing is closed first, even if this prefab then yields no dialog.
      if (Manager.Showing == true)
      {
        Manager.Close();
      }

      CoinsDialogModel dialog = Manager.Get(prefab) as CoinsDialogModel;

      if (dialog == null)
      {
        // Returns false when the prefab does not give a CoinsDialogModel. Nothing is shown then.
        return false;
      }

      dialog.Configure();

      // Show the dialog

      return DialogModel.Manager.Show(dialog);
    }

    #endregion

    #region Properties

    // Convenience handler
    CoinsDialogContext Context
    {
      get { return ViewModel.context as CoinsDialogContext; }
    }

    #endregion

    #region Events and Delegates

    /// <summary>
    /// Called to initially configure the dialog
    /// </summary>
    public override void Configure()
    {
      base.Configure();

      // Setup the video context

      Context.Video = new VideoContext(Currency.COIN, VideoDialog);

      // Update relevant data on demand

      UpdateViewModel();

      // Handle timed updates

      StopAllCoroutines();
      // Stopping first keeps a single refresh loop when the dialog is configured again.
      StartCoroutine(UpdateRoutine());
    }

    /// <summary>
    /// Go to main giving the player a reason to explore
    /// </summary>
    public void Play()
    { 
      // Each action closes this dialog before switching screens.
      DialogManager.Instance.Close();

      // Go to the map

      UIController.Instance.SetState(UIState.Map);
    }

    /// <summary>
    /// Go to the buddies screen
    /// </summary>
    public void Allies()
    {
      DialogManager.Instance.Close();

      // Go to the Buddies screen

      UIController.Instance.SetState(UIState.Friends);

      // Select the Allies tab

      if (FriendsScreenModel.Instance != null)
      {
        FriendsScreenModel.Instance.SelectAllies();
      }
    }

    /// <summary>
    /// Go to shop in case the player wants to buy more coins.
    /// </summary>
    public void Shop()
    {
      DialogManager.Instance.Close();

      // Go to the shop items
      if (ShopScreenModel.Instance != null)
      {
        ShopScreenModel.Instance.SetState(UIShopState.Items);
      }
    }

    /// <summary>
    /// Show a video
    /// </summary>
    public void Watch()
    {
      DialogManager.Instance.Close();

      // Watch the approriate video

      Context.Video.Watch(false);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Called to configure the view model context
    /// </summary>
    private void UpdateViewModel()
    {
    }

    /// <summary>
    /// Refreshes model anchors and layouts
    /// </summary>
    private System.Collections.IEnumerator UpdateRoutine()
    {
      // Allow timed refreshes
      WaitForSeconds wait = new WaitForSeconds(1f);

      // Refreshes the video context once a second until the coroutines are stopped or the game
      // object is deactivated. One WaitForSeconds is reused.
      while (true)
      {
        Context.Video.UpdateContext();

        yield return wait;
      }
    }
    #endregion
  }
}
