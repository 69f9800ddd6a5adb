/*
 * Gives the alert view model a CurrencyDialogContext, which CurrencyDialogModel reads back by a
 * cast.
 */
namespace UI
{
	public class CurrencyDialogViewModel : AlertDialogViewModel
	{
		protected override void CreateContext()
		{
			context = new CurrencyDialogContext(Model as CurrencyDialogModel);
		}
	}
}
