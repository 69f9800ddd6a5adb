/*
 * Shows or hides the town backdrop object according to the current UI state and whichever dialog
 * is open. Every UI state change and every dialog open or close triggers one re-check. A visible
 * result activates the object at once. A hidden result deactivates it after a one-second delay,
 * and each re-check cancels any pending hide first.
 */
using UnityEngine;
using System.Collections;
using UI;

/// <summary>
/// Controls what UIController states the town backdrop is visible for.
/// </summary>
public class TownSceneController : MonoBehaviour
{
    private void Start()
    {
        Singleton<UIController>.Instance.StateChangedEvent += OnGuiStateChanged;
        Singleton<DialogManager>.Instance.Opened += OnDialogOpened;
        Singleton<DialogManager>.Instance.Closed += OnDialogClosed;
    }

    private void OnGuiStateChanged(UIController controller)
    {
        UpdateVisibility();
    }

    private void OnDialogOpened(DialogModel dialog)
    {
        UpdateVisibility();
    }

    private void OnDialogClosed(DialogModel dialog)
    {
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        // Cancels a pending Hide, so if the backdrop becomes visible again within the one-second
        // delay it is not switched off afterwards.
        StopAllCoroutines();

        UIController controller = Singleton<UIController>.Instance;
        DialogModel dialog = Singleton<DialogManager>.Instance.Current;

        bool visible = IsVisibleInState(controller.CurrentState) &&
                       IsVisibleInDialog(dialog);

        if (visible)
        {
            gameObject.SetActive(true);
        }
        else if (gameObject.activeInHierarchy)
        {
            // Only starts the delayed hide while the object is active, because Unity cannot start
            // a coroutine on an inactive GameObject; an already hidden backdrop stays as it is.
            StartCoroutine(Hide(1));
        }
    }

    private IEnumerator Hide(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the five listed states hide the backdrop; any state not listed here shows it.
    /// </summary>
    private static bool IsVisibleInState(UIState state)
    {
        switch (state)
        {
            case UIState.Map:
            case UIState.Salvage:
            case UIState.Spells:
            case UIState.Upgrade:
            case UIState.Gacha:
                return false;
        }
        
        return true;
    }

    /// <summary>
    /// A null dialog means no dialog is open, so it counts as visible; the `is` checks also match
    /// subclasses of the four hiding dialog types.
    /// </summary>
    private static bool IsVisibleInDialog(DialogModel dialog)
    {
        if (dialog == null)
        {
            return true;
        }
        
        if (dialog is ItemInfoDialogModel)
        {
            return false;
        }
        
        if (dialog is CharacterSelectDialogModel)
        {
            return false;
        }
        
        if (dialog is ItemSelectDialogModel)
        {
            return false;
        }
        
        if (dialog is LoginRewardDialogModel)
        {
            return false;
        }
        
        return true;
    }
}
