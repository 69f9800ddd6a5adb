/*
 * Makes the alert view model create a LoginRewardDialogContext for its login reward model.
 */
using UI;
using EZData;

namespace UI
{
    public class LoginRewardDialogViewModel : AlertDialogViewModel
    {
        protected override void CreateContext()
        {
            context = new LoginRewardDialogContext(Model as LoginRewardDialogModel);
        }
    }
}
