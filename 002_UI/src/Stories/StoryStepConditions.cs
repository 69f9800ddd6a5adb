/*
 * Groups a step's conditions and raises MetEvent when they satisfy the step's requirement. Each
 * condition's MetEvent triggers a fresh evaluation over all of them; Begin and Reset are forwarded
 * to every condition.
 */
namespace Stories
{
  using System.Collections.Generic;
  
  public class StoryStepConditions {
    public delegate void ConditionsEventHandler();
    public event ConditionsEventHandler MetEvent;
    
    public bool HasTap { get; private set; }
    /// <summary>
    /// True when any condition has type VictoryContinue.
    /// </summary>
    public bool ShowPageAfterVictory
    {
      get {
        foreach (StoryStepCondition condition in conditions) {
          if (condition.ShowPageAfterVictory) {
            return true;
          }
        }
        return false;
      }
    }
    
    private Proto.StoryStep.ConditionRequirement requirement;
    private List<StoryStepCondition> conditions = new List<StoryStepCondition>();
    
    public StoryStepConditions(List<Proto.StoryStepCondition> data, Proto.StoryStep.ConditionRequirement requirement)
    {
      foreach (Proto.StoryStepCondition cond in data) {
        StoryStepCondition condition = new StoryStepCondition(cond);
        conditions.Add(condition);
        condition.MetEvent += OnConditionMet;
        
        // HasTap becomes true if any configured condition is of type Tap; AddTapCondition also
        // sets it.
        HasTap |= condition.IsTap;
      }
      
      this.requirement = requirement;
    }
    
    public void Begin()
    {
      foreach (StoryStepCondition condition in conditions) {
        condition.Begin();
      }
    }
    
    public void Reset()
    {
      foreach (StoryStepCondition condition in conditions) {
        condition.Reset();
      }
    }
    
    public void AddTapCondition()
    {
      StoryStepCondition condition = new StoryStepCondition(new Proto.StoryStepCondition(), StoryEventTypes.Tap);
      conditions.Add(condition);
      condition.MetEvent += OnConditionMet;
      HasTap = true;
    }
    
    private void OnConditionMet()
    {
      // Evaluation is repeated on each condition met, since conditions can be met in any order.
      if (Evaluate() && MetEvent != null) {
        MetEvent();
      }
    }

    private bool Evaluate()
    {
      bool andMet = true;
      bool orMet = false;
      
      foreach (StoryStepCondition condition in conditions) {
        andMet &= condition.Met;
        orMet |= condition.Met;
      }
      
      // None requires every condition, Any at least one; with three conditions of which one is
      // met, Any passes and None fails. With no conditions none can report, so MetEvent never
      // fires.
      switch (requirement) {
        case Proto.StoryStep.ConditionRequirement.None:
          return andMet;
        case Proto.StoryStep.ConditionRequirement.Any:
          return orMet;
        default:
          return false;
      }
    }
  }
}
