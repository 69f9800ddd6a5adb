/*
 * Creates the emeralds dialog context around this view model's model, cast to EmeraldsDialogModel.
 */
namespace UI
{
    public class EmeraldsDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new EmeraldsDialogContext(Model as EmeraldsDialogModel);
        }
    }
}
