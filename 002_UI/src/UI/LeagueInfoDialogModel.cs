/*
 * Shows a dialog describing one league. Show closes any dialog already on screen, asks the shared
 * dialog manager for the model behind the given prefab, puts the league on that dialog's context
 * through Configure, and then shows it. The view model creates a LeagueInfoDialogContext, whose
 * League property reads and writes a bindable variable context, so Configure's assignment reaches
 * whatever is bound to it.
 */
using EZData;

namespace UI
{
    public class LeagueInfoDialogModel : AlertDialogModel {
            
        public LeagueInfoDialogContext Context
        {
            // Null until the view model's CreateContext has run, or if its context is of another
            // type.
            get { return ViewModel.context as LeagueInfoDialogContext; }
        }
        
        public LeagueInfoDialogModel() {}
        
        public static bool Show(UnityEngine.GameObject prefab, LeagueContext context)
        {
            if (DialogModel.Manager.Showing) {
                DialogModel.Manager.Close();
            }
            
            LeagueInfoDialogModel dialog = DialogModel.Manager.Get(prefab) as LeagueInfoDialogModel;

            // Configure runs before Show so the league is already in place when the dialog
            // appears.
            dialog.Configure(context);
            
            return DialogModel.Manager.Show(dialog);
        }

        public void Configure(LeagueContext productContext)
        {
            Context.League = productContext;
        }
    }

    public class LeagueInfoDialogContext : AlertDialogContext
    {
        /// <summary>
        /// Starts out holding null; League wraps it so bindings see every change.
        /// </summary>
        public readonly VariableContext<LeagueContext> LeagueEzVariableContext = new VariableContext<LeagueContext>(null);

        public LeagueInfoDialogContext(LeagueInfoDialogModel model) : base(model) { }

        public LeagueInfoDialogModel LeagueModel
        {
            get { return this.Model as LeagueInfoDialogModel; }
        }
        
        public LeagueContext League
        {
            get { return LeagueEzVariableContext.Value; }
            set { LeagueEzVariableContext.Value = value; }
        }
    }


    public class LeagueInfoDialogViewModel : AlertDialogViewModel
    {
        public LeagueInfoDialogViewModel()
        {
        }

        protected override void CreateContext()
        {
            context = new LeagueInfoDialogContext(Model as LeagueInfoDialogModel);
        }
    }
}
