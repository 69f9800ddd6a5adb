/*
 * Gives the profile dialog its ProfileDialogContext, built from the model cast to
 * ProfileDialogModel.
 */
namespace UI
{
    public class ProfileDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new ProfileDialogContext(Model as ProfileDialogModel);
        }
    }
}
