/*
 * Creates a ShieldRewardDialogContext so the dialog gains the ShowEffects property.
 */
using EZData;

namespace UI
{
	public class ShieldRewardDialogViewModel : AlertDialogViewModel
	{
		public ShieldRewardDialogViewModel ()
		{
		}

		protected override void CreateContext ()
	    {
		    context = new ShieldRewardDialogContext(Model as ShieldRewardDialogModel);
	    }
	}
}
