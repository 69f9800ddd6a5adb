/*
 * Bindable data for the status bar: level and experience, three currencies, energy and rating.
 * Each value is an EZData property object for views to bind to, plus a plain accessor that reads
 * or writes it. StatusBarModel fills most of these from the local player and the scene state. The
 * four Add methods pass the bar's button presses back to the IStatusBarModel given to the
 * constructor. Several values come in groups: a current figure, a tweened figure, a changed flag
 * and a can-add flag.
 */
using UnityEngine;

namespace UI
{
    public class StatusBarContext : UIRootContext
    {
        /// <summary>
        /// Receiver for the Add actions. The constructor sets it once, and StatusBarViewModel calls
        /// that constructor in Awake with its StatusBarModel.
        /// </summary>
        private IStatusBarModel Model;

        /// <summary>
        /// Player level, copied from the player data by StatusBarModel.UpdatePlayerContext together
        /// with Xp and RequiredXp.
        /// </summary>
        private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
        public EZData.Property<int> LevelProperty
        {
            get { return _privateLevelProperty; }
        }
        public int Level
        {
            get { return LevelProperty.GetValue(); }
            set { LevelProperty.SetValue(value); }
        }

        /// <summary>
        /// Experience within the level. Together with RequiredXp it yields LevelProgress.
        /// </summary>
        private readonly EZData.Property<int> _privateXpProperty = new EZData.Property<int>();
        public EZData.Property<int> XpProperty
        {
            get { return _privateXpProperty; }
        }
        public int Xp
        {
            get { return XpProperty.GetValue(); }
            set { XpProperty.SetValue(value); }
        }

        /// <summary>
        /// Experience needed for the level. A value of zero still gives a finite LevelProgress
        /// because the model divides by at least 1.
        /// </summary>
        private readonly EZData.Property<int> _privateRequiredXpProperty = new EZData.Property<int>();
        public EZData.Property<int> RequiredXpProperty
        {
            get { return _privateRequiredXpProperty; }
        }
        public int RequiredXp
        {
            get { return RequiredXpProperty.GetValue(); }
            set { RequiredXpProperty.SetValue(value); }
        }

        /// <summary>
        /// Holds the float fraction xp / max(requiredXP, 1). For example, 50 of 200 gives 0.25; a
        /// requiredXP of 0 makes the divisor 1, so 50 xp gives 50.
        /// </summary>
        private readonly EZData.Property<float> _privateLevelProgressProperty = new EZData.Property<float>();
        public EZData.Property<float> LevelProgressProperty
        {
            get { return _privateLevelProgressProperty; }
        }
        public float LevelProgress
        {
            get { return LevelProgressProperty.GetValue(); }
            set { LevelProgressProperty.SetValue(value); }
        }

