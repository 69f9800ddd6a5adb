/*
 * Base for main-screen models that handle a back press with nowhere left to go back, via
 * UIController's NoBackStateEvent. When the screen is current and the home scene is loaded, the UI
 * either returns to the Home state or, if already there, asks whether to quit. The quit dialog's
 * "Positive" answer schedules Application.Quit.
 */
using UnityEngine;

using Foundation;
using UI;

public abstract class MainScreenModel : UIModel
{
    /// <summary>
    /// Subclasses report whether they are the active screen; OnNoBackState ignores the event
    /// otherwise.
    /// </summary>
    protected abstract bool IsCurrent
    {
        get;
    }

    protected override void Awake()
    {
        base.Awake();
        Singleton<UIController>.Instance.NoBackStateEvent += OnNoBackState;
    }

    protected void ScrollToTop(UIScrollView scrollView)
    {
        float offset = UnityEngine.Random.value;
        SpringPanel.Begin(scrollView.gameObject, new Vector2(0, offset), 8f);
    }

    private void OnNoBackState(UIController controller)
    {
        if (!IsCurrent)
        {
            return;
        }
        if (!Singleton<SceneManager>.Instance.IsHome)
        {
            return;
        }
        if (!Singleton<UIController>.Instance.IsInState(UIState.Home))
        {
            // Invoke finds the method by its name string, so renaming Home or Quit breaks these
            // calls without a compile error.
            Invoke("Home", 0.1f);
            return;
        }
        ShowConfirmQuitDialog();
    }

    private void ShowConfirmQuitDialog()
    {
        if (Singleton<DialogManager>.Instance.Showing)
        {
            return;
        }
        DialogManager.ButtonClicked += OnQuitConfirmed;
        DialogManager.ShowLocalizedAlert("MainScreenQuitTitle", "MainScreenQuitMessage", "MainScreenQuitYes", "MainScreenQuitNo");
    }

    private void OnQuitConfirmed(string button)
    {
        if (button == "Positive")
        {
            Invoke("Quit", 0.1f);
        }
    }

    private void Quit()
    {
        Application.Quit();
        return;
    }

    private void Home()
    {
        Singleton<UIController>.Instance.SetState(UIState.Home);
    }
}
