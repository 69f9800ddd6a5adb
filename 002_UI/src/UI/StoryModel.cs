using System.Collections.Generic;
using Stories;
using UnityEngine;

namespace UI
{
  /// <summary>
  /// Drives the story overlay from StoryManager step events. It creates delayed dialogs, shows UI
  /// elements for each step and decides whether a tap advances the story.
  /// </summary>
  public class StoryModel : UIModel
  {
    #region Fields

    /// <summary>
    /// A tap within this many seconds of a step or its dialog appearing shows the skip button
    /// instead of advancing.
    /// </summary>
    const float AcceptTapDelay = 0.5f;
    /// <summary>
    /// Time dialogs get to fade after Remove before their panels are destroyed.
    /// </summary>
    const float DialogDestroyDelay = 0.25f;

    public GameObject StoryDialog;
    public GameObject UIElementsRoot;

    List<StoryDialogContext> activeDialogs = new List<StoryDialogContext>();
    Dictionary<string, StoryUIElement> uiElements;

    bool waitingForDialog;
    bool tapEnabled;

    StoryStep pendingStep;
    Coroutine createDialogRoutine;

    #endregion

    #region Properties

    public bool Visible { get { return Context.Visible; } set { Context.Visible = value; } }
    public StoryViewModel ViewModel { get; set; }

    protected StoryContext Context { get { return ViewModel.Context; } }

    /// <summary>
    /// The overlay counts as current in every UI state except Loading.
    /// </summary>
    static bool IsCurrent { get { return Singleton<UIController>.Instance.CurrentState != UIState.Loading; } }

    #endregion

    #region Unity

    protected override void Awake()
    {
      base.Awake();
      PopulateUIObjects();
    }

    protected override void Start()
    {
      base.Start();

      Singleton<StoryManager>.Instance.StepBeginEvent += OnStepBegin;
      Singleton<StoryManager>.Instance.StepCompleteEvent += OnStepComplete;
      Singleton<StoryManager>.Instance.StepTerminatedEvent += OnStepTerminated;
      Singleton<UIController>.Instance.StateChangedEvent += OnUIStateChanged;

      UpdateVisibility();
    }

    #endregion

    #region Interface

    public void Tap()
    {
      // An early tap, or one made while a delayed dialog is still pending, offers the skip button
      // instead of sending Tap.
      if (waitingForDialog || !tapEnabled)
      {
        ShowSkipButton();
        return;
      }

      Singleton<StoryManager>.Instance.SendStoryEvent("Tap");
    }

    public void TapBlocked()
    {
      ShowSkipButton();
    }

    public void SkipPage()
    {
      if (!Context.ShowSkipButton)
      {
        return;
      }

      if (!Singleton<StoryManager>.Instance.CanSkipPage)
      {
        return;
      }

      // Hidden before skipping, so a repeated press returns at the first check.
      Context.ShowSkipButton = false;

      DeactivateUIElements();
      ClearActiveDialog();

      // Stops a delayed dialog from appearing on the page being skipped.
      if (createDialogRoutine != null)
        StopCoroutine(createDialogRoutine);

      Singleton<StoryManager>.Instance.SkipPage();
    }

    #endregion

    #region Story

    void OnUIStateChanged(UIController controller)
    {
      UpdateVisibility();
      ProcessPendingStep();
    }

    /// <summary>
    /// While the overlay is inactive, the step is stored and replayed from OnUIStateChanged. Only
    /// the latest pending step is kept.
    /// </summary>
    void OnStepBegin(StorySection section, StoryStep step) { if (!gameObject.activeInHierarchy) { pendingStep = step; return; } ActivateStep(step); }
    void OnStepComplete(StorySection section, StoryStep step) { DeactivateUIElements(); ClearStepDialog(step); UpdateSkipButton(); }
    /// <summary>
    /// Unlike completion, termination leaves the step's UI elements shown.
    /// </summary>
    void OnStepTerminated(StorySection section, StoryStep step) { ClearStepDialog(step); UpdateSkipButton(); }

    void ShowSkipButton()
    {
      if (!Singleton<StoryManager>.Instance.CanSkipPage)
      {
        return;
      }

      Context.ShowSkipButton = true;
    }

    /// <summary>
    /// Only ever hides the button. Showing it waits for a blocked or early tap.
    /// </summary>
    void UpdateSkipButton()
    {
      if (!Singleton<StoryManager>.Instance.CanSkipPage)
      {
        Context.ShowSkipButton = false;
      }
    }

