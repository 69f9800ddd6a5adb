/*
 * Watches for one completion condition of a story step. Its event type comes from the content
 * table by event ID unless passed in. Begin subscribes to StoryManager's story events and, when a
 * dungeon exists, to the one dungeon event that fits the type, and runs one-time checks on the
 * player and the UI state; Reset clears Met and removes every subscription. Meet sets Met and
 * raises MetEvent at most once between resets.
 */
namespace Stories
{
  public class StoryStepCondition {
    public delegate void ConditionEventHandler();
    public event ConditionEventHandler MetEvent;
    
    public Proto.StoryStepCondition Data;
    public bool Met { get; private set; }
    public bool IsTap { get { return eventType == StoryEventTypes.Tap; } }
    public bool ShowPageAfterVictory { get { return eventType == StoryEventTypes.VictoryContinue; } }
    
    private string eventType;

    public StoryStepCondition(Proto.StoryStepCondition data, string eventType = null)
    {
      Data = data;
      // A given type, as for added tap conditions, bypasses the table lookup, so the empty Proto
      // condition built for a tap needs no table entry.
      this.eventType = eventType == null ? Service.ContentManager.Instance.Content.StoryStepEventTypes[data.eventId].value : eventType;
    }
    
    public void Begin()
    {
      RegisterEvents();
    }
    
    public void Reset()
    {
      Met = false;
      UnregisterEvents();
    }

    /// <summary>
    /// Handles events raised through StoryManager; only events whose type equals this condition's
    /// type are compared, using their value against Data.value.
    /// </summary>
    private void OnStoryEvent(string type, double value)
    {
      if (Evaluate(type, value)) {
        Meet();
      }
    }
    
    private void OnMatchComplete(MatchState state)
    {
      // Any completed match meets the condition; the match state is not inspected.
      Meet();
    }
    
    private void OnCharacterAttacked(DungeonPlayerSimulator player)
    {
      // Health is turned into a percent, so a normalized 0.35 becomes 35, which meets a LessThan
      // condition with value 40.
      float percent = Dungeons.DungeonManager.Instance.LeftPlayer.ActiveCharacter.Simulator.NormalizedHealth.FloatValue * 100.0f;
      
      if (Evaluate(StoryEventTypes.PlayerHealth, percent)) {
        Meet();
      }

      // Attacked is met on any hit, whatever the health.
      if (eventType == StoryEventTypes.Attacked) {
        Meet();
      }
    }
    
    private void OnAllCharactersDead(Dungeons.DungeonPlayer player)
    {
      Meet();
    }
    
    private void OnEnterCombat()
    {
      Meet();
    }

    private void OnStartCombat()
    {
      Meet();
    }
    
    private void OnSpellContainerFull(SkillContainerState container)
    {
      Meet();
    }
    
    private void OnSkillBegin(SkillSimulator skill)
    {
      // Only special skills count as using a spell; other skill types are ignored.
      if (eventType == StoryEventTypes.UseSpell && skill.Model.Data.type == Proto.Skill.Type.Special) {
        Meet();
      }
    }
    
    private void OnCharacterTagged(DungeonPlayerSimulator player, DungeonCharacterSimulator taggedIn, DungeonCharacterSimulator taggedOut)
    {
      Meet();
    }
    
    private void OnCharacterTagAttempt(DungeonPlayerSimulator player)
    {
      Meet();
    }
    
    private void OnDungeonVictory()
    {
      Meet();
    }
    
    private void OnDungeonComplete(Proto.PlayerDungeonResult result)
    {
      Meet();
    }
    
    private void Meet()
    {
      // Repeat events after the first do nothing until Reset clears Met, so MetEvent fires once
      // per activation.
      if (Met) {
        return;
      }
      
      Met = true;
      
      if (MetEvent != null) {
        MetEvent();
      }
    }
    
    private bool Evaluate(string type, double value)
    {
      if (eventType != type) {
        return false;
      }
      
      // Any accepts every value of a matching type; an unrecognized comparator never meets the
      // condition.
      switch (Data.comparator) {
        case Proto.StoryStepCondition.ConditionComparator.Any:
          return true;
        case Proto.StoryStepCondition.ConditionComparator.Equal:
          return value == Data.value;
        case Proto.StoryStepCondition.ConditionComparator.GreaterThan:
          return value > Data.value;
        case Proto.StoryStepCondition.ConditionComparator.GreaterThanOrEqual:
          return value >= Data.value;
        case Proto.StoryStepCondition.ConditionComparator.LessThan:
          return value < Data.value;
        case Proto.StoryStepCondition.ConditionComparator.LessThanOrEqual:
          return value <= Data.value;
        default:
          return false;
      }
    }
    
