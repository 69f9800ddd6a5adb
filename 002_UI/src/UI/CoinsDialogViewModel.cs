/*
 * Builds the coins dialog context from this view model's model, cast to CoinsDialogModel.
 */
namespace UI
{
    public class CoinsDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new CoinsDialogContext(Model as CoinsDialogModel);
        }
    }
}
