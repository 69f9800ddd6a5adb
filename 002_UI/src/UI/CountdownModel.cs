/*
 * Shows a countdown each time the UI enters the Countdown state. On entry it restarts the count
 * from CountdownStart and replays the child tweens; after that it copies the count into the bound
 * context every frame. When the count completes, it resumes the time manager and switches the UI
 * to the Dungeon state.
 */
using Foundation;
using UI;
using UnityEngine;

namespace UI
{
  public class CountdownModel : UIModel
  {
    public CountdownViewModel ViewModel { get; set; }
    public int CountdownStart = 3;

    private Countdown countdown;
    private UITweener[] tweens;

    public CountdownModel()
        : base()
    {
    }

    protected override void Start()
    {
      base.Start();

      countdown = new Countdown(CountdownStart);
      countdown.CompleteEvent += OnCountdownComplete;

      // The tweens are gathered once, at Start, and StartCountdown reuses them.
      tweens = ((Component)ViewModel.View).GetComponentsInChildren<UITweener>();

      Singleton<UIController>.Instance.StateChangedEvent += OnUIStateChanged;
      ViewModel.UpdateVisibility();
    }

    protected override void Update()
    {
      base.Update();

      // After completion the count is no longer written, so the context keeps its last value until
      // the next restart.
      if (countdown.Complete)
        return;

      countdown.Update();
      ViewModel.Context.Count = countdown.Count;
    }

    private void OnUIStateChanged(UIController controller)
    {
      ViewModel.UpdateVisibility();

      if (controller.CurrentState == UIState.Countdown)
        StartCountdown();
    }

    private void OnCountdownComplete()
    {
      Singleton<TimeManager>.Instance.Resume();
      Singleton<UIController>.Instance.SetState(UIState.Dungeon);
    }

    private void StartCountdown()
    {
      countdown.Reset();
      // Writing the start value directly shows it at once, before the next Update.
      ViewModel.Context.Count = CountdownStart;

      foreach (UITweener tween in tweens)
        tween.ResetToBeginning();
    }
  }

  public class CountdownContext : UIRootContext
  {
    #region Properties

    private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    /// <summary>Provides details for the <see cref="Count" /> property.</summary>
    public EZData.Property<int> CountProperty
    {
      get
      {
        return this._privateCountProperty;
      }
    }
    /// <summary>The context's Count property. Also see <see cref="CountProperty" />.</summary>
    public int Count
    {
      get
      {
        return this.CountProperty.GetValue();
      }
      set
      {
        this.CountProperty.SetValue(value);
      }
    }

    #endregion
  }
}
