/*
 * At Awake, tags the screen Gacha, binds a new model-backed context to the view, and links the
 * model back.
 */
namespace UI
{
	public class GachaScreenViewModel : UIViewModel
	{
		public GachaScreenModel Model;

		public GachaScreenContext Context
		{
			get { return (GachaScreenContext)context; }
		}

		private void Awake()
		{
			state = UIState.Gacha;
			this.context = new GachaScreenContext(Model);
			View.SetContext(this.context);
			Model.ViewModel = this;
		}
	}
}