    #endregion

    #region UI

    void UpdateVisibility()
    {
      if (IsCurrent && !Visible) { ViewModel.Show(); }
      else if (!IsCurrent && Visible) { ViewModel.Hide(); }
    }

    void PopulateUIObjects()
    {
      uiElements = new Dictionary<string, StoryUIElement>();

      foreach (Transform child in UIElementsRoot.transform)
      {
        var uiElement = child.GetComponent<StoryUIElement>();
        if (uiElement == null)
        {
          continue;
        }

        // Dictionary.Add throws on a repeated key, so every StoryUIElement child of the root needs
        // a unique name. All elements start inactive.
        uiElements.Add(child.name, uiElement);
        child.gameObject.SetActive(false);
      }
    }

    void ProcessPendingStep()
    {
      if (!gameObject.activeInHierarchy || pendingStep == null)
      {
        return;
      }

      ActivateStep(pendingStep);
    }

    void ClearStepDialog(StoryStep step)
    {
      // Dialogs carry over into later steps unless the step completes the section or its dialog
      // asks to be cleared.
      if (step.Data.completeSection || (step.Dialog != null && step.Dialog.Data.clearOnComplete))
      {
        ClearActiveDialog();
      }
    }

    void ActivateStep(StoryStep step)
    {
      pendingStep = null;
      tapEnabled = false;

      // This must run before the waitingForDialog check below. StartCoroutine runs CreateDialog up
      // to its first yield immediately, which sets waitingForDialog, so a step with a delayed
      // dialog leaves enabling taps to CreateDialog.
      AddDialog(step.Dialog, step.TapToContinue);

      ActivateUIElements(step);
      UpdateSkipButton();

      if (!waitingForDialog)
      {
        StartCoroutine(EnableTap());
      }
    }

    #endregion

    #region Dialog

    System.Collections.IEnumerator EnableTap()
    {
      yield return new WaitForSeconds(AcceptTapDelay);
      tapEnabled = true;
    }

    void AddDialog(StoryStepDialog dialog, bool tapToContinue)
    {
      if (dialog == null)
      {
        return;
      }

      createDialogRoutine = StartCoroutine(CreateDialog(dialog, tapToContinue));
    }

    System.Collections.IEnumerator CreateDialog(StoryStepDialog dialog, bool tapToContinue)
    {
      // Set before the first yield so ActivateStep sees it in the same frame.
      waitingForDialog = true;

      if (dialog.Data.delay > 0f)
      {
        yield return new WaitForSeconds(dialog.Data.delay);
      }

      var context = new StoryDialogContext(dialog, StoryDialog, UIElementsRoot, tapToContinue);
      // The dialog joins activeDialogs only once it exists, so a clear during the delay does not
      // reach it.
      activeDialogs.Add(context);

      waitingForDialog = false;
      StartCoroutine(EnableTap());

      createDialogRoutine = null;
    }

    #endregion

    #region Elements

    void ActivateUIElements(StoryStep step)
    {
      foreach (var config in step.UIElements)
      {
        // Unknown element names are logged and skipped; the rest of the step still shows.
        if (!uiElements.ContainsKey(config.element))
        {
          Debug.LogWarning("UI Element " + config.element + " not found in story");
          continue;
        }

        var element = uiElements[config.element];
        element.SetTargetName(config.target);
        element.SetPointerOffset(config.offset);
        uiElements[config.element].Show();
      }
    }

    void DeactivateUIElements()
    {
      foreach (var element in uiElements.Values)
      {
        element.Hide();
      }
    }

    #endregion

    #region Cleanup

    void ClearActiveDialog()
    {
      foreach (var dialog in activeDialogs)
      {
        dialog.Remove();
      }

      // The coroutine gets a copy because activeDialogs is cleared right away and can receive new
      // dialogs before the delay ends.
      var dialogs = new List<StoryDialogContext>(activeDialogs);
      StartCoroutine(DestroyDialogs(dialogs));

      activeDialogs.Clear();
    }

    System.Collections.IEnumerator DestroyDialogs(List<StoryDialogContext> dialogs)
    {
      yield return new WaitForSeconds(DialogDestroyDelay);

      foreach (var dialog in dialogs)
        dialog.Destroy();
    }

    #endregion
  }
}
