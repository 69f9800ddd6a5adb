/*
 * Acts as the bindable data surface of the settings dialog, holding the language, quality and
 * framerate lists, their selected names, the sound and music flags, user id, version, busy and
 * social sign-in state. SettingsDialogModel fills these values, mostly in its UpdateViewModel.
 * This class forwards the view's button actions straight to that model and turns list selection
 * changes into SetLanguage, SetQuality and SetFramerate calls. Each of those setters returns early
 * on an unchanged value, so when UpdateViewModel reselects an item in these same lists it causes
 * no further change.
 */
using EZData;

namespace UI
{
    public class SettingsDialogContext : AlertDialogContext
    {
        #region Fields

        /// <summary>
        /// Language, Quality and Framerate hold the display name of the selected entry, not its id,
        /// level or number. The model copies that name from the selected item after each
        /// reselection.
        /// </summary>
        private readonly Property<string> _privateLanguageProperty = new Property<string>();
        /// <summary>
        /// Each list is filled once in the model's Configure, and the view changes only which item
        /// is selected.
        /// </summary>
        private readonly Collection<LanguageSettingContext> _privateLanguages = new Collection<LanguageSettingContext>(false);
        private readonly Property<string> _privateQualityProperty = new Property<string>();
        private readonly Collection<QualitySettingContext> _privateQualities = new Collection<QualitySettingContext>(false);
        private readonly Property<string> _privateFramerateProperty = new Property<string>();
        private readonly Collection<FramerateSettingContext> _privateFramerates = new Collection<FramerateSettingContext>(false);
        private readonly Property<bool> _privateSoundProperty = new Property<bool>();
        private readonly Property<bool> _privateMusicProperty = new Property<bool>();
        /// <summary>
        /// MusicEnabled starts true until the first refresh, after which the model sets it from the
        /// Sound setting. The music control therefore follows whether sound is on, matching
        /// ToggleMusic, which does nothing while sound is off.
        /// </summary>
        private readonly Property<bool> _privateMusicEnabledProperty = new Property<bool>(true);
        private readonly Property<string> _privateUserIdProperty = new Property<string>();
        private readonly Property<string> _privateVersionProperty = new Property<string>();
        /// <summary>
        /// Busy mirrors the model's own Busy flag and is written only by the model's SetBusy during
        /// account, invite and social sign-in calls.
        /// </summary>
        private readonly Property<bool> _privateBusyProperty = new Property<bool>();
        private readonly Property<bool> _privateSocialSignedInProperty = new Property<bool>();

        #endregion

        #region Construction
        
        /// <summary>
        /// The three lists are this object's own readonly fields, so these handlers stay attached
        /// for the context's whole life.
        /// </summary>
        public SettingsDialogContext(SettingsDialogModel model) : base(model)
        {
            Languages.OnSelectionChange += OnLanguageSelectionChange;
            Qualities.OnSelectionChange += OnQualitySelectionChange;
            Framerates.OnSelectionChange += OnFramerateSelectionChange;
        }
        #endregion

        #region PublicProperties
        
        public Property<string> LanguageProperty { get { return _privateLanguageProperty; } }
        // DataMember
        public string Language
        {
            get { return LanguageProperty.GetValue(); }
            set { LanguageProperty.SetValue(value); }
        }

        public Collection<LanguageSettingContext> Languages { get { return _privateLanguages; } }
        
        public Property<string> QualityProperty { get { return _privateQualityProperty; } }
        // DataMember
        public string Quality
        {
            get { return QualityProperty.GetValue(); }
            set { QualityProperty.SetValue(value); }
        }

        public Collection<QualitySettingContext> Qualities { get { return _privateQualities; } }
        
        public Property<string> FramerateProperty { get { return _privateFramerateProperty; } }
        // DataMember
        public string Framerate
        {
            get { return FramerateProperty.GetValue(); }
            set { FramerateProperty.SetValue(value); }
        }

        public Collection<FramerateSettingContext> Framerates { get { return _privateFramerates; } }
        
        public Property<bool> SoundProperty { get { return _privateSoundProperty; } }
        // DataMember
        public bool Sound
        {
            get { return SoundProperty.GetValue(); }
            set { SoundProperty.SetValue(value); }
        }

        public Property<bool> MusicProperty { get { return _privateMusicProperty; } }
        
        // DataMember
        public bool Music
        {
            get { return MusicProperty.GetValue(); }
            set { MusicProperty.SetValue(value); }
        }

        public Property<bool> MusicEnabledProperty { get { return _privateMusicEnabledProperty; } }
        // DataMember
        public bool MusicEnabled
        {
            get { return MusicEnabledProperty.GetValue(); }
            set { MusicEnabledProperty.SetValue(value); }
        }

