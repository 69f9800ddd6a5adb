using EZData;
using Foundation;
using Proto;

namespace UI
{
    /// <summary>
    /// Arena shield dialog context.
    /// </summary>
    public class ArenaShieldDialogContext : AlertDialogContext
    {
        /// <summary>
        /// EZData binds the nested league context through this. It is null when the player has no
        /// league.
        /// </summary>
        public readonly VariableContext<LeagueContext> LeagueEzVariableContext = new VariableContext<LeagueContext>();
        
        /// <summary>
        /// The model keeps HasLeague in step with whether League is set.
        /// </summary>
        private readonly Property<bool> _privateHasLeagueProperty = new Property<bool>();

        /// <summary>
        /// The model reaches the base context, which exposes it as Model for the binding methods.
        /// </summary>
        public ArenaShieldDialogContext(ArenaShieldDialogModel model)
            : base(model)
        {
        }
        
        #region Properties
        
        /// <summary>
        /// Gets or sets the value of League.
        /// </summary>
        public LeagueContext League
        {
            get
            {
                return this.LeagueEzVariableContext.Value;
            }
            
            set
            {
                this.LeagueEzVariableContext.Value = value;
            }
        }
        
        /// <summary>
        /// The property for the HasLeague value.
        /// </summary>
        public Property<bool> HasLeagueProperty
        {
            get
            {
                return this._privateHasLeagueProperty;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of HasLeague.
        /// </summary>
        public bool HasLeague
        {
            get
            {
                return this.HasLeagueProperty.GetValue();
            }
            
            set
            {
                this.HasLeagueProperty.SetValue(value);
            }
        }
        
        #endregion
        
        #region ModelProps

        /// <summary>
        /// Gets the value of ArenaShieldModel.
        /// </summary>
        public ArenaShieldDialogModel ArenaShieldModel
        {
            get
            {
                // This is null if the context was built for another model type, and then Shop and
                // Buy throw.
                return Model as ArenaShieldDialogModel;
            }
        }
        
        #endregion

        #region BindingMethods
        
        /// <summary>
        /// Go to shop binding.
        /// </summary>
        public void Shop()
        {
            // The binding methods only forward to the model. Buy's busy check lives in the model.
            ArenaShieldModel.Shop();
        }

        /// <summary>
        /// Buy binding.
        /// </summary>
        public void Buy()
        {
            ArenaShieldModel.Buy();
        }

        #endregion
    }
}
