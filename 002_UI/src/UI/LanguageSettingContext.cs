/*
 * Represents one selectable language in the settings dialog with two bindable values. The raw id
 * is what the dialog context hands to SetLanguage when this entry is selected. The localized
 * display name is what the dialog shows.
 */
using EZData;

namespace UI
{
    public class LanguageSettingContext : Context
    {
        #region Fields

        private readonly Property<string> _privateIdProperty = new Property<string>();
        private readonly Property<string> _privateNameProperty = new Property<string>();

        #endregion

        #region Construction

        /// <summary>
        /// The display name is looked up under "Language" followed by the id, so id X reads key
        /// "LanguageX".
        /// </summary>
        public LanguageSettingContext(string id)
        {
            Id = id;
            Name = Localization.Get("Language" + id);
        }
        #endregion

        #region PublicProperties

        public Property<string> IdProperty { get { return _privateIdProperty; } }
        // DataMember
        public string Id
        {
            get { return IdProperty.GetValue(); }
            set { IdProperty.SetValue(value); }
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
