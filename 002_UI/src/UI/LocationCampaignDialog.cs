/*
 * Backs a dialog that shows one map location together with its campaigns. The MonoBehaviour view
 * model builds a bindable context on Awake, hands it to the NGUI view and registers itself on the
 * model, so the model can reach the context afterwards. Button handlers on the context forward
 * straight to the model. The model holds the main button's label and enabled state, the rewards
 * toggle, the visibility flag and the selected location and campaign.
 */
using EZData;
using Foundation;
using Maps;
using Proto;
using Service;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Bindable state for the dialog: each value sits in a Property or VariableContext so a bound
    /// view can observe it, and the plain C# properties read and write through those holders.
    /// </summary>
    public class LocationCampaignDialogContext : Context
    {
        public LocationCampaignDialogContext(LocationCampaignDialogModel model)
        {
            Model = model;
        }

        #region Properties

        private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
        public bool Visible
        {
            get
            {
                return VisibleProperty.GetValue();
            }
            set
            {
                VisibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Starts as null until a location is assigned, so bindings to it must tolerate an empty
        /// value.
        /// </summary>
        public readonly VariableContext<MapLocationContext> LocationEzVariableContext = new VariableContext<MapLocationContext>(null);
        public MapLocationContext Location
        {
            get
            {
                return LocationEzVariableContext.Value;
            }
            set
            {
                LocationEzVariableContext.Value = value;
            }
        }

        private readonly Collection<MapCampaignContext> _privateCampaigns = new Collection<MapCampaignContext>(false);
        public Collection<MapCampaignContext> Campaigns
        {
            get
            {
                return _privateCampaigns;
            }
        }

        /// <summary>
        /// The selected campaign is kept separately from the Campaigns list and starts as null;
        /// nothing here ties it to an entry of that list.
        /// </summary>
        public readonly VariableContext<MapCampaignContext> CampaignEzVariableContext = new VariableContext<MapCampaignContext>(null);
        public MapCampaignContext Campaign
        {
            get
            {
                return CampaignEzVariableContext.Value;
            }
            set
            {
                CampaignEzVariableContext.Value = value;
            }
        }

        /// <summary>
        /// Set only by the constructor, so the forwarding button handlers always use the model the
        /// context was created with.
        /// </summary>
        public LocationCampaignDialogModel Model { get; private set; }

        private readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();
        public Property<string> MainButtonLabelProperty { get { return _privateMainButtonLabelProperty; } }
        public string MainButtonLabel
        {
            get
            {
                return MainButtonLabelProperty.GetValue();
            }
            set
            {
                MainButtonLabelProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateMainButtonEnabledProperty = new Property<bool>();
        public Property<bool> MainButtonEnabledProperty { get { return _privateMainButtonEnabledProperty; } }
        public bool MainButtonEnabled
        {
            get
            {
                return MainButtonEnabledProperty.GetValue();
            }
            set
            {
                MainButtonEnabledProperty.SetValue(value);
            }
        }

        /// <summary>
        /// The only property here built with an initial value: rewards show by default until
        /// something sets this to false.
        /// </summary>
        private readonly Property<bool> _privateShowRewardsProperty = new Property<bool>(true);
        public Property<bool> ShowRewardsProperty { get { return _privateShowRewardsProperty; } }
        public bool ShowRewards
        {
            get
            {
                return ShowRewardsProperty.GetValue();
            }
            set
            {
                ShowRewardsProperty.SetValue(value);
            }
        }

        #endregion

        #region Button Actions
        /// <summary>
        /// Each handler forwards to the model with no checks of its own, so any busy or visibility
        /// guards have to live in the model.
        /// </summary>
        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        public void MainButtonPressed()
        {
            Model.MainButtonPressed();
        }

        public void Back()
        {
            Model.Back();
        }
        #endregion
    }

    public class LocationCampaignDialogViewModel : MonoBehaviour
    {
        #region Properties
        public LocationCampaignDialogContext Context { get; protected set; }
        public LocationCampaignDialogModel Model;
        public NguiRootContext View;
        #endregion

        #region Unity Messages
        /// <summary>
        /// Model and View are public fields and are used directly here, so both must be assigned
        /// before Awake runs. The context has to exist before View.SetContext gets it, and the
        /// model is linked last so that it only sees a view model whose Context is already set.
        /// </summary>
        void Awake()
        {
            CreateContext();
            View.SetContext(Context);
            Model.ViewModel = this;
        }
        #endregion

        #region ViewModel Implementation
        /// <summary>
        /// Virtual so a subclass can supply a different context; it reads Model, which must already
        /// be assigned.
        /// </summary>
        protected virtual void CreateContext()
        {
            Context = new LocationCampaignDialogContext(Model);
        }
        #endregion
    }
}
