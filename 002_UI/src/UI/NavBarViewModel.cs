/*
 * Awake builds the NavBarContext around the Model field, binds it to the View and links the model
 * back to this view model, so NavBarModel can reach its context.
 */
using EZData;

namespace UI
{
    public class NavBarViewModel : UIViewModel
    {
        public NavBarModel Model;
        public NavBarContext Context
        {
            get { return (NavBarContext)this.context; }
        }

        private void Awake()
        {
            context = new NavBarContext(this.Model);
            this.View.SetContext(this.context as NavBarContext);
            this.Model.ViewModel = this;
        }
    }
}
