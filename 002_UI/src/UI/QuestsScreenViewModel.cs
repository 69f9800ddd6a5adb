/*
 * Binds the quests screen on wake: builds a context over Model, gives it to the view, then links
 * Model back.
 */
namespace UI
{
  public class QuestsScreenViewModel : UIViewModel
  {
    public QuestsScreenModel Model;

    public QuestsScreenContext Context
    {
      // Null until Awake has set context.
      get { return (QuestsScreenContext)context; }
    }

    /// <summary>
    /// Must run before QuestsScreenModel.Start, which reads ViewModel.
    /// </summary>
    private void Awake()
    {
      state = UIState.Quests;
      context = new QuestsScreenContext(Model);

      View.SetContext(context);
      Model.ViewModel = this;
    }
  }
}
