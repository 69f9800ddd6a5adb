using UnityEngine;
using EZData;

namespace UI
{
    /// <summary>
    /// View model class for the arena shield dialog.
    /// </summary>
    public class ArenaShieldDialogViewModel : AlertDialogViewModel
    {
        /// <summary>
        /// If Model is not an ArenaShieldDialogModel, the context is built with a null model.
        /// </summary>
        protected override void CreateContext()
        {
            this.context = new ArenaShieldDialogContext(this.Model as ArenaShieldDialogModel);
        }
    }
}
