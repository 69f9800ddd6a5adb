/*
 * In Awake, creates the ranked screen's context from the model, binds it to the view and links the
 * model back.
 */
using UI;

namespace UI
{
	public class RankedScreenViewModel : UIViewModel
	{
		public RankedScreenModel Model;
		public RankedScreenContext Context
		{
			get
			{
				return (RankedScreenContext)context;
			}

		}

		private void Awake()
		{
			state = UIState.Ranked;
			context = new RankedScreenContext(Model);
			View.SetContext(context);
			Model.ViewModel = this;
		}
	}
}
