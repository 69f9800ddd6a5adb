using UnityEngine;
using EZData;

namespace UI
{
    /// <summary>
    /// View model class for the arena energy dialog.
    /// </summary>
    public class ArenaEnergyDialogViewModel : AlertDialogViewModel
    {
        /// <summary>
        /// If Model is not an ArenaEnergyDialogModel, the context is built with a null model.
        /// </summary>
        protected override void CreateContext()
        {
            this.context = new ArenaEnergyDialogContext(this.Model as ArenaEnergyDialogModel);
        }
    }
}
