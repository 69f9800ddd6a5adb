/*
 * Creates the MessageDialogContext, passing this view model's Model as a MessageDialogModel.
 */
namespace UI
{
	public class MessageDialogViewModel : AlertDialogViewModel
	{
		public MessageDialogViewModel()
		{

		}

		protected override void CreateContext()
		{
			context = new MessageDialogContext(this.Model as MessageDialogModel);
		}
	}
}
