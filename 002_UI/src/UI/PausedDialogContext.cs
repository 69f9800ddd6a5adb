/*
 * Holds the bindable state for the paused dialog: command methods call through to the
 * PausedDialogModel, and every other member is a property, nested context or collection for views
 * to bind to. Nothing in this class writes those values, so they hold their initial defaults until
 * outside code sets them. The left and right sides each get an active and an inactive character
 * slot, a second-character flag and their own action list.
 */
using UnityEngine;
using System;
using EZData;

namespace UI
{
  // Context for a paused dialog
  public class PausedDialogContext : UIRootContext
  {
    /// <summary>
    /// Receives every command method below; it is not null-checked, so a null model makes each
    /// command throw.
    /// </summary>
    private PausedDialogModel model;
    
    /// <summary>
    /// Only stores the model; all bound values start at their defaults.
    /// </summary>
    public PausedDialogContext(PausedDialogModel model)
    {
      this.model = model;
    }
    
    #region Methods
    
    /// <summary>
    /// Each command forwards to the model with no state change here; any resulting update to Sound,
    /// Music or the other flags must come from outside this class.
    /// </summary>
    public void Exit()
    {
      this.model.Exit();
    }
    
    public void Resume()
    {
      this.model.Resume();
    }
    
    public void Back()
    {
      this.model.Back();
    }
    
    public void ToggleSound()
    {
      this.model.ToggleSound();
    }
    
    public void ToggleMusic()
    {
      this.model.ToggleMusic();
    }
    
    public void SelectCharacters()
    {
      this.model.SelectCharacters();
    }
    
    #endregion  // Methods
    
    #region Single Button Mode
    
    // SingleButton
    private readonly Property<bool> _privateSingleButtonProperty = new Property<bool>(false);
    /// <summary>
    /// Starts false, passed explicitly to the property; this class never changes it.
    /// </summary>
    public Property<bool> SingleButtonProperty
    {
      get { return _privateSingleButtonProperty; }
    }
    
    public bool SingleButton
    {
      get { return SingleButtonProperty.GetValue(); }
      set { SingleButtonProperty.SetValue(value); }
    }
    
    #endregion  // Single Button Mode
    
    #region Sound and Music
    
    // Sound
    private readonly Property<bool> _privateSoundProperty = new Property<bool>();
    public Property<bool> SoundProperty
    {
      get { return _privateSoundProperty; }
    }
    
    /// <summary>
    /// Sound and Music are bindable flags; ToggleSound and ToggleMusic do not touch them here, so
    /// the model or its owner has to write the new values back.
    /// </summary>
    public bool Sound
    {
      get { return SoundProperty.GetValue(); }
      set { SoundProperty.SetValue(value); }
    }
    
    // Music
    private readonly Property<bool> _privateMusicProperty = new Property<bool>();
    public Property<bool> MusicProperty
    {
      get { return _privateMusicProperty; }
    }
    
    public bool Music
    {
      get { return MusicProperty.GetValue(); }
      set { MusicProperty.SetValue(value); }
    }
    
    // MusicEnabled
    private readonly Property<bool> _privateMusicEnabledProperty = new Property<bool>(true);
    public Property<bool> MusicEnabledProperty
    {
      get { return _privateMusicEnabledProperty; }
    }
    
    /// <summary>
    /// Starts true, unlike Sound and Music, which use the property's own default.
    /// </summary>
    public bool MusicEnabled
    {
      get { return MusicEnabledProperty.GetValue(); }
      set { MusicEnabledProperty.SetValue(value); }
    }
    
    #endregion  // Sound and Music
    
    #region Player Characters
    
    // ActiveCharacterLeft
    public readonly VariableContext<DungeonCharacterContext> ActiveCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>();
    
    /// <summary>
    /// Each character slot wraps a VariableContext, so assigning a different
    /// DungeonCharacterContext swaps the nested context; the public field and this property read
    /// and write the same Value.
    /// </summary>
    public DungeonCharacterContext ActiveCharacterLeft
    {
      get { return ActiveCharacterLeftEzVariableContext.Value; }
      set { ActiveCharacterLeftEzVariableContext.Value = value; }
    }
    