        public Property<string> UserIdProperty { get { return _privateUserIdProperty; } }
        // DataMember
        public string UserId
        {
            get { return UserIdProperty.GetValue(); }
            set { UserIdProperty.SetValue(value); }
        }

        public Property<string> VersionProperty { get { return _privateVersionProperty; } }
        // DataMember
        public string Version
        {
            get { return VersionProperty.GetValue(); }
            set { VersionProperty.SetValue(value); }
        }

        public Property<bool> BusyProperty { get { return _privateBusyProperty; } }
        // DataMember
        public bool Busy
        {
            get { return BusyProperty.GetValue(); }
            set { BusyProperty.SetValue(value); }
        }

        public Property<bool> SocialSignedInProperty { get { return _privateSocialSignedInProperty; } }
        // DataMember
        public bool SocialSignedIn
        {
            get { return SocialSignedInProperty.GetValue(); }
            set { SocialSignedInProperty.SetValue(value); }
        }

        #endregion

        #region Internal
        /// <summary>
        /// Casts the base Model back to the settings model, and every action below forwards through
        /// it. An `as` cast yields null for any other type, and each forwarded call would then
        /// throw.
        /// </summary>
        public SettingsDialogModel SettingsModel { get { return Model as SettingsDialogModel; } }

        #endregion
        
        #region Public

        /// <summary>
        /// The model flips the stored sound setting, then refreshes Sound, Music and MusicEnabled
        /// here.
        /// </summary>
        public void ToggleSound()
        {
            SettingsModel.ToggleSound();
        }

        /// <summary>
        /// The model ignores this while sound is off.
        /// </summary>
        public void ToggleMusic()
        {
            SettingsModel.ToggleMusic();
        }

        /// <summary>
        /// The three link actions open their page only after the model's half-second Invoke delay,
        /// not at once.
        /// </summary>
        public void TermsOfUseClicked()
        {
            SettingsModel.TermsOfUseClicked();
        }

        public void PrivacyPolicyClicked()
        {
            SettingsModel.PrivacyPolicyClicked();
        }

        public void SupportClicked()
        {
            SettingsModel.SupportClicked();
        }

        /// <summary>
        /// LoadAccount, LinkAccount and InviteFriend keep the dialog busy until their task
        /// completes. While busy, the model also refuses to cancel the dialog.
        /// </summary>
        public void LoadAccount()
        {
            SettingsModel.LoadAccount();
        }

        public void LinkAccount()
        {
            SettingsModel.LinkAccount();
        }

        public void InviteFriend()
        {
            SettingsModel.InviteFriend();
        }

        /// <summary>
        /// Acts only when LCDManager.Instance.IsSandbox is true and only on the tenth counted call.
        /// Any refresh of the view model restarts that count.
        /// </summary>
        public void DeleteSave()
        {
            SettingsModel.DeleteSave();
        }
        
        /// <summary>
        /// Copies UserId and Version as this context holds them, so the text reflects the last
        /// refresh.
        /// </summary>
        public void CopyInfo()
        {
            SettingsModel.CopyInfo();
        }

        /// <summary>
        /// Like DeleteSave, this needs the sandbox flag and ten calls, but its counter is reset
        /// only after it fires, not by refreshes.
        /// </summary>
        public void CopyLog()
        {
            SettingsModel.CopyLog();
        }

        /// <summary>
        /// Sign-in runs as a coroutine on the model, which keeps busy on until the social service
        /// reports Initialized.
        /// </summary>
        public void SignInToSocial()
        {
            SettingsModel.SignInToSocial();
        }

        public void SignOutOfSocial()
        {
            SettingsModel.SignOutOfSocial();
        }
        
        #endregion
        
        #region Private

        /// <summary>
        /// A null selection is skipped, so clearing the list's selection changes no setting.
        /// </summary>
        private void OnLanguageSelectionChange()
        {
            var language = Languages.SelectedItem;
            if (language == null) return;
            SettingsModel.SetLanguage(language.Id);
        }

        /// <summary>
        /// Hands the entry's enum level to the model, which may show a warning if the level is far
        /// above the detected one.
        /// </summary>
        private void OnQualitySelectionChange()
        {
            var quality = Qualities.SelectedItem;
            if (quality == null) return;
            SettingsModel.SetQuality(quality.Level);
        }

        /// <summary>
        /// Hands the entry's integer target to the model; the automatic entry passes 0.
        /// </summary>
        private void OnFramerateSelectionChange()
        {
            var framerate = Framerates.SelectedItem;
            if (framerate == null) return;
            SettingsModel.SetFramerate(framerate.Framerate);
        }
        #endregion
    }
}
