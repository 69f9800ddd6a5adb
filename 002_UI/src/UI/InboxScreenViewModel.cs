/*
 * Awake tags this screen as the Inbox state, builds its context over Model, hands that context to
 * View and points Model back here.
 */
namespace UI
{
  public class InboxScreenViewModel : UIViewModel
  {
    public InboxScreenModel Model;

    public InboxScreenContext Context
    {
      get { return (InboxScreenContext)context; }
    }

    private void Awake()
    {
      state = UIState.Inbox;
      context = new InboxScreenContext(Model);

      View.SetContext(context);
      Model.ViewModel = this;
    }
  }
}
