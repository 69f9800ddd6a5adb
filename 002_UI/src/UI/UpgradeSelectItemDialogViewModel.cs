/*
 * Creates the upgrade-specific context so the dialog model's CraftContext cast returns a usable
 * context.
 */
using EZData;

namespace UI
{
    public class UpgradeSelectItemDialogViewModel : ItemSelectDialogViewModel
    {
        protected override void CreateContext()
        {
            this.Context = new UpgradeSelectItemDialogContext(Model as UpgradeSelectItemDialogModel);
        }
    }
}
