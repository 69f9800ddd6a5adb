using UnityEngine;
using EZData;

namespace UI
{
  /// <summary>
  /// Context ties data into the skills view
  /// </summary>
  public class SkillsScreenContext : UIRootContext
  {
    #region Data Properties

    // Data linkages using easy data
    public ISkillsScreenModel Model;

    #endregion

    #region Properties

    // Page title
    readonly Property<string> _privateTitleProperty = new Property<string>();

    // Shorthand to indicate if we are in the home deploy scene
    readonly Property<bool> _privateIsHomeProperty = new Property<bool>();

    // Shorthand to indicate if we are in a dungeon
    readonly Property<bool> _privateIsDungeonProperty = new Property<bool>();

    // True to show the loading overlay
    readonly Property<bool> _privateLoadingProperty = new Property<bool>();

    // Current skillset to view
    public readonly VariableContext<SkillSetContext> SkillSetEzVariableContext = new VariableContext<SkillSetContext>(null);

    // True when the warrior tab is selected (alpha sprite swaps full/grey)
    readonly Property<bool> _privateWarriorSelectedProperty = new Property<bool>();

    // True when we have a warrior belonging to the player
    readonly Property<bool> _privateHasWarriorProperty = new Property<bool>();

    // True when the mage tab is selected (alpha sprite swaps full/grey)
    readonly Property<bool> _privateMageSelectedProperty = new Property<bool>();

    // True when we have a mage belonging to the player
    readonly Property<bool> _privateHasMageProperty = new Property<bool>();

    // True when the rogue tab is selected (alpha sprite swaps full/grey)
    readonly Property<bool> _privateRogueSelectedProperty = new Property<bool>();

    // True when we have a rogue belonging to the player
    readonly Property<bool> _privateHasRogueProperty = new Property<bool>();

    // Current skill information to show / hide info dialog overlay
    public readonly VariableContext<SkillContext> SelectedEzVariableContext = new VariableContext<SkillContext>(null);

    // True when a skill has been selected
    readonly Property<bool> _privateHasSelectedProperty = new Property<bool>();

    // "Spell points balance: x upgrade, y unlock"
    readonly Property<string> _privateBalanceProperty = new Property<string>();

    // Unlock point count
    readonly Property<int> _privateUnlockPointsProperty = new Property<int>();

    // Upgrade point count
    readonly Property<int> _privateUpgradePointsProperty = new Property<int>();

    // Counter shown on the warrior tab
    readonly Property<int> _privateWarriorCounterProperty = new Property<int>();

    // Counter shown on the rogue tab
    readonly Property<int> _privateRogueCounterProperty = new Property<int>();