    private void RegisterEvents()
    {
      // The story event subscription is made for every type, so any condition can also be met by a
      // story event whose type matches its own.
      StoryManager.Instance.StoryEvent += OnStoryEvent;
      
      RegisterDungeonEvents();
      
      // A type starting with "UIState" names a UI state in the rest of the string; if the UI is
      // already in it, the condition is met at once and the rest of this method is skipped,
      // otherwise it waits for a story event of the same type.
      if (eventType.IndexOf("UIState") == 0) {
        string state = eventType.Substring("UIState".Length);
        
        if (!string.IsNullOrEmpty(state) && state.Equals(UI.UIController.Instance.CurrentState.ToString())) {
          Meet();
          return;
        }
      }

      // These checks run once, when the condition begins, passing Data.value as an integer to the
      // player's ownership, equip, affordability or campaign check; a later change is noticed only
      // through a story event of the same type.
      switch (eventType) {
        case StoryEventTypes.OwnsItem:
          if (Service.PlayerManager.Instance.LocalPlayer.Owns((int)Data.value)) {
            Meet();
          }
          break;
        case StoryEventTypes.ItemEquipped:
          if (Service.PlayerManager.Instance.LocalPlayer.IsEquipped((int)Data.value)) {
            Meet();
          }
          break;
        case StoryEventTypes.ItemNotEquipped:
          if (!Service.PlayerManager.Instance.LocalPlayer.IsEquipped((int)Data.value)) {
            Meet();
          }
          break;
        case StoryEventTypes.CanAffordStandard:
          if (Service.PlayerManager.Instance.LocalPlayer.CanAfford(Proto.Currency.Cash, (int)Data.value)) {
            Meet();
          }
          break;
        case StoryEventTypes.CanAffordPremium:
          if (Service.PlayerManager.Instance.LocalPlayer.CanAfford(Proto.Currency.Gem, (int)Data.value)) {
            Meet();
          }
          break;
        case StoryEventTypes.CampaignUnlocked:
          if (Service.PlayerManager.Instance.LocalPlayer.CampaignUnlocked((int)Data.value)) {
            Meet();
          }
          break;
      }
    }
    
    private void RegisterDungeonEvents()
    {
      // Outside a dungeon no dungeon event is subscribed, so dungeon types can then be met only by
      // story events.
      if (!Dungeons.DungeonManager.HasExistingInstance) {
        return;
      }
      
      switch (eventType) {
        case StoryEventTypes.Match:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.Board.Matcher.MatchCompleteEvent += OnMatchComplete;
          break;
        case StoryEventTypes.Attacked:
        case StoryEventTypes.PlayerHealth:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterAttackedEvent += OnCharacterAttacked;
          break;
        case StoryEventTypes.DefeatEnemy:
          Dungeons.DungeonManager.Instance.RightPlayer.AllCharactersDeadEvent += OnAllCharactersDead;
          break;
        case StoryEventTypes.EnterCombat:
          Dungeons.DungeonManager.Instance.EnterCombatEvent += OnEnterCombat;
          break;
        case StoryEventTypes.StartCombat:
          // Combat that has already started meets the condition at once instead of waiting for the
          // start event.
          if (Dungeons.DungeonManager.Instance.InCombat) {
            Meet();
          } else {
            Dungeons.DungeonManager.Instance.StartCombatEvent += OnStartCombat;
          }
          break;
        case StoryEventTypes.SpellFull:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.SpellContainerFullEvent += OnSpellContainerFull;
          break;
        case StoryEventTypes.UseSpell:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterSkillBeginEvent += OnSkillBegin;
          break;
        case StoryEventTypes.Tag:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterTaggedEvent += OnCharacterTagged;
          break;
        case StoryEventTypes.TagAttempt:
          Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterTagAttemptEvent += OnCharacterTagAttempt;
          break;
        case StoryEventTypes.DungeonComplete:
          Dungeons.DungeonManager.Instance.DungeonCompleteEvent += OnDungeonComplete;
          break;
        case StoryEventTypes.DungeonVictory:
          Dungeons.DungeonManager.Instance.DungeonVictoryEvent += OnDungeonVictory;
          break;
      }
    }
    
    private void UnregisterEvents()
    {
      StoryManager.Instance.StoryEvent -= OnStoryEvent;
      
      UnregisterDungeonEvents();
    }
    
    private void UnregisterDungeonEvents()
    {
      if (!Dungeons.DungeonManager.HasExistingInstance) {
        return;
      }
      
      // Every handler is removed whatever the type was, so Reset need not know which one Begin
      // added.
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.Board.Matcher.MatchCompleteEvent -= OnMatchComplete;
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterAttackedEvent -= OnCharacterAttacked;
      Dungeons.DungeonManager.Instance.RightPlayer.AllCharactersDeadEvent -= OnAllCharactersDead;
      Dungeons.DungeonManager.Instance.EnterCombatEvent -= OnEnterCombat;
      Dungeons.DungeonManager.Instance.StartCombatEvent -= OnStartCombat;
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.SpellContainerFullEvent -= OnSpellContainerFull;
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterSkillBeginEvent -= OnSkillBegin;
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterTaggedEvent -= OnCharacterTagged;
      Dungeons.DungeonManager.Instance.LeftPlayer.Simulator.CharacterTagAttemptEvent -= OnCharacterTagAttempt;
      Dungeons.DungeonManager.Instance.DungeonCompleteEvent -= OnDungeonComplete;
      Dungeons.DungeonManager.Instance.DungeonVictoryEvent -= OnDungeonVictory;
    }
  }
}
