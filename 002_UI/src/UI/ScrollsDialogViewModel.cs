/*
 * Creates the scrolls dialog context around this view model's model, cast to ScrollsDialogModel.
 */
namespace UI
{
    public class ScrollsDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new ScrollsDialogContext(Model as ScrollsDialogModel);
        }
    }
}