    // InactiveCharacterLeft
    public readonly VariableContext<DungeonCharacterContext> InactiveCharacterLeftEzVariableContext = new VariableContext<DungeonCharacterContext>();
    
    /// <summary>
    /// Same pattern for the left side's inactive character; HasSecondCharacterLeft is a separate
    /// flag, set independently of this slot.
    /// </summary>
    public DungeonCharacterContext InactiveCharacterLeft
    {
      get { return InactiveCharacterLeftEzVariableContext.Value; }
      set { InactiveCharacterLeftEzVariableContext.Value = value; }
    }
    
    // HasSecondCharacterLeft
    private readonly Property<bool> _privateHasSecondCharacterLeftProperty = new Property<bool>();
    public Property<bool> HasSecondCharacterLeftProperty
    {
      get { return _privateHasSecondCharacterLeftProperty; }
    }
    
    public bool HasSecondCharacterLeft
    {
      get { return HasSecondCharacterLeftProperty.GetValue(); }
      set { HasSecondCharacterLeftProperty.SetValue(value); }
    }
    
    // ActiveCharacterRight
    public readonly VariableContext<DungeonCharacterContext> ActiveCharacterRightEzVariableContext = new VariableContext<DungeonCharacterContext>();
    
    /// <summary>
    /// Right-side mirror of the left slots; together with its inactive slot and
    /// HasSecondCharacterRight it is set from outside.
    /// </summary>
    public DungeonCharacterContext ActiveCharacterRight
    {
      get { return ActiveCharacterRightEzVariableContext.Value; }
      set { ActiveCharacterRightEzVariableContext.Value = value; }
    }
    
    // InactiveCharacterRight
    public readonly VariableContext<DungeonCharacterContext> InactiveCharacterRightEzVariableContext = new VariableContext<DungeonCharacterContext>();
    
    public DungeonCharacterContext InactiveCharacterRight
    {
      get { return InactiveCharacterRightEzVariableContext.Value; }
      set { InactiveCharacterRightEzVariableContext.Value = value; }
    }
    
    // HasSecondCharacterRight
    private readonly Property<bool> _privateHasSecondCharacterRightProperty = new Property<bool>();
    public Property<bool> HasSecondCharacterRightProperty
    {
      get { return _privateHasSecondCharacterRightProperty; }
    }
    
    public bool HasSecondCharacterRight
    {
      get { return HasSecondCharacterRightProperty.GetValue(); }
      set { HasSecondCharacterRightProperty.SetValue(value); }
    }
    
    // CharactersSelected
    private readonly Property<bool> _privateCharactersSelectedProperty = new Property<bool>();
    public Property<bool> CharactersSelectedProperty
    {
      get { return _privateCharactersSelectedProperty; }
    }
    
    /// <summary>
    /// Plain flag with no link to the slot values; assigning characters does not change it.
    /// </summary>
    public bool CharactersSelected
    {
      get { return CharactersSelectedProperty.GetValue(); }
      set { CharactersSelectedProperty.SetValue(value); }
    }
    
    #endregion  // Player Characters
    
    #region Spells and Potions
    
    // SelectedSpell
    public readonly VariableContext<SkillContainerContext> SelectedSpellEzVariableContext = new VariableContext<SkillContainerContext>();
    
    /// <summary>
    /// Holds one SkillContainerContext, the same type each DungeonCharacterContext lists in
    /// SkillContainers.
    /// </summary>
    public SkillContainerContext SelectedSpell
    {
      get { return SelectedSpellEzVariableContext.Value; }
      set { SelectedSpellEzVariableContext.Value = value; }
    }
    
    // Potions
    private readonly Collection<PotionContext> _privatePotions = new Collection<PotionContext>();
    /// <summary>
    /// Potion contexts listed for the dialog; SelectedPotion is kept in a separate nested context
    /// and is not checked against this list.
    /// </summary>
    public Collection<PotionContext> Potions
    {
      get { return _privatePotions; }
    }
    
    // SelectedPotion
    public readonly VariableContext<PotionContext> SelectedPotionEzVariableContext = new VariableContext<PotionContext>();
    
