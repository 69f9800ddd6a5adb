/*
 * Binding context for the profile dialog. It extends the alert context with the player's
 * name-change entry, the list of character name-change entries and a flag for the free-change
 * notice, and ProfileDialogModel fills all three.
 */
using EZData;

namespace UI
{
    public class ProfileDialogContext : AlertDialogContext
    {
        #region Variable Declarations

        /// <summary>
        /// Held in a VariableContext so that views bound to the player entry rebind when
        /// ProfileDialogModel replaces it on each refresh.
        /// </summary>
        public readonly VariableContext<NameChangeContext> PlayerNameChangeEzVariableContext = new VariableContext<NameChangeContext>(null);

        #endregion

        #region PrivateProperties

        /// <summary>
        /// Filled one item at a time by the model's coroutine, so it can be shorter than the
        /// model's list while entries are still appearing.
        /// </summary>
        private readonly Collection<NameChangeContext> _privateCharacterNameChanges = new Collection<NameChangeContext>(false);
        private readonly Property<bool> _privateShowFreeAlertProperty = new Property<bool>();

        #endregion
                
        #region Constructors

        public ProfileDialogContext(
            ProfileDialogModel model) : base(model)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Null if the model is not a ProfileDialogModel.
        /// </summary>
        public ProfileDialogModel ProfileModel
        {
            get { return Model as ProfileDialogModel; }
        }

        public NameChangeContext PlayerNameChange
        {
            get { return PlayerNameChangeEzVariableContext.Value; }
            set { PlayerNameChangeEzVariableContext.Value = value; }
        }

        public Collection<NameChangeContext> CharacterNameChanges
        {
            get { return _privateCharacterNameChanges; }
        }

        public Property<bool> ShowFreeAlertProperty
        {
            get { return _privateShowFreeAlertProperty; }
        }

        public bool ShowFreeAlert
        {
            get { return ShowFreeAlertProperty.GetValue(); }
            set { ShowFreeAlertProperty.SetValue(value); }
        }

        #endregion
    }
}
