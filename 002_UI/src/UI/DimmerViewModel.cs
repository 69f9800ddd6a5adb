namespace UI
{
	public class DimmerViewModel : UIViewModel
	{
		public DimmerModel Model;

		public DimmerContext Context
		{
			get { return (DimmerContext)context; }
		}

		/// <summary>
		/// Shown while a dialog is.
		/// </summary>
		public override bool IsCurrent
		{
			get { return Singleton<DialogManager>.Instance.Showing; }
		}

		/// <summary>
		/// Follows the dialogs at once: no screen cross-fade, so it never holds the UI controller
		/// busy.
		/// </summary>
		public override void UpdateVisibility()
		{
			if (IsCurrent)
			{
				Show(0f, 0f);
			}
			else if (View.gameObject.activeSelf)
			{
				Hide(0f);
			}
		}

		private void Awake()
		{
			context = new DimmerContext(Model);
			View.SetContext(context);
			Model.ViewModel = this;
		}
	}
}
