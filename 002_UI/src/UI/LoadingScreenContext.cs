/*
 * Bindable state for the loading screen: a progress fraction, a status message, an error flag, and
 * a tip with its own visibility flag. Each value is an EZData property, and its plain accessor
 * reads or writes through that property, so setting a value updates bound widgets.
 * LoadingScreenModel writes LoadingFraction and Tip while the loading state is current.
 */
using EZData;

namespace UI
{
    public class LoadingScreenContext : UIRootContext
    {
        public ILoadingScreenModel Model;

        public LoadingScreenContext(ILoadingScreenModel model)
        {
            Model = model;
            // A literal rather than a localization key, so this default text is shown exactly as
            // written until something replaces it.
            LoadingMessage = "Entering world...";
        }

        // Loading Fraction

        private readonly Property<float> _privateLoadingFractionProperty = new Property<float>();

        public Property<float> LoadingFractionProperty
        {
            get
            {
                return _privateLoadingFractionProperty;
            }
        }

        /// <summary>
        /// LoadingScreenModel clamps what it writes here to the range 0..1.
        /// </summary>
        public float LoadingFraction
        {
            get
            {
                return LoadingFractionProperty.GetValue();
            }
            set
            {
                LoadingFractionProperty.SetValue(value);
            }
        }
        
        // Loading Message

        private readonly Property<string> _privateLoadingMessageProperty = new Property<string>();

        public Property<string> LoadingMessageProperty
        {
            get
            {
                return _privateLoadingMessageProperty;
            }
        }

        /// <summary>
        /// Starts as the constructor's default, because the constructor runs after the field
        /// initializers have created this property.
        /// </summary>
        public string LoadingMessage
        {
            get
            {
                return LoadingMessageProperty.GetValue();
            }
            set
            {
                LoadingMessageProperty.SetValue(value);
            }
        }

        // Error

        private readonly Property<bool> _privateErrorProperty = new Property<bool>();

        public Property<bool> ErrorProperty
        {
            get
            {
                return _privateErrorProperty;
            }
        }

        public bool Error
        {
            get
            {
                return ErrorProperty.GetValue();
            }
            set
            {
                ErrorProperty.SetValue(value);
            }
        }

        // Tip

        private readonly Property<string> _privateTipProperty = new Property<string>();

        public Property<string> TipProperty
        {
            get
            {
                return _privateTipProperty;
            }
        }

        /// <summary>
        /// Written from the loading model's cached tip; it keeps its previous value, initially
        /// null, while no tip can be chosen.
        /// </summary>
        public string Tip
        {
            get
            {
                return TipProperty.GetValue();
            }
            set
            {
                TipProperty.SetValue(value);
            }
        }

        // Tip Active

        private readonly Property<bool> _privateTipActiveProperty = new Property<bool>();

        public Property<bool> TipActiveProperty
        {
            get
            {
                return _privateTipActiveProperty;
            }
        }

        /// <summary>
        /// Its own flag, separate from Tip; writing Tip does not change it.
        /// </summary>
        public bool TipActive
        {
            get
            {
                return TipActiveProperty.GetValue();
            }
            set
            {
                TipActiveProperty.SetValue(value);
            }
        }
    }
}
