/*
 * Wraps the LCD SDK as a persistent singleton that also receives the SDK's event callbacks. Init
 * starts an SDK session, and OnSessionUpdate stores the user and requests the wallet balance and
 * the bundle list. The private LcdManagerReady completes WhenReady's task only after the user,
 * wallet and bundles have all arrived. Purchase, LinkAccount, LoadAccount and Invite share one
 * Busy flag so only one runs at a time, and each turns an SDK callback into a task on the main
 * thread. SDK errors become ServiceException objects and are reported to analytics. They either
 * fault the ready task and show an alert, or are logged and suppressed.
 */
using System;
using Foundation;
using Service;
using UnityEngine;
using UI;
using System.Collections.Generic;

public class LCDManager : PersistentSingleton<LCDManager>, LCD.LCDSDK.EventHandler
{
    public const string EnabledKey = "LCD.Enabled";
    /// <summary>
    /// _enabled defaults to true and only InitEnabled turns it off; _enabledInit makes that check
    /// run once, on the first read of Enabled.
    /// </summary>
    private static bool _enabled = true;
    private static bool _enabledInit = false;
    private static bool _sandbox = false;

    public delegate void VoidHandler();
    public delegate void WalletHandler(LCD.Bank.Wallet wallet);
    public delegate void BusyChangeHandler(bool busy);

    /// <summary>
    /// Created lazily through Ready. Init sets it back to null after a failure, so the next access
    /// builds a fresh one with no progress flags set.
    /// </summary>
    private LcdManagerReady _ready;

    public static bool Enabled { get { if(!_enabledInit) { InitEnabled(); } return _enabled; } }
    public Dictionary<string, LCD.Bank.VCBundle> Bundles { get; private set; }
    public LCD.Bank.Wallet Wallet { get; private set; }
    public LCD.User.User User { get; private set; }
    public bool Busy { get; private set; }
    public bool IsSandbox { get { return _sandbox; } }
    /// <summary>
    /// True only once user, wallet and bundles have completed the ready task; a faulted task counts
    /// as not ready.
    /// </summary>
    public bool IsReady { get { return Ready.Task.IsSuccess; } }
    private LcdManagerReady Ready { get { return _ready ?? (_ready = new LcdManagerReady()); } }

    public event WalletHandler WalletEvent;
    public event BusyChangeHandler BusyEvent;
    public event VoidHandler BundlesEvent;

    protected override void Awake()
    {
        // Excludes this manager from destroy-all, set before base.Awake runs.
        IncludeInDestroyAll = false;
        base.Awake();
    }

	private void Update()
	{
        if(!Enabled) { return; }

        // Ticks the SDK executor every frame while enabled; the callbacks below are handed to the
        // same executor through ExecuteOnMainThread.
        LCD.Internal.Web.LCDExecutor.Update();
	}

    private void OnApplicationPause(bool pauseStatus)
    {
        if(!Enabled) { return; }
        // Pause and resume are skipped until the ready task has completed, whether it succeeded or
        // faulted.
        if(!Ready.Task.IsCompleted) { return; }

        if (pauseStatus)
        {
            Debug.Log("LCDManager.OnApplicationPause(): LCD Pause");
            LCD.LCDSDK.Pause();
        }
        else
        {
            Debug.Log("LCDManager.OnApplicationPause(): LCD Resume");
            LCD.LCDSDK.Resume();
        }
    }

    public void Init()
    {
        if(!Enabled) { return; }
        // A session that already succeeded needs no second Init.
        if(Ready.Task.IsSuccess) { return; }

        // After a failed start, the old ready state is dropped so the progress flags restart. The
        // SDK is then resumed rather than initialised again.
        if(Ready.Task.IsFaulted)
        {
            _ready = null;
            LCD.LCDSDK.Resume();
            return;
        }

        Debug.Log("LCDManager.Init(): Calling LCDSDK.Init() (sandbox = " + IsSandbox + ")..");
        // The SDK reports back to this handler through OnSessionUpdate or OnSessionError.
        LCD.LCDSDK.Init(this, true);
    }

    public Task<LCD.User.User> WhenReady()
    {
        // Callers get null, not a task, when LCD is disabled, so they must check before waiting.
        return Enabled ? Ready.Task : null;
    }

