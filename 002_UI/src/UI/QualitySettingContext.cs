/*
 * Pairs a Quality.Level with its localized name for the settings dialog's quality list. The dialog
 * context passes Level to SetQuality when this entry is selected. The dialog model also searches
 * these entries by Level to name the detected quality in its warning.
 */
using EZData;

namespace UI
{
    public class QualitySettingContext : Context
    {
        #region Fields

        private readonly Property<Quality.Level> _privateLevelProperty = new Property<Quality.Level>();
        private readonly Property<string> _privateNameProperty = new Property<string>();

        #endregion

        #region Construction

        /// <summary>
        /// Concatenating an enum uses its member name, so Level.High reads the key "QualityHigh".
        /// </summary>
        public QualitySettingContext(Quality.Level level)
        {
            Level = level;
            Name = Localization.Get("Quality" + level);
        }
        #endregion

        #region PublicProperties

        public Property<Quality.Level> LevelProperty { get { return _privateLevelProperty; } }
        // DataMember
        public Quality.Level Level
        {
            get { return LevelProperty.GetValue(); }
            set { LevelProperty.SetValue(value); }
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
