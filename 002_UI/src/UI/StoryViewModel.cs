using Stories;
using UnityEngine;

namespace UI
{
  /// <summary>
  /// Manages the backing data model for the container screen.
  /// </summary>
  public class StoryViewModel : UIViewModel
  {
    #region Fields

    public StoryModel Model;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the container context.
    /// </summary>
    /// <value>The container context.</value>
    public StoryContext Context { get { return (StoryContext)context; } }

    #endregion

    #region Unity

    /// <summary>
    /// Model.ViewModel is only valid after this runs. StoryModel first reads Context through it in
    /// Start, which follows every Awake.
    /// </summary>
    void Awake()
    {
      state = UIState.Story;
      context = new StoryContext(Model);
      View.SetContext(Context);

      Model.ViewModel = this;
    }

    #endregion
  }
}
