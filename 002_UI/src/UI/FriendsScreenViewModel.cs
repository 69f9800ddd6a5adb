/*
 * Awake builds a FriendsScreenContext on the Model, hands it to the View and points the Model back
 * here.
 */
namespace UI
{
  public class FriendsScreenViewModel : UIViewModel
  {
    public FriendsScreenModel Model;

    public FriendsScreenContext Context
    {
      // The cast holds because Awake stores a FriendsScreenContext.
      get { return (FriendsScreenContext)context; }
    }

    /// <summary>
    /// Must run before FriendsScreenModel.Start, which reads ViewModel.
    /// </summary>
    private void Awake()
    {
      state = UIState.Friends;
      context = new FriendsScreenContext(Model);

      View.SetContext(context);
      Model.ViewModel = this;
    }
  }
}