    // Counter shown on the mage tab
    readonly Property<int> _privateMageCounterProperty = new Property<int>();

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor allows you to inject data into the context
    /// </summary>
    public SkillsScreenContext(ISkillsScreenModel model)
    {
      // Every action method below forwards to this model.
      Model = model;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// TitleProperty
    /// </summary>
    public EZData.Property<string> TitleProperty
    {
      get { return _privateTitleProperty; }
    }

    /// <summary>
    /// Title
    /// </summary>
    public string Title
    {
      // Each value lives in an EZ Data Property so bound views update when the setter runs. The
      // typed wrappers only get and set that property.
      get { return TitleProperty.GetValue(); }
      set { TitleProperty.SetValue(value); }
    }

    /// <summary>
    /// IsHomeProperty
    /// </summary>
    public EZData.Property<bool> IsHomeProperty
    {
      get { return _privateIsHomeProperty; }
    }

    /// <summary>
    /// IsHome
    /// </summary>
    public bool IsHome
    {
      get { return IsHomeProperty.GetValue(); }
      set { IsHomeProperty.SetValue(value); }
    }

    /// <summary>
    /// IsDungeonProperty
    /// </summary>
    public EZData.Property<bool> IsDungeonProperty
    {
      get { return _privateIsDungeonProperty; }
    }

    /// <summary>
    /// IsDungeon
    /// </summary>
    public bool IsDungeon
    {
      get { return IsDungeonProperty.GetValue(); }
      set { IsDungeonProperty.SetValue(value); }
    }

    /// <summary>
    /// LoadingProperty
    /// </summary>
    public EZData.Property<bool> LoadingProperty
    {
      get { return _privateLoadingProperty; }
    }

    /// <summary>
    /// Loading
    /// </summary>
    public bool Loading
    {
      get { return LoadingProperty.GetValue(); }
      set { LoadingProperty.SetValue(value); }
    }

    /// <summary>
    /// Current skillset to view
    /// </summary>
    public SkillSetContext SkillSet
    {
      // Held in a VariableContext so bound views can reach the set's own members. Assigning
      // replaces what the view binds to.
      get { return SkillSetEzVariableContext.Value; }
      set { SkillSetEzVariableContext.Value = value; }
    }

    /// <summary>
    /// WarriorSelectedProperty
    /// </summary>
    public EZData.Property<bool> WarriorSelectedProperty
    {
      get { return _privateWarriorSelectedProperty; }
    }

    /// <summary>
    /// WarriorSelected
    /// True when the warrior tab is selected (alpha sprite swaps full/grey)
    /// </summary>
    public bool WarriorSelected
    {
      // Set by SkillsScreenModel.SelectSet. Once a set is chosen, exactly one of the three tab
      // flags is true.
      get { return WarriorSelectedProperty.GetValue(); }
      set { WarriorSelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// HasWarriorProperty
    /// </summary>
    public EZData.Property<bool> HasWarriorProperty
    {
      get { return _privateHasWarriorProperty; }
    }

    /// <summary>
    /// HasWarrior
    /// True when we have a warrior belonging to the player
    /// </summary>
    public bool HasWarrior
    {
      // Set from the player's characters on each refresh. Also decides which set opens first.
      get { return HasWarriorProperty.GetValue(); }
      set { HasWarriorProperty.SetValue(value); }
    }

    /// <summary>
    /// MageSelectedProperty
    /// </summary>
    public EZData.Property<bool> MageSelectedProperty
    {
      get { return _privateMageSelectedProperty; }
    }

    /// <summary>
    /// MageSelected
    /// True when the mage tab is selected (alpha sprite swaps full/grey)
    /// </summary>
    public bool MageSelected
    {
      get { return MageSelectedProperty.GetValue(); }
      set { MageSelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// HasMageProperty
    /// </summary>
    public EZData.Property<bool> HasMageProperty
    {
      get { return _privateHasMageProperty; }
    }

    /// <summary>
    /// HasMage
    /// True when we have a mage belonging to the player
    /// </summary>
    public bool HasMage
    {
      get { return HasMageProperty.GetValue(); }
      set { HasMageProperty.SetValue(value); }
    }

    /// <summary>
    /// RogueSelectedProperty
    /// </summary>
    public EZData.Property<bool> RogueSelectedProperty
    {
      get { return _privateRogueSelectedProperty; }
    }

    /// <summary>
    /// RogueSelected
    /// True when the rogue tab is selected (alpha sprite swaps full/grey)
    /// </summary>
    public bool RogueSelected
    {
      get { return RogueSelectedProperty.GetValue(); }
      set { RogueSelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// HasRogueProperty
    /// </summary>
    public EZData.Property<bool> HasRogueProperty
    {
      get { return _privateHasRogueProperty; }
    }

    /// <summary>
    /// HasRogue
    /// True when we have a rogue belonging to the player
    /// </summary>
    public bool HasRogue
    {
      get { return HasRogueProperty.GetValue(); }
      set { HasRogueProperty.SetValue(value); }
    }

    /// <summary>
    /// Current skill information to show / hide info dialog overlay
    /// </summary>
    public SkillContext Selected
    {
      // The model sets this together with HasSelected. It is null when nothing is selected.
      get { return SelectedEzVariableContext.Value; }
      set { SelectedEzVariableContext.Value = value; }
    }

    /// <summary>
    /// HasSelectedProperty
    /// </summary>
    public EZData.Property<bool> HasSelectedProperty
    {
      get { return _privateHasSelectedProperty; }
    }

    /// <summary>
    /// HasSelected
    /// True when a skill has been selected
    /// </summary>
    public bool HasSelected
    {
      get { return HasSelectedProperty.GetValue(); }
      set { HasSelectedProperty.SetValue(value); }
    }

    /// <summary>
    /// BalanceProperty
    /// </summary>
    public EZData.Property<string> BalanceProperty
    {
      get { return _privateBalanceProperty; }
    }

    /// <summary>
    /// Balance
    /// "Spell points balance: x upgrade, y unlock"
    /// </summary>
    public string Balance
    {
      // Formatted from a localized string with upgrades as {0} and unlocks as {1}.
      get { return BalanceProperty.GetValue(); }
      set { BalanceProperty.SetValue(value); }
    }

    /// <summary>
    /// UnlockPointsProperty
    /// </summary>
    public EZData.Property<int> UnlockPointsProperty
    {
      get { return _privateUnlockPointsProperty; }
    }

    /// <summary>
    /// UnlockPoints
    /// Unlock point count
    /// </summary>
    public int UnlockPoints
    {
      // The model also reads this when choosing the continue-confirmation wording.
      get { return UnlockPointsProperty.GetValue(); }
      set { UnlockPointsProperty.SetValue(value); }
    }

    /// <summary>
    /// UpgradePointsProperty
    /// </summary>
    public EZData.Property<int> UpgradePointsProperty
    {
      get { return _privateUpgradePointsProperty; }
    }

    /// <summary>
    /// UpgradePoints
    /// Upgrade point count
    /// </summary>
    public int UpgradePoints
    {
      get { return UpgradePointsProperty.GetValue(); }
      set { UpgradePointsProperty.SetValue(value); }
    }

    /// <summary>
    /// WarriorCounterProperty
    /// </summary>
    public EZData.Property<int> WarriorCounterProperty
    {
      get { return _privateWarriorCounterProperty; }
    }

    /// <summary>
    /// WarriorCounter
    /// Counter shown on the warrior tab
    /// </summary>
    public int WarriorCounter
    {
      get { return WarriorCounterProperty.GetValue(); }
      set { WarriorCounterProperty.SetValue(value); }
    }

    /// <summary>
    /// RogueCounterProperty
    /// </summary>
    public EZData.Property<int> RogueCounterProperty
    {
      get { return _privateRogueCounterProperty; }
    }

    /// <summary>
    /// RogueCounter
    /// Counter shown on the rogue tab
    /// </summary>
    public int RogueCounter
    {
      get { return RogueCounterProperty.GetValue(); }
      set { RogueCounterProperty.SetValue(value); }
    }

    /// <summary>
    /// MageCounterProperty
    /// </summary>
    public EZData.Property<int> MageCounterProperty
    {
      get { return _privateMageCounterProperty; }
    }

    /// <summary>
    /// MageCounter
    /// Counter shown on the mage tab
    /// </summary>
    public int MageCounter
    {
      get { return MageCounterProperty.GetValue(); }
      set { MageCounterProperty.SetValue(value); }
    }

    #endregion

    #region Public actions

    /// <summary>
    /// Delegate for button on click event
    /// </summary>
    public void SelectWarrior()
    {
      // Tapping the tab already shown does nothing, which avoids rebuilding and re-animating the
      // same set.
      if (WarriorSelected == false)
      {
        Model.SelectWarrior();
      }
    }

    /// <summary>
    /// Delegate for button on click event
    /// </summary>
    public void SelectMage()
    {
      if (MageSelected == false)
      {
        Model.SelectMage();
      }
    }

    /// <summary>
    /// Delegate for button on click event
    /// </summary>
    public void SelectRogue()
    {
      if (RogueSelected == false)
      {
        Model.SelectRogue();
      }
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void Upgrade()
    {
      // The busy and availability checks happen in the model; this only forwards.
      Model.Upgrade();
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void Unlock()
    {
      Model.Unlock();
    }

    /// <summary>
    /// Delegate for the background button
    /// </summary>
    public void Deselect()
    {
      // Background tap. The model ignores it while a request is running.
      Model.Deselect();
    }

    /// <summary>
    /// When you are in a dungeon and want to return to the map scene
    /// </summary>
    public void Continue()
    {
      // Returns to the map from a dungeon, asking first if points remain unspent.
      Model.Continue();
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void UpgradeCrafting()
    {
      Model.UpgradeCrafting();
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void UpgradeGacha()
    {
      Model.UpgradeGacha();
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void UnlockPointsInfo()
    {
      Model.UnlockPointsInfo();
    }

    /// <summary>
    /// Delegate for button
    /// </summary>
    public void UpgradePointsInfo()
    {
      Model.UpgradePointsInfo();
    }

    #endregion
  }
}
