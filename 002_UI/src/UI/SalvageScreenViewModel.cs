/*
 * On Awake, builds the salvage context around Model, binds the view to it, and hands the model
 * this view model.
 */
namespace UI
{
	public class SalvageScreenViewModel : UIViewModel
	{
		public SalvageScreenModel Model;

		public SalvageScreenContext Context
		{
			get { return (SalvageScreenContext)context; }
		}

		private void Awake()
		{
			state = UIState.Salvage;
			this.context = new SalvageScreenContext(Model);
			View.SetContext(this.context);
			Model.ViewModel = this;
		}
	}
}
