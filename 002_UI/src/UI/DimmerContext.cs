namespace UI
{
	/// <summary>
	/// Binding surface of the dimmer behind the dialogs; it has no values of its own.
	/// </summary>
	public class DimmerContext : UIRootContext
	{
		public IDimmerModel Model;

		public DimmerContext(IDimmerModel model)
		{
			Model = model;
		}
	}
}
