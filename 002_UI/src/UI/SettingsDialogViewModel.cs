/*
 * Creates the settings dialog's bindable context around its model when the base asks for one.
 */
using UnityEngine;

namespace UI
{
    public class SettingsDialogViewModel : AlertDialogViewModel
    {
        #region UIViewModel
        protected override void CreateContext()
        {
            context = new SettingsDialogContext(Model as SettingsDialogModel);
        }
        #endregion
    }
}
