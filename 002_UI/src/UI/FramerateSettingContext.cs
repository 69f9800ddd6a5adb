/*
 * Wraps one framerate choice for the settings dialog's framerate list. It holds an integer target
 * and a display name, each in a bindable property. The settings model builds five of these, and
 * the entry with 0 carries the automatic option's name.
 */
using EZData;

namespace UI
{
    public class FramerateSettingContext : Context
    {
        #region Fields

        private readonly Property<int> _privateFramerateProperty = new Property<int>();
        private readonly Property<string> _privateNameProperty = new Property<string>();

        #endregion

        #region Construction

        /// <summary>
        /// The name argument is a localization key, not display text, and Name keeps whatever
        /// Localization.Get returns for it.
        /// </summary>
        public FramerateSettingContext(int framerate, string name)
        {
            Framerate = framerate;
            Name = Localization.Get(name);
        }
        #endregion

        #region PublicProperties

        public Property<int> FramerateProperty { get { return _privateFramerateProperty; } }
        // DataMember
        public int Framerate
        {
            get { return FramerateProperty.GetValue(); }
            set { FramerateProperty.SetValue(value); }
        }

        public Property<string> NameProperty { get { return _privateNameProperty; } }
        // DataMember
        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }
        #endregion
    }
}