        /// <summary>
        /// StatusBarModel sets this to the same fraction as LevelProgress each time the bar is
        /// reinitialised on a UI state change, so the tweened value starts at the actual progress.
        /// </summary>
        private readonly EZData.Property<float> _privateLevelProgressTweenedProperty = new EZData.Property<float>();
        public EZData.Property<float> LevelProgressTweenedProperty
        {
            get { return _privateLevelProgressTweenedProperty; }
        }
        public float LevelProgressTweened
        {
            get { return LevelProgressTweenedProperty.GetValue(); }
            set { LevelProgressTweenedProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateLevelProgressChangedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> LevelProgressChangedProperty
        {
            get { return _privateLevelProgressChangedProperty; }
        }
        public bool LevelProgressChanged
        {
            get { return LevelProgressChangedProperty.GetValue(); }
            set { LevelProgressChangedProperty.SetValue(value); }
        }

        /// <summary>
        /// The player's HardCurrency balance. It is copied only when the player's currency table
        /// has that key, so a missing key leaves the last value in place.
        /// </summary>
        private readonly EZData.Property<int> _privateHardCurrencyProperty = new EZData.Property<int>();
        public EZData.Property<int> HardCurrencyProperty
        {
            get { return _privateHardCurrencyProperty; }
        }
        public int HardCurrency
        {
            get { return HardCurrencyProperty.GetValue(); }
            set { HardCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// Seeded with the current hard currency balance on reinitialisation, so the tweened figure
        /// starts where the balance is.
        /// </summary>
        private readonly EZData.Property<int> _privateHardCurrencyTweenedProperty = new EZData.Property<int>();
        public EZData.Property<int> HardCurrencyTweenedProperty
        {
            get { return _privateHardCurrencyTweenedProperty; }
        }
        public int HardCurrencyTweened
        {
            get { return HardCurrencyTweenedProperty.GetValue(); }
            set { HardCurrencyTweenedProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateHardCurrencyChangedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> HardCurrencyChangedProperty
        {
            get { return _privateHardCurrencyChangedProperty; }
        }
        public bool HardCurrencyChanged
        {
            get { return HardCurrencyChangedProperty.GetValue(); }
            set { HardCurrencyChangedProperty.SetValue(value); }
        }

        /// <summary>
        /// StatusBarModel gives all four can-add flags the same value, true only in the home scene.
        /// While this is false, AddHardCurrency returns without showing a dialog.
        /// </summary>
        private readonly EZData.Property<bool> _privateCanAddHardCurrencyProperty = new EZData.Property<bool>();
        public EZData.Property<bool> CanAddHardCurrencyProperty
        {
            get { return _privateCanAddHardCurrencyProperty; }
        }
        public bool CanAddHardCurrency
        {
            get { return CanAddHardCurrencyProperty.GetValue(); }
            set { CanAddHardCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// SoftCurrency balance, copied under the same key check as hard currency.
        /// </summary>
        private readonly EZData.Property<int> _privateSoftCurrencyProperty = new EZData.Property<int>();
        public EZData.Property<int> SoftCurrencyProperty
        {
            get { return _privateSoftCurrencyProperty; }
        }
        public int SoftCurrency
        {
            get { return SoftCurrencyProperty.GetValue(); }
            set { SoftCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// Seeded with the soft currency balance on reinitialisation.
        /// </summary>
        private readonly EZData.Property<int> _privateSoftCurrencyTweenedProperty = new EZData.Property<int>();
        public EZData.Property<int> SoftCurrencyTweenedProperty
        {
            get { return _privateSoftCurrencyTweenedProperty; }
        }
        public int SoftCurrencyTweened
        {
            get { return SoftCurrencyTweenedProperty.GetValue(); }
            set { SoftCurrencyTweenedProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateSoftCurrencyChangedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> SoftCurrencyChangedProperty
        {
            get { return _privateSoftCurrencyChangedProperty; }
        }
        public bool SoftCurrencyChanged
        {
            get { return SoftCurrencyChangedProperty.GetValue(); }
            set { SoftCurrencyChangedProperty.SetValue(value); }
        }

        /// <summary>
        /// Gate for AddSoftCurrency, which opens the coins dialog only when this is true and the UI
        /// controller can change state.
        /// </summary>
        private readonly EZData.Property<bool> _privateCanAddSoftCurrencyProperty = new EZData.Property<bool>();
        public EZData.Property<bool> CanAddSoftCurrencyProperty
        {
            get { return _privateCanAddSoftCurrencyProperty; }
        }
        public bool CanAddSoftCurrency
        {
            get { return CanAddSoftCurrencyProperty.GetValue(); }
            set { CanAddSoftCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// Current energy, taken from player.Energy and refreshed every second while the bar is
        /// current.
        /// </summary>
        private readonly EZData.Property<int> _privateEnergyCurrencyProperty = new EZData.Property<int>();
        public EZData.Property<int> EnergyCurrencyProperty
        {
            get { return _privateEnergyCurrencyProperty; }
        }
        public int EnergyCurrency
        {
            get { return EnergyCurrencyProperty.GetValue(); }
            set { EnergyCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// Seeded on reinitialisation from the EnergyCurrency entry in the player's currency table,
        /// not from player.Energy.
        /// </summary>
        private readonly EZData.Property<int> _privateEnergyCurrencyTweenedProperty = new EZData.Property<int>();
        public EZData.Property<int> EnergyCurrencyTweenedProperty
        {
            get { return _privateEnergyCurrencyTweenedProperty; }
        }
        public int EnergyCurrencyTweened
        {
            get { return EnergyCurrencyTweenedProperty.GetValue(); }
            set { EnergyCurrencyTweenedProperty.SetValue(value); }
        }

        /// <summary>
        /// Recharge cap, taken from player.EnergyRechargeMax. It is the second argument of every
        /// energy format string.
        /// </summary>
        private readonly EZData.Property<int> _privateEnergyCurrencyMaxProperty = new EZData.Property<int>();
        public EZData.Property<int> EnergyCurrencyMaxProperty
        {
            get { return _privateEnergyCurrencyMaxProperty; }
        }
        public int EnergyCurrencyMax
        {
            get { return EnergyCurrencyMaxProperty.GetValue(); }
            set { EnergyCurrencyMaxProperty.SetValue(value); }
        }

        /// <summary>
        /// Label text. It shows a countdown when energy is empty and the recharge time is still
        /// ahead. Otherwise it is a localised format filled with EnergyCurrency as {0} and
        /// EnergyCurrencyMax as {1}; for example, 5 of 10, neither low nor max, uses the plain
        /// energy format.
        /// </summary>
        private readonly EZData.Property<string> _privateEnergyCurrencyTextProperty = new EZData.Property<string>();
        public EZData.Property<string> EnergyCurrencyTextProperty
        {
            get { return _privateEnergyCurrencyTextProperty; }
        }
        public string EnergyCurrencyText
        {
            get { return EnergyCurrencyTextProperty.GetValue(); }
            set { EnergyCurrencyTextProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateEnergyCurrencyChangedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnergyCurrencyChangedProperty
        {
            get { return _privateEnergyCurrencyChangedProperty; }
        }
        public bool EnergyCurrencyChanged
        {
            get { return EnergyCurrencyChangedProperty.GetValue(); }
            set { EnergyCurrencyChangedProperty.SetValue(value); }
        }

        /// <summary>
        /// Gate for AddEnergyCurrency, which opens the scrolls dialog.
        /// </summary>
        private readonly EZData.Property<bool> _privateCanAddEnergyCurrencyProperty = new EZData.Property<bool>();
        public EZData.Property<bool> CanAddEnergyCurrencyProperty
        {
            get { return _privateCanAddEnergyCurrencyProperty; }
        }
        public bool CanAddEnergyCurrency
        {
            get { return CanAddEnergyCurrencyProperty.GetValue(); }
            set { CanAddEnergyCurrencyProperty.SetValue(value); }
        }

        /// <summary>
        /// Copied from player.IsEnergyEmpty. When true, it sends EnergyCurrencyText down the
        /// countdown branch.
        /// </summary>
        private readonly EZData.Property<bool> _privateEnergyEmptyProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnergyEmptyProperty
        {
            get { return _privateEnergyEmptyProperty; }
        }
        public bool EnergyEmpty
        {
            get { return EnergyEmptyProperty.GetValue(); }
            set { EnergyEmptyProperty.SetValue(value); }
        }

        /// <summary>
        /// True only when energy is above zero and at most the ENERGY_LOW_THRESHOLD content
        /// constant, which is 3 when unset. With a threshold of 3, energy 1 to 3 is low, while 0
        /// and 4 are not. Low wins over max when the label format is chosen.
        /// </summary>
        private readonly EZData.Property<bool> _privateEnergyLowProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnergyLowProperty
        {
            get { return _privateEnergyLowProperty; }
        }
        public bool EnergyLow
        {
            get { return EnergyLowProperty.GetValue(); }
            set { EnergyLowProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Copied from player.IsEnergyRechargeMax. It picks the max label format unless energy is
        /// low.
        /// </summary>
        private readonly EZData.Property<bool> _privateEnergyMaxProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnergyMaxProperty
        {
            get { return _privateEnergyMaxProperty; }
        }
        public bool EnergyMax
        {
            get { return EnergyMaxProperty.GetValue(); }
            set { EnergyMaxProperty.SetValue(value); }
        }

        /// <summary>
        /// Player rating, copied by UpdatePlayerContext.
        /// </summary>
        private readonly EZData.Property<int> _privateRatingProperty = new EZData.Property<int>();
        public EZData.Property<int> RatingProperty
        {
            get { return _privateRatingProperty; }
        }
        public int Rating
        {
            get { return RatingProperty.GetValue(); }
            set { RatingProperty.SetValue(value); }
        }


        private readonly EZData.Property<int> _privateRatingTweenedProperty = new EZData.Property<int>();
        public EZData.Property<int> RatingTweenedProperty
        {
            get { return _privateRatingTweenedProperty; }
        }
        public int RatingTweened
        {
            get { return RatingTweenedProperty.GetValue(); }
            set { RatingTweenedProperty.SetValue(value); }
        }

        private readonly EZData.Property<bool> _privateRatingChangedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> RatingChangedProperty
        {
            get { return _privateRatingChangedProperty; }
        }
        public bool RatingChanged
        {
            get { return RatingChangedProperty.GetValue(); }
            set { RatingChangedProperty.SetValue(value); }
        }


        /// <summary>
        /// Gate for AddRating, which opens the rating dialog.
        /// </summary>
        private readonly EZData.Property<bool> _privateCanAddRatingProperty = new EZData.Property<bool>();
        public EZData.Property<bool> CanAddRatingProperty
        {
            get { return _privateCanAddRatingProperty; }
        }
        public bool CanAddRating
        {
            get { return CanAddRatingProperty.GetValue(); }
            set { CanAddRatingProperty.SetValue(value); }
        }

        /// <summary>
        /// Stores the receiver for the Add actions; StatusBarModel fills the properties later.
        /// </summary>
        public StatusBarContext(IStatusBarModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Each Add method passes the press to the model, which checks its can-add flag and the UI
        /// controller before opening a dialog.
        /// </summary>
        public void AddEnergyCurrency()
        {
            Model.AddEnergyCurrency();
        }

        public void AddSoftCurrency()
        {
            Model.AddSoftCurrency();
        }

        public void AddHardCurrency()
        {
            Model.AddHardCurrency();
        }

        public void AddRating()
        {
            Model.AddRating();
        }
    }
}
