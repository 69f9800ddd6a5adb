namespace UI
{
	public class HomeNavViewModel : UIViewModel
	{
		public HomeNavModel Model;

		public HomeNavContext Context
		{
			get { return (HomeNavContext)context; }
		}

		/// <summary>
		/// The tabs show on Home and on each screen they lead to.
		/// </summary>
		public override bool IsCurrent
		{
			get { return HomeNavModel.TabIndex(Singleton<UIController>.Instance.CurrentState) >= 0; }
		}

		private void Awake()
		{
			state = UIState.Home;
			context = new HomeNavContext(Model);
			View.SetContext(context);
			Model.ViewModel = this;
		}
	}
}
