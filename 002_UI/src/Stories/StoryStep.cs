/*
 * Runs one step of a story section. The constructor wraps the step's page, dialog, state and
 * actions, builds its completion conditions and adds a tap condition for each UI element of
 * element "Tap". Begin applies state, runs actions, shows the page, optionally advances the page,
 * then starts the conditions; the step completes when the conditions are met or, with a
 * nonnegative auto-complete duration, when that much time has passed in Update. Completion resets
 * the step before raising CompleteEvent.
 */
namespace Stories
{
  using System.Collections.Generic;
  
  public class StoryStep {
    public delegate void StoryStepEventHandler(StoryStep step);
    public event StoryStepEventHandler CompleteEvent;
    
    public Proto.StoryStep Data { get; private set; }
    public StorySection Section { get; private set; }
    public bool Active { get; private set; }
    public StoryStepDialog Dialog { get; private set; }
    public List<Proto.StoryStepUIElement> UIElements { get; private set; }
    
    public bool HasTap { get { return conditions.HasTap; } }
    public bool TapToContinue { get { return !AutoComplete && conditions.HasTap; } }
    /// <summary>
    /// A negative duration turns auto-complete off; with 2.5 and frames of 0.5 the step completes
    /// on the fifth Update, and zero completes on the first.
    /// </summary>
    private bool AutoComplete { get { return Data.autoCompleteDuration >= 0; } }
    public bool ShowPageAfterVictory { get { return conditions.ShowPageAfterVictory; } }
    
    public bool IsUIElementActive
    {
      get { return UIElements.Count > 0; }
    }
    
    private StoryStepConditions conditions;
    private HashSet<string> uiElementTargets = new HashSet<string>();
    private StoryStepState state;
    private StoryStepActions actions;
    private StoryStepPage page;
    private float time;
    
    public StoryStep(Proto.StoryStep data, StorySection section)
    {
      Data = data;
      Section = section;
      
      if (data.page != null) {
        page = new StoryStepPage(data.page, section.Data.id);
      }
      
      if (data.dialog != null) {
        Dialog = new StoryStepDialog(data.dialog);
      }
      
      if (data.state != null) {
        state = new StoryStepState(data.state);
      }
      
      if (data.actions != null) {
        actions = new StoryStepActions(data.actions, Section);
      }
      
      // Conditions must exist before PopulateUIElements, which adds tap conditions to them.
      CreateConditions();
      PopulateUIElements();
    }

    public void Begin()
    {
      if (state != null) {
        state.Apply();
      }
      
      if (actions != null) {
        actions.Execute();
      }
      
      if (page != null) {
        page.Show();
      }
      
      if (Data.hasTransition) {
        StoryManager.Instance.Pages.NextStep();
      }
      
      // Set before the conditions begin, because a condition can be met at once (for example
      // StartCombat while already in combat), and the Reset that completion runs must leave the
      // step inactive.
      Active = true;
      
      conditions.Begin();
    }
    
    public void Terminate()
    {
      Reset();
    }
    
    public void Update(float dt)
    {
      if (!Active) {
        return;
      }
      
      if (AutoComplete) {
        time += dt;
        
        if (time >= Data.autoCompleteDuration) {
          Complete();
        }
      }
    }
    
    public bool HasUIElementTarget(string target)
    {
      return uiElementTargets.Contains(target);
    }

    private void OnConditionsMet()
    {
      Complete();
    }

    private void CreateConditions()
    {
      conditions = new StoryStepConditions(Data.completionConditions, Data.completeRequirement);
      conditions.MetEvent += OnConditionsMet;
    }
    
    private void PopulateUIElements()
    {
      UIElements = new List<Proto.StoryStepUIElement>();
      
      foreach (int id in Data.uiElementIds) {
        Proto.StoryStepUIElement element = Service.ContentManager.Instance.Content.StoryStepUIElements[id];
        
        UIElements.Add(element);
        
        if (!uiElementTargets.Contains(element.target)) {
          uiElementTargets.Add(element.target);
        }
        
        if ("Tap".Equals(element.element)) {
          conditions.AddTapCondition();
        }
      }
    }

    private void Complete()
    {
      // Reset runs first so handlers that start another step see this one inactive with its
      // condition listeners removed.
      Reset();
      
      if (CompleteEvent != null) {
        CompleteEvent(this);
      }
    }

    private void Reset()
    {
      Active = false;
      time = 0;
      conditions.Reset();
    }
  }
}
