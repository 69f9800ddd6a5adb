using UnityEngine;

namespace UI
{
  /// <summary>
  /// Backing data for the skills screen
  /// </summary>
  public class SkillsScreenViewModel : UIViewModel
  {
    public SkillsScreenModel Model;

    #region Properties

    /// <summary>
    /// Data context for the skills view
    /// </summary>
    public SkillsScreenContext Context
    {
      get { return (SkillsScreenContext)context; }
    }

    #endregion

    #region Events

    /// <summary>
    /// Called on startup
    /// </summary>
    void Awake()
    {
      state = UIState.Spells;

      context = new SkillsScreenContext(Model);
      View.SetContext(context);

      // The model reads ViewModel in its Start, which runs after this Awake.
      Model.ViewModel = this;
    }

    #endregion
  }
}
