/*
 * Holds the bindable data for the arena hub screen: four backdrop textures and two unseen-result
 * counters. Its binding methods forward button presses to the IArenaScreenModel given at
 * construction. ArenaScreenModel fills the properties, and each binding method calls Model
 * directly, so Model must be set before any button is pressed.
 */
using EZData;
using Proto;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Arena screen context.
    /// </summary>
    public class ArenaScreenContext : UIRootContext
    {
        //---------------------------------------------------------------------
        // Fields
        //---------------------------------------------------------------------
        #region Fields
        public IArenaScreenModel Model;

        /// <summary>
        /// The backdrops start null; ArenaScreenModel loads each one only while it is still null,
        /// so a texture, once set, stays for later visits.
        /// </summary>
        private readonly Property<UnityEngine.Texture2D> _privateLeadersBackdropProperty = new Property<UnityEngine.Texture2D>();
        private readonly Property<UnityEngine.Texture2D> _privateRankedBackdropProperty = new Property<UnityEngine.Texture2D>();
        private readonly Property<UnityEngine.Texture2D> _privateUnrankedBackdropProperty = new Property<UnityEngine.Texture2D>();
        private readonly Property<UnityEngine.Texture2D> _privateComingSoonBackdropProperty = new Property<UnityEngine.Texture2D>();
        
        /// <summary>
        /// These count the local player's unseen ranked and unranked arena results.
        /// </summary>
        private readonly Property<int> _privateRankedCounterProperty = new Property<int>();
        private readonly Property<int> _privateUnrankedCounterProperty = new Property<int>();

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ArenaScreenContext class.
        /// </summary>
        public ArenaScreenContext(IArenaScreenModel model)
        {
            // ArenaScreenViewModel passes its own Model field here during Awake.
            Model = model;
        }

        #endregion
        #region Properties

        public Property<UnityEngine.Texture2D> LeadersBackdropProperty
        {
            get
            {
                return this._privateLeadersBackdropProperty;
            }
        }

        public UnityEngine.Texture2D LeadersBackdrop
        {
            get
            {
                return this.LeadersBackdropProperty.GetValue();
            }

            set
            {
                this.LeadersBackdropProperty.SetValue(value);
            }
        }

        public Property<UnityEngine.Texture2D> RankedBackdropProperty
        {
            get
            {
                return this._privateRankedBackdropProperty;
            }
        }

        public UnityEngine.Texture2D RankedBackdrop
        {
            get
            {
                return this.RankedBackdropProperty.GetValue();
            }

            set
            {
                this.RankedBackdropProperty.SetValue(value);
            }
        }

        public Property<UnityEngine.Texture2D> UnrankedBackdropProperty
        {
            get
            {
                return this._privateUnrankedBackdropProperty;
            }
        }

        public UnityEngine.Texture2D UnrankedBackdrop
        {
            get
            {
                return this.UnrankedBackdropProperty.GetValue();
            }

            set
            {
                this.UnrankedBackdropProperty.SetValue(value);
            }
        }
        
        public Property<UnityEngine.Texture2D> ComingSoonBackdropProperty
        {
            get
            {
                return this._privateComingSoonBackdropProperty;
            }
        }

        public UnityEngine.Texture2D ComingSoonBackdrop
        {
            get
            {
                return this.ComingSoonBackdropProperty.GetValue();
            }

            set
            {
                this.ComingSoonBackdropProperty.SetValue(value);
            }
        }

        public Property<int> RankedCounterProperty
        {
            get
            {
                return this._privateRankedCounterProperty;
            }
        }

        public int RankedCounter
        {
            get
            {
                return this.RankedCounterProperty.GetValue();
            }

            set
            {
                this.RankedCounterProperty.SetValue(value);
            }
        }

        public Property<int> UnrankedCounterProperty
        {
            get
            {
                return this._privateUnrankedCounterProperty;
            }
        }

        public int UnrankedCounter
        {
            get
            {
                return this.UnrankedCounterProperty.GetValue();
            }

            set
            {
                this.UnrankedCounterProperty.SetValue(value);
            }
        }

        #endregion
        #region Binding methods

        /// <summary>
        /// Back returns the UI to the Home state through the model.
        /// </summary>
        public void Back()
        {
            Model.Back();
        }

        /// <summary>
        /// ShowLeaders, ShowRanked and ShowUnranked each switch the UI to the matching arena state
        /// through the model.
        /// </summary>
        public void ShowLeaders()
        {
            Model.ShowLeaders();
        }

        public void ShowRanked()
        {
            Model.ShowRanked();
        }

        public void ShowUnranked()
        {
            Model.ShowUnranked();
        }

        /// <summary>
        /// Unlike the other buttons, this opens an alert instead of changing state.
        /// </summary>
        public void ShowComingSoon()
        {
            Model.ShowComingSoon();
        }

        #endregion
    }
}
