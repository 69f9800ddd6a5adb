using EZData;

namespace UI
{
  /// <summary>
  /// Context used to populate a story container view and send events back to the model.
  /// </summary>
  public class StoryContext : UIRootContext
  {
    #region Fields

    /// <summary>
    /// Receives every view event raised through this context.
    /// </summary>
    StoryModel model;

    readonly Property<bool> _privateShowSkipButtonProperty = new Property<bool>();

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="StoryContext"/> class.
    /// </summary>
    /// <param name="model">Story model.</param>
    public StoryContext(StoryModel model)
    {
      this.model = model;
    }

    #endregion

    #region Properties

    public Property<bool> ShowSkipButtonProperty
    {
      get
      {
        return _privateShowSkipButtonProperty;
      }
    }

    /// <summary>
    /// Set by the model after a blocked or early tap. It is cleared when the page is skipped or can
    /// no longer be skipped.
    /// </summary>
    public bool ShowSkipButton
    {
      get
      {
        return ShowSkipButtonProperty.GetValue();
      }
      set
      {
        ShowSkipButtonProperty.SetValue(value);
      }
    }

    #endregion

    #region Interface

    /// <summary>
    /// These forward to the model, which decides whether the input counts.
    /// </summary>
    public void Tap()
    {
      model.Tap();
    }

    public void TapBlocked()
    {
      model.TapBlocked();
    }

    public void SkipPage()
    {
      model.SkipPage();
    }

    #endregion
  }
}
