/*
 * Builds the upgrade screen context in Awake, binds it to the view and registers itself on Model,
 * which reaches Context through it.
 */
using EZData;

namespace UI
{
    public class UpgradeScreenViewModel : UIViewModel
    {
        public UpgradeScreenModel Model;

        public UpgradeScreenContext Context
        {
            get { return (UpgradeScreenContext)context; }
        }

        private void Awake()
        {
            state = UIState.Upgrade;
            this.context = new UpgradeScreenContext(Model);
            View.SetContext(this.context);
            Model.ViewModel = this;
        }
    }
}
