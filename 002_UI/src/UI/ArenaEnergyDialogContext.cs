using EZData;
using Foundation;
using Proto;

namespace UI
{
    /// <summary>
    /// Arena energy dialog context.
    /// </summary>
    public class ArenaEnergyDialogContext : AlertDialogContext
    {
        /// <summary>
        /// EZData binds the nested video context through this. Video reads and writes its value.
        /// </summary>
        public readonly VariableContext<VideoContext> VideoEzVariableContext = new VariableContext<VideoContext>();

        /// <summary>
        /// Backing properties the view binds to. The plain accessors below read and write them.
        /// </summary>
        private readonly Property<bool> _privateRechargingProperty = new Property<bool>();
        private readonly Property<string> _privateRechargeTimeProperty = new Property<string>();

        /// <summary>
        /// The model reaches the base context, which exposes it as Model for the binding methods.
        /// </summary>
        public ArenaEnergyDialogContext(ArenaEnergyDialogModel model)
            : base(model)
        {
        }


        #region Properties

        /// <summary>
        /// Gets or sets the value of Video.
        /// </summary>
        public VideoContext Video
        {
            get
            {
                return this.VideoEzVariableContext.Value;
            }
            
            set
            {
                this.VideoEzVariableContext.Value = value;
            }
        }
        
        /// <summary>
        /// The property for the Recharging value.
        /// </summary>
        public Property<bool> RechargingProperty
        {
            get
            {
                return this._privateRechargingProperty;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of Recharging.
        /// </summary>
        public bool Recharging
        {
            get
            {
                return this.RechargingProperty.GetValue();
            }
            
            set
            {
                this.RechargingProperty.SetValue(value);
            }
        }
        
        /// <summary>
        /// The property for the RechargeTime value.
        /// </summary>
        public Property<string> RechargeTimeProperty
        {
            get
            {
                return this._privateRechargeTimeProperty;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of RechargeTime.
        /// </summary>
        public string RechargeTime
        {
            get
            {
                return this.RechargeTimeProperty.GetValue();
            }
            
            set
            {
                this.RechargeTimeProperty.SetValue(value);
            }
        }
        
        #endregion
        
        #region ModelProps

        /// <summary>
        /// Gets the value of ArenaEnergyModel.
        /// </summary>
        public ArenaEnergyDialogModel ArenaEnergyModel
        {
            // This is null if the context was built for another model type, and then the binding
            // methods below throw.
            get
            {
                return Model as ArenaEnergyDialogModel;
            }
        }
        
        #endregion

        #region BindingMethods
        
        /// <summary>
        /// Go to shop binding.
        /// </summary>
        public void Shop()
        {
            // The binding methods only forward to the model. The busy checks live in the model.
            ArenaEnergyModel.Shop();
        }

        /// <summary>
        /// Buy binding.
        /// </summary>
        public void Buy()
        {
            ArenaEnergyModel.Buy();
        }

        /// <summary>
        /// Watch binding.
        /// </summary>
        public void Watch()
        {
            ArenaEnergyModel.Watch();
        }

        #endregion
    }
}