    public Task<bool> Purchase(LCD.Bank.VCBundle bundle, bool suppressBalance = false)
    {
        var tcs = new TaskCompletionSource<bool>();

        // The Busy check keeps purchase and the other account operations from overlapping. A
        // rejected call returns an already faulted task instead of throwing.
        if(Busy || !Enabled)
        {
            tcs.SetException(new Exception("Unable to make purchase."));
            return tcs.Task;
        }

        // Busy stays true until the SDK callback runs on the main thread. There it is cleared, and
        // BusyEvent raised, before the task completes.
        SetBusy(true);
        bundle.Purchase(delegate(LCD.Bank.Wallet wallet, LCD.LCDError error)
        {
            LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
            {
                SetBusy(false);
                if (error == null)
                {
                    // With suppressBalance the returned wallet is ignored, so Wallet and
                    // WalletEvent are left untouched.
                    if(!suppressBalance) { OnWalletUpdate(wallet, null); }
                    AnalyticsManager.Instance.Purchase(bundle);
                    tcs.SetResult(true);
                } 
                else if (error.errorType == LCD.LCDError.ErrorType.HANDLED)
                {
                    // A HANDLED error completes with false rather than faulting, which lets
                    // callers tell a purchase that did not happen from a failure.
                    tcs.SetResult(false);
                }
                else
                {
                    var exception = GetServiceException(error);
                    TrackException(exception, "Purchase");
                    tcs.SetException(exception);
                }
            });
        });
        return tcs.Task;
    }

    public Task<Proto.Void> LinkAccount()
    {
        var tcs = new TaskCompletionSource<Proto.Void>();

        if(Busy || !Enabled)
        {
            tcs.SetException(new Exception("Unable to link account."));
            return tcs.Task;
        }

        SetBusy(true);
        User.LinkAccount(delegate(LCD.LCDError error)
        {
            LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
            {
                SetBusy(false);
                if (error == null)
                {
                    tcs.SetResult(new Proto.Void());
                } 
                else if (error.errorType == LCD.LCDError.ErrorType.HANDLED)
                {
                    // HANDLED errors complete normally here, the same as success.
                    tcs.SetResult(new Proto.Void());
                }
                else
                {
                    var exception = GetServiceException(error);
                    TrackException(exception, "LinkAccount");
                    tcs.SetException(exception);
                }
            });
        });
        return tcs.Task;
    }

    public Task<Proto.Void> LoadAccount()
    {
        var tcs = new TaskCompletionSource<Proto.Void>();

        if (Busy || !Enabled)
        {
            tcs.SetException(new Exception("Unable to load account."));
            return tcs.Task;
        }

        SetBusy(true);
        User.LoadAccount(delegate(long newUserId, long oldUserId, LCD.LCDError error)
        {
            LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
            {
                SetBusy(false);

                Debug.Log("LCDManager.LoadAccount(): returned with code " + (error != null ? error.ToString() : string.Empty));

                // Equal ids, for example both 42, mean the account did not change, and the task
                // completes. Different ids with no error reload the scene instead, and the task is
                // left pending on that path.
                if(error == null && newUserId == oldUserId)
                {
                    tcs.SetResult(new Proto.Void());
                }
                else if(error == null)
                {
                    // We need to reload the game with the new account
                    Singleton<SceneManager>.Instance.Reload();
                }
                else if(error.errorType == LCD.LCDError.ErrorType.HANDLED)
                {
                    tcs.SetResult(new Proto.Void());
                }
                else
                {
                    var exception = GetServiceException(error);
                    TrackException(exception, "LoadAccount");
                    tcs.SetException(exception);
                }
            });
        });
        return tcs.Task;
    }

    public Task<Proto.Void> Invite()
    {
        var tcs = new TaskCompletionSource<Proto.Void>();

        if(Busy || !Enabled)
        {
            tcs.SetException(new Exception("Unable to open invite UI."));
            return tcs.Task;
        }

        SetBusy(true);
        User.OpenInvitationUI(delegate(LCD.LCDError error)
        {
            LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
            {
                SetBusy(false);
                if (error == null)
                {
                    tcs.SetResult(new Proto.Void());
                } 
                else if (error.errorType == LCD.LCDError.ErrorType.HANDLED)
                {
                    tcs.SetResult(new Proto.Void());
                }
                else
                {
                    var exception = GetServiceException(error);
                    TrackException(exception, "Invite");
                    tcs.SetException(exception);
                }
            });
        });
        return tcs.Task;
    }

    /// <summary>
    /// Static and not gated by Enabled, so it forwards the event to the SDK even when LCD is off.
    /// </summary>
    public static void CustomEvent(string eventCategory, string eventId, string payloadJson, string playerStateJson)
    {
        Debug.Log(string.Format("Sending LCD Custom event: ({0},{1})", eventCategory, eventId));
        LCD.LCDSDK.ReportEvent(eventCategory, eventId, null, payloadJson, playerStateJson);
    }

    public void UpdateWallet()
    {
        if(!Enabled) { return; }
        // The balance arrives through OnWalletUpdate, which also marks the wallet part of
        // readiness done.
        LCD.Bank.Wallet.GetCurrentBalance(OnWalletUpdate);
    }

    public void OnSessionUpdate(string accessToken, LCD.User.User user)
    {
        LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
        {
            // This value only feeds the log line; it is read from the SDK, not from IsSandbox.
            bool condition = LCD.LCDSDK.IsSandbox();
            Debug.Log("LCD Session user: " + user.userId + ", sandbox: " + condition);

            // Setting the user marks one of the three ready parts. The wallet and bundle requests
            // then complete the other two through their callbacks.
            User = user;
            Ready.SetUser(user);

            UpdateWallet();
            LCD.Bank.VCBundle.GetAsList(OnBundlesUpdate);
        });
    }

    public void OnSessionError(LCD.LCDError error)
    {
        LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
        {
            HandleSessionError(error);
        });
    }

    public void OnSDKWebViewProcess(LCD.LCDSDK.SDKWebViewProcess process)
    {
    }

    public void OnRemoteMessage(string message, string extra)
    {
        // Only messages whose extra text contains updatePlayer trigger a player poll; all others
        // are ignored.
        if(extra.Contains("updatePlayer"))
        {
            PersistentSingleton<PlayerManager>.Instance.PollForUpdate();
        }
    }

    private void OnBundlesUpdate(List<LCD.Bank.VCBundle> bundles, LCD.LCDError error)
    {
        LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
        {
            if(error != null)
            {
                HandleBundlesError(error);
            }
            else
            {
                // A new dictionary keyed by sku replaces the old one; a repeated sku makes Add
                // throw.
                Bundles = new Dictionary<string, LCD.Bank.VCBundle>(bundles.Count);
                bundles.ForEach(delegate(LCD.Bank.VCBundle bundle) { Bundles.Add(bundle.sku, bundle); });

                // Readiness is marked before BundlesEvent fires, so listeners run after the
                // bundles part is done.
                Ready.BundlesReady();
                if(BundlesEvent != null) { BundlesEvent(); }
            }
        });
    }

    private void OnWalletUpdate(LCD.Bank.Wallet wallet, LCD.LCDError error)
    {
        LCD.Internal.Web.LCDExecutor.ExecuteOnMainThread(delegate
        {
            if(error != null)
            {
                HandleWalletError(error);
            }
            else
            {
                // Wallet is replaced before readiness is marked and WalletEvent is raised with the
                // same object.
                Wallet = wallet;

                Ready.WalletReady();
                if(WalletEvent != null) { WalletEvent(wallet); }
            }
        });
    }

    private void OnReloadConfirmed(string buttonName)
    {
        Singleton<SceneManager>.Instance.Reload();
    }

    /// <summary>
    /// Runs once, on the first read of Enabled. LCD stays enabled unless content is already loaded
    /// and its LCD_ENABLED constant is false. If content is not available yet, the default true is
    /// cached and never rechecked.
    /// </summary>
    private static void InitEnabled()
    {
        Debug.Log("LCDManager.InitLcdEnabled(): Checking whether LCD should be enabled..");

        if (ContentManager.HasExistingInstance)
        {
            var content = ContentManager.Instance.Content;
            if (content != null && !content.GetBoolConstant("LCD_ENABLED", true))
            {
                Debug.Log("Disabling LCD due to content setting.");
                _enabled = false;
            }
        }

        Debug.Log("LCDManager.InitLcdEnabled(): LCD enabled: " + _enabled);
        _enabledInit = true;
    }

    /// <summary>
    /// Cases are checked in this order. A HANDLED error resumes the SDK, and errors inside a
    /// dungeon are only logged. A RETRYABLE error after a successful start is also only logged.
    /// Anything else faults the ready task and shows the alert. Example: a RETRYABLE error outside
    /// a dungeon, before the ready task has succeeded, reaches the last case.
    /// </summary>
    private void HandleSessionError(LCD.LCDError error)
    {
        // Every session error is tracked, including ones suppressed below.
        var exception = GetServiceException(error);
        TrackException(exception, "Session");

        if(error.errorType == LCD.LCDError.ErrorType.HANDLED)
        {
            Debug.LogError("LCDManager.OnSessionError(): User cancelled - resuming..");
            LCD.LCDSDK.Resume();
        }
        else if(Singleton<SceneManager>.Instance.IsDungeon)
        {
            Debug.LogWarning("LCDManager.OnSessionError(): Suppressed error in dungeon: " + error.errorMessage);
        }
        else if(Ready.Task.IsSuccess && error.errorType == LCD.LCDError.ErrorType.RETRYABLE)
        {
            Debug.LogWarning("LCDManager.OnSessionError(): Suppressed error: " + error.errorMessage);
        }
        else
        {
            Debug.LogError("LCDManager.OnSessionError(): " + error.errorMessage);
            Ready.SetException(exception);
            DisplayErrorDialog(exception);
        }
    }

    private void HandleBundlesError(LCD.LCDError error)
    {
        var exception = GetServiceException(error);
        TrackException(exception, "Bundles");

        // Without any earlier bundle list the failure faults readiness. With one, the old list is
        // kept and bundles are still marked ready so the ready task can complete.
        if (Bundles == null)
        {
            Debug.LogError("LCD Bundles Error: " + error.errorMessage);
            Ready.SetException(exception);
            DisplayErrorDialog(exception);
            return;
        }

        Debug.LogWarning("LCD Bundles Error (suppressed): " + error.errorMessage);
        Ready.BundlesReady();
    }

    private void HandleWalletError(LCD.LCDError error)
    {
        var exception = GetServiceException(error);
        TrackException(exception, "Wallet");

        // Same rule as for bundles: fatal only when no wallet has ever been loaded; otherwise the
        // previous wallet stays.
        if (Wallet == null)
        {
            Debug.LogError("LCD Wallet Error: " + error.errorMessage);
            Ready.SetException(exception);
            DisplayErrorDialog(exception);
            return;
        }

        Debug.LogWarning("LCD Wallet Error (suppressed): " + error.errorMessage);
        Ready.WalletReady();
    }

    /// <summary>
    /// Only RETRYABLE gets the retryable code; HANDLED, UNHANDLED and any other type share the
    /// generic LCD error code. The SDK message becomes both the exception message and the proto
    /// message.
    /// </summary>
    private static ServiceException GetServiceException(LCD.LCDError error)
    {
        var proto = new Proto.Error();
        switch (error.errorType)
        {
            case LCD.LCDError.ErrorType.HANDLED:
            case LCD.LCDError.ErrorType.UNHANDLED:
            default:
                proto.code = Proto.Error.Code.CLIENT_NETWORK_LCD_ERROR;
                break;
            case LCD.LCDError.ErrorType.RETRYABLE:
                proto.code = Proto.Error.Code.CLIENT_NETWORK_LCD_RETRYABLE_ERROR;
                break;
        }
        proto.message = error.errorMessage;
        return new ServiceException(error.errorMessage, proto);
    }

    private void DisplayErrorDialog(ServiceException exception)
    {
        // Closes any open dialog first, then hooks OnReloadConfirmed to the shared ButtonClicked
        // event, so clicking the alert's button reloads the scene.
        Singleton<DialogManager>.Instance.Close();
        DialogManager.ButtonClicked += OnReloadConfirmed;
        DialogManager.ShowAlert(exception.DialogTitle, exception.DialogMessage, exception.DialogOK);
    }

    private static void TrackException(ServiceException exception, string type)
    {
        // Falls back to Unknown and level 0 when the content or the local player is not available.
        var contentVersion = "Unknown";
        if (ContentManager.HasExistingInstance && ContentManager.Instance.Content != null)
        {
            contentVersion = ContentManager.Instance.Content.Data.version;
        }

        var playerLevel = 0;
        if (PlayerManager.HasExistingInstance && PlayerManager.Instance.LocalPlayer != null)
        {
            playerLevel = PlayerManager.Instance.LocalPlayer.Data.level;
        }

        // Type, ErrorCode and PlayerLevel are flagged for Unity Analytics; ContentVersion is not.
        AnalyticsManager.Instance.CustomEvent("Stability", "LCDError", new AnalyticsParameter[]
        {
            new AnalyticsParameter{Name = "Type", Value = type, Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true},
            new AnalyticsParameter{Name = "ErrorCode", Value = exception.Error.code.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true},
            new AnalyticsParameter{Name = "ContentVersion", Value = contentVersion, Type = AnalyticsParameter.ParameterType.CATEGORY},
            new AnalyticsParameter{Name = "PlayerLevel", Value = playerLevel.ToString(), UnityAnalytics = true},
        });
    }

    private void SetBusy(bool value)
    {
        Busy = value;
        if(BusyEvent != null) { BusyEvent(value); }
    }

    /// <summary>
    /// Completes with the user once all three parts are in: wallet, bundles and a non-null user.
    /// The parts can arrive in any order, and each marker rechecks the condition.
    /// </summary>
    private class LcdManagerReady : TaskCompletionSource<LCD.User.User>
    {
        private bool _wallet;
        private bool _bundles;
        private LCD.User.User _user;

        public void WalletReady()
        {
            _wallet = true;
            CheckReady();
        }

        public void BundlesReady()
        {
            _bundles = true;
            CheckReady();
        }

        public void SetUser(LCD.User.User value)
        {
            _user = value;
            CheckReady();
        }

        private void CheckReady()
        {
            if(_wallet && _bundles && _user != null)
            {
                SetResult(_user);
            }
        }
    }
}
