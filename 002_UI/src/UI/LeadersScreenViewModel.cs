/*
 * On Awake, creates the leaders context, binds it to the view, tags itself with the Leaders state
 * and registers with the model, which reaches its context and current state through this view
 * model.
 */
namespace UI
{
    public class LeadersScreenViewModel : UIViewModel
    {
        public LeadersScreenModel Model;

        public LeadersScreenContext Context
        {
            get
            {
                return (LeadersScreenContext)context;
            }
        }

        #region MonoBehaviour Functions

        private void Awake()
        {
            state = UIState.Leaders;
            context = new LeadersScreenContext(Model);
            
            View.SetContext (context);

            Model.ViewModel = this;
        }

        #endregion Monobehaviour Functions
    }
}
