/*
 * Makes the alert dialog view model build a NameChangeDialogContext for its model.
 */
namespace UI
{
    public class NameChangeDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new NameChangeDialogContext(Model as NameChangeDialogModel);
        }
    }
}