    public PotionContext SelectedPotion
    {
      get { return SelectedPotionEzVariableContext.Value; }
      set { SelectedPotionEzVariableContext.Value = value; }
    }
    
    #endregion  // Spells and Potions
    
    #region Actions
    
    // LeftActions
    private readonly Collection<SkillActionContext> _privateLeftActions = new Collection<SkillActionContext>();
    /// <summary>
    /// Per-side action lists of SkillActionContext, the same type each DungeonCharacterContext
    /// builds in its Actions; this class neither fills nor cleans them.
    /// </summary>
    public Collection<SkillActionContext> LeftActions
    {
      get { return _privateLeftActions; }
    }
    
    // RightActions
    private readonly Collection<SkillActionContext> _privateRightActions = new Collection<SkillActionContext>();
    public Collection<SkillActionContext> RightActions
    {
      get { return _privateRightActions; }
    }
    
    // SelectedAction
    public readonly VariableContext<SkillActionContext> SelectedActionEzVariableContext = new VariableContext<SkillActionContext>();
    
    /// <summary>
    /// Single selected action; ActionSelected is a separate flag and is not updated when this
    /// changes.
    /// </summary>
    public SkillActionContext SelectedAction
    {
      get { return SelectedActionEzVariableContext.Value; }
      set { SelectedActionEzVariableContext.Value = value; }
    }
    
    // AutoMatchAvailable
    private readonly Property<bool> _privateAutoMatchAvailableProperty = new Property<bool>();
    public Property<bool> AutoMatchAvailableProperty
    {
      get { return _privateAutoMatchAvailableProperty; }
    }
    
    /// <summary>
    /// AutoMatchAvailable and AutoMatchEnabled are independent flags; nothing here keeps enabled
    /// false while unavailable.
    /// </summary>
    public bool AutoMatchAvailable
    {
      get { return AutoMatchAvailableProperty.GetValue(); }
      set { AutoMatchAvailableProperty.SetValue(value); }
    }
    
    // AutoMatchEnabled
    private readonly Property<bool> _privateAutoMatchEnabledProperty = new Property<bool>();
    public Property<bool> AutoMatchEnabledProperty
    {
      get { return _privateAutoMatchEnabledProperty; }
    }
    
    public bool AutoMatchEnabled
    {
      get { return AutoMatchEnabledProperty.GetValue(); }
      set { AutoMatchEnabledProperty.SetValue(value); }
    }
    
    // ActionSelected
    private readonly Property<bool> _privateActionSelectedProperty = new Property<bool>();
    public Property<bool> ActionSelectedProperty
    {
      get { return _privateActionSelectedProperty; }
    }
    
    public bool ActionSelected
    {
      get { return ActionSelectedProperty.GetValue(); }
      set { ActionSelectedProperty.SetValue(value); }
    }
    
    #endregion  // Actions
    
    #region Matched Action Compare
    
    // CompareAttributes
    private readonly Collection<CompareAttributeContext> _privateCompareAttributes = new Collection<CompareAttributeContext>();
    /// <summary>
    /// Collection of CompareAttributeContext items, empty until filled from outside.
    /// </summary>
    public Collection<CompareAttributeContext> CompareAttributes
    {
      get { return _privateCompareAttributes; }
    }
    
    #endregion  // Matched Action Compare

    #region Time

    // Time
    private readonly Property<string> _privateTimeProperty = new Property<string>();
    public Property<string> TimeProperty
    {
      get { return _privateTimeProperty; }
    }
    
    /// <summary>
    /// Time is held as a preformatted string, so any formatting is done by whoever sets it;
    /// Overtime is a separate flag.
    /// </summary>
    public string Time
    {
      get { return TimeProperty.GetValue(); }
      set { TimeProperty.SetValue(value); }
    }
    
    // Overtime
    private readonly Property<bool> _privateOvertimeProperty = new Property<bool>();
    public Property<bool> OvertimeProperty
    {
      get { return _privateOvertimeProperty; }
    }
    
    public bool Overtime
    {
      get { return OvertimeProperty.GetValue(); }
      set { OvertimeProperty.SetValue(value); }
    }

    #endregion  // Time
  }
}
