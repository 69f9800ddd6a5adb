/*
 * On Awake, creates the loading context, binds it to the view, tags itself with the Loading state
 * and registers with the model; the Model field must already be assigned because it is passed into
 * the context.
 */
namespace UI
{
    public class LoadingScreenViewModel : UIViewModel
    {
        public LoadingScreenModel Model;
        
        public LoadingScreenContext Context
        {
            get
            {
                return (LoadingScreenContext)context;
            }
        }

        #region MonoBehaviour Functions

        private void Awake()
        {
            state = UIState.Loading;
            context = new LoadingScreenContext(Model);
            
            View.SetContext (context);

            Model.ViewModel = this;
        }

        #endregion Monobehaviour Functions
    }
}
