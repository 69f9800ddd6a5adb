/*
 * Shows the error dialog for a failed request and settles the request's task from the player's
 * choice. The constructor shows the first dialog at once. Connectivity errors offer a retry, or on
 * cancel fail the task and reload the scene; other errors are logged to analytics and offer a
 * retry either way. AdditionalFailure takes a later exception and, for non-connectivity errors,
 * offers only a reload, plus a forfeit in the SinglePlayer scene. Retries hand the same request
 * and completion source to ServiceManager.ManualRetryRequest.
 */
using System;
using BestHTTP;
using Dungeons;
using Foundation;
using JetBrains.Annotations;
using UnityEngine;

public class ServiceErrorDialogs<S> where S : class {
	[NotNull] private readonly HTTPRequest             request;
	[NotNull] private readonly TaskCompletionSource<S> tcs;
  /// <summary>
  /// Not readonly because AdditionalFailure replaces it; the handlers fail the task with whichever
  /// exception is current.
  /// </summary>
  [NotNull] private Service.ServiceException exception;
	
  public ServiceErrorDialogs([NotNull] HTTPRequest request, [NotNull] TaskCompletionSource<S> tcs, [NotNull] Service.ServiceException exception) {
    this.request = request;
    this.tcs     = tcs;
    this.exception = exception;

    if (exception.Error.code == Proto.Error.Code.Connectivity) {
      ConnectivityError();
    } else {
      ServiceError();
    }
  }
  
  public void AdditionalFailure([NotNull] Service.ServiceException exception) {
    this.exception = exception;

    if (exception.Error.code == Proto.Error.Code.Connectivity) {
      ConnectivityError();
    } else {
      ServiceErrorRetryFailed();
    }
  }
	
	private void OnCancelledRetry() {
		tcs.SetException(exception);
    Service.ServiceManager.Instance.ManualRetryRequest(request, tcs, null);
	}
	
  private void OnCancelled() {
    tcs.SetException(exception);
		
		Singleton<SceneManager>.Instance.Reload();
  }

  private void OnRetryConfirmed(string buttonName) {
    Service.ServiceManager.Instance.ManualRetryRequest(request, tcs, null);
  }

	private void OnReloadConfirmed(string buttonName) {
		tcs.SetException(exception);
		Singleton<SceneManager>.Instance.Reload();
	}

	private void OnSinglePlayerButtonConfirmed(string button) {
		tcs.SetException(exception);

		// A button named "Negative" forfeits the dungeon and any other button reloads the scene;
		// the task is failed first in both cases.
		if(button == "Negative") {
			Singleton<DungeonManager>.Instance.Forfeit();
		} else {
			Singleton<SceneManager>.Instance.Reload();
		}
	}
 
  private void ConnectivityError() {
    // Any open dialog is closed before the handlers are attached and the alert is shown.
    Singleton<UI.DialogManager>.Instance.Close();
    UI.DialogManager.ButtonClicked += OnRetryConfirmed;
    UI.DialogManager.Cancelled     += OnCancelled;
    UI.DialogManager.ShowAlert(exception.DialogTitle, exception.DialogMessage, exception.DialogOK);
  }
	
  private void ServiceError() {
    TrackServiceError();
    Singleton<UI.DialogManager>.Instance.Close();
    UI.DialogManager.ButtonClicked += OnRetryConfirmed;
    UI.DialogManager.Cancelled     += OnCancelledRetry;
    UI.DialogManager.ShowAlert(exception.DialogTitle, exception.DialogMessage, exception.DialogOK);
  }

  private void ServiceErrorRetryFailed() {
    TrackServiceError();
    
    string title     = exception.DialogTitle;
    string message   = exception.DialogMessage;
    string forfeit   = Localization.Get("ServiceErrorForfeit");
    string reload    = Localization.Get("ServiceErrorReload");

    // Which dialog appears depends on the loaded scene name; only "SinglePlayer" gets the forfeit
    // option.
    if (Application.loadedLevelName == "SinglePlayer") {
      Singleton<UI.DialogManager>.Instance.Close();
      UI.DialogManager.ButtonClicked += OnSinglePlayerButtonConfirmed;
      UI.DialogManager.Cancelled     += OnCancelled;
      UI.DialogManager.ShowAlert(title, message, reload, forfeit);
    } else {
      Singleton<UI.DialogManager>.Instance.Close();
      UI.DialogManager.ButtonClicked += OnReloadConfirmed;
      UI.DialogManager.Cancelled     += OnCancelled;
      UI.DialogManager.ShowAlert(title, message, reload);
    }
  }
	
	/// <summary>
	/// Logs a Stability event; the content version falls back to "Unknown" and the player level to
	/// 0 when content or the local player is not available.
	/// </summary>
	private void TrackServiceError() {
		string contentVersion = "Unknown";
		
		if (Service.ContentManager.Instance.Content != null) {
			contentVersion = Service.ContentManager.Instance.Content.Data.version;
		}
    
    int playerLevel = 0;
    if (Service.PlayerManager.HasExistingInstance && Service.PlayerManager.Instance.LocalPlayer != null) {
      playerLevel = Service.PlayerManager.Instance.LocalPlayer.Data.level;
    }
    
    PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Stability", "ServiceError", 
      new []{
        new AnalyticsParameter { Name = "ErrorCode", Value = exception.Error.code.ToString(), Type = AnalyticsParameter.ParameterType.CATEGORY, UnityAnalytics = true },
        new AnalyticsParameter { Name = "ContentVersion", Value = contentVersion, Type = AnalyticsParameter.ParameterType.CATEGORY },
        new AnalyticsParameter { Name = "PlayerLevel", Value = playerLevel.ToString(), UnityAnalytics = true }
      }
    );
	}
}
