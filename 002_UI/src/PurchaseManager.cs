/*
 * Runs one purchase at a time as a task. Purchase checks in order whether a currency price is
 * affordable, whether the inventory has room and whether the product is available at server time.
 * It then asks for confirmation when the product requires it, and finally hands the purchase to
 * ProductManager. Each refusal closes the current dialog and shows an alert, and that alert's
 * button or cancel completes the task with a ProductException of the matching type. The pending
 * task, the product and the dialog open at the start are shared fields; SetResult and SetException
 * complete the task, reopen that saved dialog and clear the fields so another purchase can start.
 */
using Foundation;
using Service;
using Stories;
using System;
using UI;
using UnityEngine;

public class PurchaseManager : Singleton<PurchaseManager>
{
    #region Inspector
    
    /// <summary>
    /// Plays the sound tied to the preferred price as soon as a purchase is approved, before the
    /// server answers.
    /// </summary>
    public CurrencySounds PurchaseSounds;
    
    #endregion

    #region Private Members

    /// <summary>
    /// Non-null only while a purchase is pending; it is the guard that rejects overlapping Purchase
    /// calls.
    /// </summary>
    private TaskCompletionSource<PurchaseResult> _tcs;
    private PlayerProduct _product;
    /// <summary>
    /// The dialog that was current when Purchase began; Show reopens it once the purchase ends,
    /// because every alert path closes it first.
    /// </summary>
    private DialogModel _dialog;

    #endregion

    #region Public Methods

    public Task<PurchaseResult> Purchase(PlayerProduct product)
    {
        TaskCompletionSource<PurchaseResult> tcs = new TaskCompletionSource<PurchaseResult>();

        // A call made while another purchase is pending gets a task that has already failed with
        // Cancelled; the pending purchase and its fields are left untouched.
        if (_tcs != null)
        {
            tcs.SetException(new ProductException(ProductException.Type.Cancelled));
            return tcs.Task;
        }

        _tcs = tcs;
        _product = product;
        _dialog = DialogManager.Instance.Current;

        Proto.Price preferredPrice = _product.PreferredPrice;

        Player player = PlayerManager.Instance.LocalPlayer;
        // Only a currency price is checked here; a null preferred price or another price type goes
        // straight on to the inventory check.
        if (preferredPrice != null && preferredPrice.type == Proto.Price.Type.CURRENCY && !player.CanAfford(preferredPrice.currency))
        {
            DialogManager.Instance.Close();

            DialogManager.ButtonClicked += button =>
            {
                SetException(ProductException.Type.CantAfford);
            };

            DialogManager.Cancelled += () =>
            {
                SetException(ProductException.Type.CantAfford);
            };

            DialogManager.ShowLocalizedAlert("ProductCantAffordDialogTitle", "ProductCantAffordDialogMessage", "ProductCantAffordDialogOK");

            return _tcs.Task;
        }

        if (player.InventoryFull)
        {
            DialogManager.Instance.Close();

            DialogManager.ButtonClicked += button =>
            {
                SetException(ProductException.Type.InventoryFull);
            };

            DialogManager.Cancelled += () =>
            {
                SetException(ProductException.Type.InventoryFull);
            };

            DialogManager.ShowLocalizedAlert("ProductInventoryFullDialogTitle", "ProductInventoryFullDialogMessage", "ProductInventoryFullDialogOK");

            return _tcs.Task;
        }

        // Availability is judged against the server clock from UserManager, not the device clock.
        DateTime serverTime = UserManager.Instance.GetServerTime();
        if (!product.IsAvailableAt(serverTime))
        {
            DialogManager.Instance.Close();

            DialogManager.ButtonClicked += button =>
            {
                SetException(ProductException.Type.Unavailable);
            };

            DialogManager.Cancelled += () =>
            {
                SetException(ProductException.Type.Unavailable);
            };

            DialogManager.ShowLocalizedAlert("ProductUnavailableDialogTitle", "ProductUnavailableDialogMessage", "ProductUnavailableDialogOK");

            return _tcs.Task;
        }

        // Any button other than the positive one, or cancelling, ends the purchase with Cancelled;
        // the positive button continues in PurchaseConfirmed.
        if (_product.ConfirmBeforePurchase)
        {
            string price = Localize.Price(_product.PreferredPrice);
            string productName = Localization.Get(_product.Name);

            DialogManager.Instance.Close();

            DialogManager.ButtonClicked += OnPurchaseConfirmButtonClicked;
            DialogManager.Cancelled += OnPurchaseConfirmDialogCancelled;

            DialogManager.ShowAlert(
                string.Format(Localization.Get("PurchaseConfirmTitle"), productName, price),
                string.Format(Localization.Get("PurchaseConfirmMessage"), productName, price),
                Localization.Get("PurchaseConfirmYes"), Localization.Get("PurchaseConfirmNo"));

            return _tcs.Task;
        }

        PurchaseApproved();

        return _tcs.Task;
    }

