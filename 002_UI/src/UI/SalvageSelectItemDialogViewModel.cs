namespace UI
{
	public class SalvageSelectItemDialogViewModel : ItemSelectDialogViewModel
	{
		/// <summary>
		/// Replaces the base context so the view can bind the salvage-specific properties.
		/// </summary>
		protected override void CreateContext()
		{
			this.Context = new SalvageSelectItemDialogContext(Model as SalvageSelectItemDialogModel);
		}
	}
}
