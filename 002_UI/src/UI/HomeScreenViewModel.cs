/*
 * In Awake, builds the Home screen's context over the model, binds it to the view, and links the
 * model back to this view model.
 */
namespace UI
{
	public class HomeScreenViewModel : UIViewModel
	{
		public HomeScreenModel Model;

		public HomeScreenContext Context
		{
			get { return (HomeScreenContext)context; }
		}

		/// <summary>
		/// Runs before HomeScreenModel.Start, which reads ViewModel.
		/// </summary>
		private void Awake()
		{
			state = UIState.Home;
			context = new HomeScreenContext(Model);
			View.SetContext(context);
			// HomeScreenModel reads IsCurrent and Context through this link.
			Model.ViewModel = this;
		}
	}
}
