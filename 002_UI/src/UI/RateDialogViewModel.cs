/*
 * Makes the dialog's context a RateDialogContext built from its model cast to RateDialogModel.
 */
using UI;

namespace UI
{
	public class RateDialogViewModel : AlertDialogViewModel
	{
		protected override void CreateContext()
		{
			context = new RateDialogContext(Model as RateDialogModel);
		}
	}
}
