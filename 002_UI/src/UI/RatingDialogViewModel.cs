/*
 * Creates the rating dialog context around this view model's model, cast to RatingDialogModel.
 */
namespace UI
{
    public class RatingDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new RatingDialogContext(Model as RatingDialogModel);
        }
    }
}
