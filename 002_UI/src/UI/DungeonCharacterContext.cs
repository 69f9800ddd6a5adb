/*
 * Presents one dungeon character to the UI as bindable properties and collections, filled from the
 * character's model and simulator in the constructor and then kept current by simulator, AI and
 * player events. Health, defense and the time until skill use are stored as normalized floats, and
 * the Added flags are raised whenever a new value does not drop. Skill containers are rebuilt only
 * after the character's skills report loaded. Selecting a container deselects the others and is
 * forwarded through SkillContainerSelectedEvent. Active and deferred skill actions are rebuilt on
 * every change, with one entry kept per skill id. CleanUp detaches the simulator and AI handlers
 * and cleans the skill containers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EZData;
using Dungeons;

namespace UI
{
  // Context for a dungeon character. Wraps a DungeonCharacter.
  public class DungeonCharacterContext : Context
  {
    /// <summary>
    /// The wrapped character; every handler and populate method reads through it, so it must not be
    /// null when the constructor runs.
    /// </summary>
    private DungeonCharacter character;
    
    // Name
    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
      get { return _privateNameProperty; }
    }
    
    public string Name
    {
      get { return NameProperty.GetValue(); }
      set { NameProperty.SetValue(value); }
    }
    
    // FirstName
    private readonly Property<string> _privateFirstNameProperty = new Property<string>();
    public Property<string> FirstNameProperty
    {
      get { return _privateFirstNameProperty; }
    }
    
    public string FirstName
    {
      get { return FirstNameProperty.GetValue(); }
      set { FirstNameProperty.SetValue(value); }
    }
    
    // Icon
    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
      get { return _privateIconProperty; }
    }
    
    public string Icon
    {
      get { return IconProperty.GetValue(); }
      set { IconProperty.SetValue(value); }
    }
    
    // IconScale
    private readonly Property<Vector3> _privateIconScaleProperty = new Property<Vector3>(Vector3.one);
    public Property<Vector3> IconScaleProperty
    {
      get { return _privateIconScaleProperty; }
    }
    
    public Vector3 IconScale
    {
      get { return IconScaleProperty.GetValue(); }
      set { IconScaleProperty.SetValue(value); }
    }
    
    // Health
    private readonly Property<float> _privateHealthProperty = new Property<float>();
    public Property<float> HealthProperty
    {
      get { return _privateHealthProperty; }
    }
    
    public float Health
    {
      get { return HealthProperty.GetValue(); }
      set { HealthProperty.SetValue(value); }
    }
    
    // HealthAdded
    private readonly Property<bool> _privateHealthAddedProperty = new Property<bool>();
    public Property<bool> HealthAddedProperty
    {
      get { return _privateHealthAddedProperty; }
    }
    
    public bool HealthAdded
    {
      get { return HealthAddedProperty.GetValue(); }
      set { HealthAddedProperty.SetValue(value); }
    }

    // Defense
    private readonly Property<float> _privateDefenseProperty = new Property<float>();
    public Property<float> DefenseProperty
    {
      get { return _privateDefenseProperty; }
    }
    
    public float Defense
    {
      get { return DefenseProperty.GetValue(); }
      set { DefenseProperty.SetValue(value); }
    }
    
    // DefenseStat
    private readonly Property<string> _privateDefenseStatProperty = new Property<string>();
    public Property<string> DefenseStatProperty
    {
      get { return _privateDefenseStatProperty; }
    }
    
    public string DefenseStat
    {
      get { return DefenseStatProperty.GetValue(); }
      set { DefenseStatProperty.SetValue(value); }
    }
    
    // DefenseAdded
    private readonly Property<bool> _privateDefenseAddedProperty = new Property<bool>();
    public Property<bool> DefenseAddedProperty
    {
      get { return _privateDefenseAddedProperty; }
    }
    
    public bool DefenseAdded
    {
      get { return DefenseAddedProperty.GetValue(); }
      set { DefenseAddedProperty.SetValue(value); }
    }

    // SkillContainers
    private readonly Collection<SkillContainerContext> _privateSkillContainers = new Collection<SkillContainerContext>();
    public Collection<SkillContainerContext> SkillContainers
    {
      get { return _privateSkillContainers; }
    }
    
    // Actions
    private readonly Collection<SkillActionContext> _privateActions = new Collection<SkillActionContext>();
    public Collection<SkillActionContext> Actions
    {
      get { return _privateActions; }
    }
    
    // TimeUntilSkillUse
    private readonly Property<float> _privateTimeUntilSkillUseProperty = new Property<float>();
    public Property<float> TimeUntilSkillUseProperty
    {
      get { return _privateTimeUntilSkillUseProperty; }
    }
    
    public float TimeUntilSkillUse
    {
      get { return TimeUntilSkillUseProperty.GetValue(); }
      set { TimeUntilSkillUseProperty.SetValue(value); }
    }

    // IsEnemy
    private readonly Property<bool> _privateIsEnemyProperty = new Property<bool>();
    public Property<bool> IsEnemyProperty
    {
      get { return _privateIsEnemyProperty; }
    }
    
    public bool IsEnemy
    {
      get { return IsEnemyProperty.GetValue(); }
      set { IsEnemyProperty.SetValue(value); }
    }

    // IsActive
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    public Property<bool> IsActiveProperty
    {
      get { return _privateIsActiveProperty; }
    }
    
    public bool IsActive
    {
      get { return IsActiveProperty.GetValue(); }
      set { IsActiveProperty.SetValue(value); }
    }
    
    #region Events
    
    /// <summary>
    /// Raised with the skill container the user selected, after every other container has been
    /// deselected.
    /// </summary>
    public event SkillContainerContext.SkillContainerContextEvent SkillContainerSelectedEvent;
    
    #endregion  // Events
    
    #region Constructor
    
    public DungeonCharacterContext(DungeonCharacter character)
    {
      this.character = character;
      
      // Both action events share one handler, since any change to either list rebuilds the whole
      // Actions collection.
      character.Simulator.HealthChangedEvent += OnHealthChanged;
      character.Simulator.DefenseChangedEvent += OnDefenseChanged;
      character.Simulator.ActiveActionsChangedEvent += OnActionsChanged;
      character.Simulator.DeferredActionsChangedEvent += OnActionsChanged;
      character.Player.CharacterTaggedEvent += OnCharacterTagged;
      // Only characters whose model has AI expose the skill-use timer; CleanUp checks the same
      // flag so it unsubscribes exactly what was subscribed here.
      if (character.Simulator.Model.HasAI)
      {
        character.Simulator.AI.TimeUntilSkillUseChangedEvent += OnTimeUntilSkillUseChanged;
      }
      
      // Enemies show their localized full name, other characters their unlocalized first name;
      // FirstName itself is never set in this class.
      Name = character.IsEnemy ? Localization.Get(character.Model.Data.Name) : (string) character.Model.Data.FirstName;
      Health = character.Simulator.NormalizedHealth.FloatValue;
      Defense = character.Simulator.NormalizedDefense.FloatValue;
      IsEnemy = character.IsEnemy;
      IsActive = character.Simulator.IsActive;
      
      // An enemy faced while the player's simulator has no player characters is shown by its
      // element affinity instead of its class; NEUTRAL maps to the generic affinity sprite.
      if (character.IsEnemy && !character.Player.Simulator.HasPlayerCharacters)
      {
        // Investigate character
        Proto.Element affinity = character.Model.Data.Data.affinity;
        Icon = affinity == Proto.Element.NEUTRAL ? Sprites.GetGenericAffinitySprite() : Sprites.GetAffinitySprite(affinity);
      }
      else
      {
        Icon = Sprites.GetCharacterClassSprite(character.Model.Data.Data.classId);
        // The right-hand player's class icon is mirrored on the x axis; in the affinity branch
        // IconScale stays at its default of Vector3.one.
        IconScale = character.Player.IsRightPlayer ? new Vector3(-1, 1, 1) : Vector3.one;
      }
      
      // If skills are still loading this only registers for their loaded event, and
      // SkillContainers stays empty until that event fires.
      PopulateSkillContainers();
    }
        
    #endregion  // Constructor
    
    #region Public Methods
    
    /// <summary>
    /// Detaches the simulator and AI handlers added by the constructor and cleans each skill
    /// container; the simulator's events hold delegates to this object until they are removed.
    /// </summary>
    public void CleanUp()
    {
      character.Simulator.HealthChangedEvent -= OnHealthChanged;
      character.Simulator.DefenseChangedEvent -= OnDefenseChanged;
      character.Simulator.ActiveActionsChangedEvent -= OnActionsChanged;
      character.Simulator.DeferredActionsChangedEvent -= OnActionsChanged;
      if (character.Simulator.Model.HasAI)
      {
        character.Simulator.AI.TimeUntilSkillUseChangedEvent -= OnTimeUntilSkillUseChanged;
      }
      foreach (SkillContainerContext skill in SkillContainers.Items)
      {
        skill.CleanUp();
      }
    }

    /// <summary>
    /// Sets ShowEffects on every current skill container; PopulateSkillContainers calls it with
    /// true after each rebuild.
    /// </summary>
    public void SetSkillContainerEffectsVisible(bool value)
    {
      for (int i = 0; i < SkillContainers.Count; ++i)
      {
        SkillContainerContext skillContainer = SkillContainers.GetItem(i);
        skillContainer.ShowEffects = value;
      }
    }
    
    #endregion  // Public Methods
    
    #region Private Methods
    
    /// <summary>
    /// One-shot handler: it unsubscribes itself before repopulating, so a later load event does not
    /// rebuild the containers again through this path.
    /// </summary>
    private void OnSkillsLoaded(Skills.EquippedSkills skills)
    {
      skills.LoadedEvent -= OnSkillsLoaded;
      PopulateSkillContainers();
    }
    
    private void OnHealthChanged(DungeonCharacterSimulator simulator)
    {
      float health = simulator.NormalizedHealth.FloatValue;
      
      // A rise or an unchanged nonzero value counts as added: 0.4 to 0.6 or 0.4 to 0.4 raises the
      // flag, while 0.6 to 0.4 or 0 to 0 does not and leaves it as it was. The comparison must
      // read Health before it is overwritten below.
      if (health >= Health && health > 0)
      {
        // Did the character gain health?
        HealthAdded = false;
        // Clearing first makes the flag pass from false to true on every gain, even when it was
        // already true from an earlier one.
        HealthAdded = true;
      }
      
      Health = health;
    }
    
    private void OnDefenseChanged(DungeonCharacterSimulator simulator)
    {
      float defense = simulator.NormalizedDefense.FloatValue;
      
      // Same rule as health: an unchanged or higher nonzero defense re-raises DefenseAdded by
      // resetting it to false first.
      if (defense >= Defense && defense > 0)
      {
        DefenseAdded = false;
        DefenseAdded = true;
      }
      
      Defense = defense;
    }
    
    private void OnActionsChanged(DungeonCharacterSimulator simulator)
    {
      PopulateActions(simulator);
    }
    
    /// <summary>
    /// Copies the AI's normalized remaining time; only subscribed when the model has AI.
    /// </summary>
    private void OnTimeUntilSkillUseChanged(DungeonCharacterAISimulator ai)
    {
      TimeUntilSkillUse = ai.NormalizedTimeUntilSkillUse.FloatValue;
    }
    
    #region Selection Events
    
    /// <summary>
    /// The tag arguments are ignored; every context subscribed to this player rereads its own
    /// character's active state, whichever characters were swapped.
    /// </summary>
    private void OnCharacterTagged(DungeonPlayer player, DungeonCharacter taggedIn, DungeonCharacter taggedOut)
    {
      IsActive = character.Simulator.IsActive;
    }
    
    private void OnSkillContainerSelected(SkillContainerContext context)
    {
      // Reference comparison, so only the passed container keeps its selection; its own Selected
      // value is left untouched here.
      foreach (SkillContainerContext skill in SkillContainers.Items)
      {
        if (skill != context)
        {
          skill.Selected = false;
        }
      }
      
      if (SkillContainerSelectedEvent != null)
      {
        SkillContainerSelectedEvent(context);
      }
    }
    
    #endregion  // Selection Events
    
    #region Skills
    
    /// <summary>
    /// Does nothing without skills; while they are still loading it defers to OnSkillsLoaded and
    /// returns, which lets the constructor call it before loading finishes.
    /// </summary>
    private void PopulateSkillContainers()
    {
      if (character.Skills == null)
      {
        return;
      }
      
      if (!character.Skills.Loaded)
      {
        character.Skills.LoadedEvent += OnSkillsLoaded;
        return;
      }
      
      // Clean up
      foreach (SkillContainerContext skill in SkillContainers.Items)
      {
        // Old contexts are detached from the selection handler before the list is cleared, so
        // removed containers can no longer trigger OnSkillContainerSelected.
        skill.SelectedEvent -= OnSkillContainerSelected;
      }
      SkillContainers.Clear();
      
      // Populate actives
      SkillContainers.Add(GetSkillContainerContext(Proto.Slot.Type.ACTIVE1));
      SkillContainers.Add(GetSkillContainerContext(Proto.Slot.Type.ACTIVE2));
      SkillContainers.Add(GetSkillContainerContext(Proto.Slot.Type.ACTIVE3));
      SkillContainers.Add(GetSkillContainerContext(Proto.Slot.Type.ACTIVE4));
      SkillContainers.Add(GetSkillContainerContext(Proto.Slot.Type.ACTIVE5));
      SetSkillContainerEffectsVisible(true);
    }
    
    /// <summary>
    /// Wraps the character's container for a slot and hooks its selection into
    /// OnSkillContainerSelected; the matching unhook is in PopulateSkillContainers.
    /// </summary>
    private SkillContainerContext GetSkillContainerContext(Proto.Slot.Type slot)
    {
      Skills.SkillContainer container = character.Skills.GetSkillContainer(slot);
      SkillContainerContext context = new SkillContainerContext(container);
      context.SelectedEvent += OnSkillContainerSelected;
      return context;
    }
    
    #endregion  // Skills
    
    #region Actions
    
    /// <summary>
    /// Scratch buffers reused by the two GetUnique methods: each call clears and refills them, so
    /// the lists they return are only valid until the next call.
    /// </summary>
    private Dictionary<int, SkillActionSimulator> actionSimulatorMap = new Dictionary<int, SkillActionSimulator>();
    private List<SkillActionSimulator> actionSimulators = new List<SkillActionSimulator>();
    private Dictionary<int, SkillActionDeferred> deferredActionMap = new Dictionary<int, SkillActionDeferred>();
    private List<SkillActionDeferred> deferredActions = new List<SkillActionDeferred>();

    /// <summary>
    /// Each old action context is cleaned before the collection is cleared; deferred actions are
    /// added before active ones, so they come first in Actions.
    /// </summary>
    private void PopulateActions(DungeonCharacterSimulator simulator)
    {
      // Clean up
      for (int i = 0; i < Actions.Count; ++i)
      {
        SkillActionContext action = Actions.GetItem(i);
        action.CleanUp();
      }
      Actions.Clear();
      
      PopulateDeferredActions(simulator);
      PopulateActiveActions(simulator);
    }
    
    private void PopulateDeferredActions(DungeonCharacterSimulator characterSimulator)
    {
      List<SkillActionDeferred> uniqueActions = GetUniqueDeferredActions(characterSimulator);
      
      foreach (SkillActionDeferred action in uniqueActions)
      {
        SkillActionContext actionContext = new SkillActionContext(action, characterSimulator);
        Actions.Add(actionContext);
      }
    }
    
    private void PopulateActiveActions(DungeonCharacterSimulator characterSimulator)
    {
      List<SkillActionSimulator> uniqueActions = GetUniqueActiveActions(characterSimulator);
      
      foreach (SkillActionSimulator action in uniqueActions)
      {
        SkillActionContext actionContext = new SkillActionContext(action, characterSimulator);
        Actions.Add(actionContext);
      }
    }
    
    /// <summary>
    /// Keeps one action per skill id, the one with the most TimeRemaining, at the position where
    /// that skill first appeared. Example: A(skill 7, 2s), B(skill 3, 5s), C(skill 7, 4s) gives [C,
    /// B]; a tie keeps the earlier action.
    /// </summary>
    private List<SkillActionSimulator> GetUniqueActiveActions(DungeonCharacterSimulator simulator)
    {
      actionSimulatorMap.Clear();
      actionSimulators.Clear();
    
      foreach (SkillActionSimulator simulatorA in simulator.ActiveActions)
      {
        int skillId = simulatorA.Model.PhaseModel.SkillModel.ItemId;
        if (actionSimulatorMap.ContainsKey(skillId))
        {
          // The map holds the current winner for this skill, which is the entry to find and
          // replace in the list.
          SkillActionSimulator simulatorB = actionSimulatorMap[skillId];
          
          // Compare skills
          if (simulatorA.TimeRemaining > simulatorB.TimeRemaining)
          {
            // Replace old task.
            int index = actionSimulators.IndexOf(simulatorB);
            actionSimulators[index] = simulatorA;
            actionSimulatorMap[skillId] = simulatorA;
          }
        }
        else
        {
          // Not a duplicate task
          actionSimulators.Add(simulatorA);
          actionSimulatorMap.Add(skillId, simulatorA);
        }
      }
      
      return actionSimulators;
    }
    
    /// <summary>
    /// Keeps only the first deferred action for each skill id in list order; later ones with the
    /// same id are skipped whatever their state.
    /// </summary>
    private List<SkillActionDeferred> GetUniqueDeferredActions(DungeonCharacterSimulator simulator)
    {
      deferredActionMap.Clear();
      deferredActions.Clear();
    
      foreach (SkillActionDeferred deferredAction in simulator.DeferredActions.Actions)
      {
        int skillId = deferredAction.Model.PhaseModel.SkillModel.ItemId;
        if (deferredActionMap.ContainsKey(skillId))
        {
          continue;
        }
        else
        {
          // Not a duplicate task
          deferredActions.Add(deferredAction);
          deferredActionMap.Add(skillId, deferredAction);
        }
      }
      
      return deferredActions;
    }
    
    #endregion  // Actions
    
    #endregion  // Private Methods
  }
}
