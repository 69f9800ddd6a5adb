/*
 * Extends the alert dialog context with a bindable slot for the NameChangeContext being edited,
 * filled by NameChangeDialogModel.Configure.
 */
using EZData;

namespace UI
{
    public class NameChangeDialogContext : AlertDialogContext
    {
        public readonly VariableContext<NameChangeContext> NameChangeEzVariableContext = new VariableContext<NameChangeContext>(null);

        public NameChangeDialogContext(NameChangeDialogModel model) : base(model)
        {
        }

        public NameChangeDialogModel NameChangeModel
        {
            // Yields null if the model is some other alert dialog type.
            get { return Model as NameChangeDialogModel; }
        }

        public NameChangeContext NameChange
        {
            get { return NameChangeEzVariableContext.Value; }
            set { NameChangeEzVariableContext.Value = value; }
        }
    }

}
