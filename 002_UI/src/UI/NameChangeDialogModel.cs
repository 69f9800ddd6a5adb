/*
 * Shows an alert that confirms a name change and returns the dialog manager's task of string. Show
 * fetches the dialog for the prefab and then configures it. Configure stores the NameChangeContext
 * and picks the hero or house text keys. The confirm button falls back to the cancel path when the
 * desired name equals the current name.
 */
using Foundation;
using UnityEngine;

namespace UI
{
    public class NameChangeDialogModel : AlertDialogModel
    {
        private NameChangeDialogContext Context { get { return ViewModel.context as NameChangeDialogContext; } }

        public static Task<string> Show(GameObject prefab, NameChangeContext context)
        {
            var dialog = DialogModel.Manager.Get(prefab) as NameChangeDialogModel;
            dialog.Configure(context);
            return DialogModel.Manager.ShowTask(dialog);
        }

        public void Configure(NameChangeContext context)
        {
            Context.NameChange = context;
            UpdateViewModel();
        }

        public override void RightButtonPressed()
        {
            // An unchanged name is handled as if the left button were pressed, so no change gets
            // confirmed.
            if (Context.NameChange.Name == Context.NameChange.DesiredName)
            {
                LeftButtonPressed();
                return;
            }
            base.RightButtonPressed();
        }

        private void UpdateViewModel()
        {
            var character = Context.NameChange.Character;
            // A null Character means the player is being renamed.
            var prefix = character != null ? "NameChangeHero" : "NameChangeHouse";
            Context.Title = Localization.Get(prefix + "Title");
            Context.Message = Localization.Get(prefix + "Message");
            Context.LeftButtonLabel = Localization.Get(prefix + "No");
            Context.RightButtonLabel = Localization.Get(prefix + "Yes");
        }
    }
}