    private void Show()
    {
        if (_dialog != null)
        {
            DialogManager.Instance.Show(_dialog);
        }
    }

    private void PurchaseApproved()
    {
        Proto.Price preferredPrice = _product.PreferredPrice;

        PurchaseSounds.PlayPriceSound(preferredPrice);

        // The outcome is handled in the continuation: success passes the result to
        // PurchaseSuccess, and anything else passes the task's exception to PurchaseFailed.
        ProductManager.Instance.Purchase(_product, _product.PreferredPrice).ContinueWith(t =>
        {
            if (t.IsSuccess)
            {
                PurchaseSuccess(t.Result);
            }
            else
            {
                PurchaseFailed(t.Exception);
            }
        });
    }

    private void OnPurchaseConfirmButtonClicked(string button)
    {
        Show();

        if (button == DialogModel.PositiveButton)
        {
            // Unity's Invoke finds PurchaseConfirmed by its name, so renaming that method breaks
            // confirmation without a compile error.
            Invoke("PurchaseConfirmed", 0);
        }
        else
        {
            SetException(ProductException.Type.Cancelled);
        }
    }

    private void PurchaseConfirmed()
    {
        PurchaseApproved();
    }

    private void OnPurchaseConfirmDialogCancelled()
    {
        SetException(ProductException.Type.Cancelled);
    }

    private void PurchaseSuccess(PurchaseResult result)
    {
        // For gacha products the task completes before the gacha screen opens; for other
        // categories it completes only after the rewards dialog's task finishes, whatever its
        // outcome.
        if (_product.Category == Proto.Product.Category.GACHA)
        {
            SetResult(result);

            StoryManager.Instance.SendStoryEvent("PurchasedProductGacha");

            GachaScreenModel.Instance.Show(_product, result);
        }
        else
        {
            RewardManager.Instance.OpenRewards(result.Rewards, "CurrencyPurchasedMessageFormat", "CurrencyPurchasedTitle", "CurrencyPurchasedOK").ContinueWith(t =>
            {
                SetResult(result);
            });
        }
    }

    private void PurchaseFailed(Exception ex)
    {
        // dismiss any opened dialogs before showing new one.
        DialogManager.Instance.Close();

        // The exception from the purchase call is kept as the inner exception of a Failed
        // ProductException.
        DialogManager.ButtonClicked += button =>
        {
            SetException(ProductException.Type.Failed, ex);
        };

        DialogManager.Cancelled += () =>
        {
            SetException(ProductException.Type.Failed, ex);
        };

        DialogManager.ShowLocalizedAlert("PurchaseFailedTitle", "PurchaseFailedMessage", "PurchaseFailedOK");
    }

    private void SetResult(PurchaseResult result)
    {
        // The task is completed before the fields are cleared, and Show reopens the saved dialog
        // in between.
        _tcs.SetResult(result);
        Show();
        _tcs = null;
        _dialog = null;
    }

    private void SetException(ProductException.Type type, Exception ex = null)
    {
        // With no inner exception, as on every refused check, a plain ProductException of the
        // given type is used.
        _tcs.SetException((ex != null) ? new ProductException(type, ex) : new ProductException(type));
        Show();
        _tcs = null;
        _dialog = null;
    }

    #endregion
}
