/*
 * Runs the startup sequence as a chain of coroutines. It waits for content, downloads bundles
 * (checking device storage once), shows the terms dialog to new users, brings up LCD, Facebook,
 * social and ad services, saves the preloader state, records load time and loads the game scene.
 * Progress, messages and the error flag are written to the PreloaderContext owned by
 * PreloaderViewModel, which must set ViewModel before Start runs. Every failure path goes through
 * ErrorRoutine, which shows a dialog and then calls Retry. Retry stops all coroutines and reloads
 * the scene, so the whole sequence starts again from the beginning.
 */
using System;
using System.Collections;
using Assets;
using Bundles;
using LitJson;
using UnityEngine;
namespace UI
{
	public class PreloaderModel : MonoBehaviour, IPreloaderModel
	{
		/// <summary>
		/// Half-life in seconds for ProgressEstimate. With 3, the bar reads 50% after 3 s and 75%
		/// after 6 s.
		/// </summary>
		private const float LoadingHalfLifeLcd = 3f;
		private const float LoadingHalfLifeContent = 5f;
		/// <summary>
		/// Seconds before the bundle manager's own progress message replaces the generic loading
		/// message.
		/// </summary>
		private const float ContentLoadProgressDelay = 3f;
		private const float ContentLoadTimeout = 30f;
		private const float ContentSceneTimeout = 30f;
		/// <summary>
		/// 512 MiB (512 × 1024 × 1024 bytes), used only when content defines no
		/// CONTENT_MIN_DEVICE_STORAGE constant.
		/// </summary>
		private const int ContentMinDeviceStorage = 536870912;
		private const float UpdateReloadDelay = 2f;
		private const float ErrorReloadDelay = 2f;
		public GameObject InitialDialog;
		public GameObject TermsOfServiceDialog;
		/// <summary>
		/// Loaded at the start of each run and saved only after all services have initialized. A
		/// run cut short before that shows the terms dialog again next time.
		/// </summary>
		private readonly PreloaderState _state = new PreloaderState();
		public PreloaderViewModel ViewModel { get; set; }
		/// <summary>
		/// Dereferences ViewModel, which stays null until PreloaderViewModel.Awake assigns it.
		/// </summary>
		private PreloaderContext Context => ViewModel.Context;
		public void Start()
		{
			// -1 is Unity's never-sleep value, so the screen stays on while loading.
			Screen.sleepTimeout = -1;
			StartCoroutine(PreloadRoutine());
		}
		/// <summary>
		/// Refreshed every frame because the content version and saved user id can appear partway
		/// through loading.
		/// </summary>
		private void Update()
		{
			if (Context != null)
			{
				Context.Version = GetVersionInfo();
			}
		}
		private void OnDestroy()
		{
			Debug.Log("PreloaderModel.OnDestroy(): Preloader shutdown.");
		}
		private IEnumerator PreloadRoutine()
		{
			PersistentSingleton<LogManager>.Instance.Init();
			Debug.Log("PreloaderModel.PreloadRoutine(): Starting preloader..");
			LogSystemInfo();
			float loadStartTime = Time.time;
			_state.Load();
			Context.Loading = true;
			Context.LoadingFraction = 0f;
			Context.LoadingMessage = Localization.Get("PreloaderLoadingInitial");
			// Overwrites the initial message in the same frame, before anything is drawn.
			Context.LoadingMessage = Localization.Get("PreloaderLoadingContent");
			Service.ContentManager content = PersistentSingleton<Service.ContentManager>.Instance;
			float timeout = Time.time + ContentLoadTimeout;
			// Each frame, a required client update is handled before the fault and timeout checks,
			// so an outdated client gets the update dialog rather than an error.
			while (!content.Loaded)
			{
				if (content.RequireClientUpdate)
				{
					yield return StartCoroutine(ClientUpdateRoutine());
					yield break;
				}
				if (content.WhenReady().IsFaulted || Time.time >= timeout)
				{
					yield return StartCoroutine(ErrorRoutine("PreloaderErrorContentTimeoutTitle", "PreloaderErrorContentTimeoutMessage"));
					yield break;
				}
				Context.LoadingFraction = ProgressEstimate(loadStartTime, LoadingHalfLifeContent);
				yield return null;
			}
			// When this fails, its ErrorRoutine has already shown the dialog and set
			// Context.Error, so the routine stops here.
			yield return StartCoroutine(DownloadContentRoutine());
			if (Context.Error)
			{
				yield break;
			}
			Context.LoadingMessage = Localization.Get("PreloaderLoadedContent");
			float agreeStartTime = Time.time;
			// Captured before the flags are saved, because the analytics event needs to know
			// whether this run was a first run.
			bool newUser = !_state.HasAgreedToTermsOfService;
			if (!_state.HasAgreedToTermsOfService)
			{
				Context.VersionVisible = false;
				yield return StartCoroutine(UnskippableDialogRoutine(TermsOfServiceDialog));
				Context.VersionVisible = true;
			}
			// Time spent reading the terms is subtracted from the tracked load time. For example,
			// a 20 s total with 8 s on the dialog reports 12 s.
			float agreeTime = Time.time - agreeStartTime;
			yield return StartCoroutine(InitializeLcdRoutine());
			if (Context.Error)
			{
				yield break;
			}
			PersistentSingleton<FacebookManager>.Instance.Init();
			yield return StartCoroutine(InitializeSocialRoutine());
			PersistentSingleton<AdManager>.Instance.Init();
			// Both flags are set only here, after every earlier step has passed.
			_state.HasSeenInitialPrompt = true;
			_state.HasAgreedToTermsOfService = true;
			_state.Save();
			TrackLoad(Time.time - loadStartTime - agreeTime, newUser);
			yield return StartCoroutine(LoadSceneRoutine());
			Debug.Log("PreloaderModel.PreloadRoutine(): Preload routine complete.");
		}
		/// <summary>
		/// Returns the content version, a colon and the saved user id. The version part is empty
		/// while no ContentManager instance exists.
		/// </summary>
		private static string GetVersionInfo()
		{
			string text = string.Empty;
			if (PersistentSingleton<Service.ContentManager>.HasExistingInstance)
			{
				text += PersistentSingleton<Service.ContentManager>.Instance.Version;
			}
			return text + ":" + Service.UserManager.SavedUserId;
		}
		/// <summary>
		/// Any exception while reading SystemInfo is logged instead of thrown, so the preloader
		/// carries on.
		/// </summary>
		private static void LogSystemInfo()
		{
			try
			{
				Debug.Log($"PreloaderModel.LogSystemInfo(): (DeviceModel:{SystemInfo.deviceModel}, DeviceName:{SystemInfo.deviceName}, DeviceType:{SystemInfo.deviceType}, DeviceUID:{SystemInfo.deviceUniqueIdentifier}, GfxDeviceID:{SystemInfo.graphicsDeviceID}, GfxDeviceName:{SystemInfo.graphicsDeviceName}, GfxDeviceType:{SystemInfo.graphicsDeviceVendor}, GfxDeviceVendor:{SystemInfo.graphicsDeviceVendor}, GfxDeviceVendorID:{SystemInfo.graphicsDeviceVendorID}, GfxDeviceVersion:{SystemInfo.graphicsDeviceVersion}, GfxMemorySize:{SystemInfo.graphicsMemorySize}, GfxFillRate:{SystemInfo.graphicsPixelFillrate}, GfxShaderLevel:{SystemInfo.graphicsShaderLevel}, MaxTexSize:{SystemInfo.maxTextureSize}, OS:{SystemInfo.operatingSystem}, ProcessorCount:{SystemInfo.processorCount}, ProcessorType:{SystemInfo.processorType}, SystemMemory:{SystemInfo.systemMemorySize} ");
			}
			catch (Exception ex)
			{
				Debug.Log("PreloaderModel.LogSystemInfo(): Unable to output system info: " + ex.Message);
			}
		}
		/// <summary>
		/// Loops while bundles are loading. Device storage is checked at most once, and only when
		/// bundles are not cached. The bundle message appears only after ContentLoadProgressDelay.
		/// The fraction follows bundle progress clamped to 0..1.
		/// </summary>
		private IEnumerator DownloadContentRoutine()
		{
			Debug.Log("PreloaderModel.DownloadContentRoutine(): Downloading additional content..");
			BundleManager bundles = PersistentSingleton<BundleManager>.Instance;
			float progressTime = Time.time + ContentLoadProgressDelay;
			bool checkedStorage = false;
			while (bundles.Loading)
			{
				if (!bundles.Cached && !checkedStorage)
				{
					checkedStorage = true;
					yield return base.StartCoroutine(CheckDeviceStorage());
				}
				if (Time.time >= progressTime)
				{
					Context.LoadingMessage = bundles.ProgressMessage;
				}
				Context.LoadingFraction = Mathf.Clamp01(bundles.Progress);
				yield return null;
			}
			// Bundle errors show the title, message and button text supplied by the bundle manager
			// instead of the preloader's defaults.
			if (bundles.Error)
			{
				string title = bundles.ErrorTitle;
				string message = bundles.ErrorMessage;
				string ok = bundles.ErrorOk;
				yield return StartCoroutine(ErrorRoutine(title, message, ok));
				yield break;
			}
			Debug.Log("PreloaderModel.DownloadContentRoutine(): Content downloaded.");
		}
		/// <summary>
		/// A free-space reading of 0 is treated as unknown and skips the check. Low storage only
		/// produces a warning dialog; loading continues once it is dismissed.
		/// </summary>
		private IEnumerator CheckDeviceStorage()
		{
			ulong free = DeviceStorage.GetFreeSpace();
			ulong needed = (ulong)Service.ContentManager.GetIntConstant("CONTENT_MIN_DEVICE_STORAGE", ContentMinDeviceStorage);
			bool warning = Service.ContentManager.GetBoolConstant("CONTENT_STORAGE_WARNING", true);
			if (free <= 0)
			{
				yield break;
			}
			Debug.Log($"PreloaderModel.CheckDeviceStorage(): {free} bytes free, {needed} bytes required, warning: {warning}");
			if (free >= needed)
			{
				yield break;
			}
			Debug.LogWarning($"PreloaderModel.CheckDeviceStorage(): Insufficient storage detected ({free} bytes free, {needed} bytes required.)");
			if (warning)
			{
				yield return base.StartCoroutine(WarningRoutine("PreloaderInsufficientStorageTitle", "PreloaderInsufficientStorageMessage", "PreloaderInsufficientStorageOK"));
			}
		}
		/// <summary>
		/// When LCD services are disabled this step is skipped. Otherwise it waits with no timeout
		/// until the ready task completes, and treats anything other than success as an error.
		/// </summary>
		private IEnumerator InitializeLcdRoutine()
		{
			Debug.Log("PreloaderModel.InitializeLcdRoutine(): Checking if LCD services are enabled..");
			if (!LCDManager.Enabled)
			{
				Debug.Log("PreloaderModel.InitializeLcdRoutine(): LCD services are DISABLED.");
			}
			else
			{
				Debug.Log("PreloaderModel.InitializeLcdRoutine(): Initializing LCD services..");
				Context.LoadingMessage = Localization.Get("PreloaderInitializingLCD");
				PersistentSingleton<LCDManager>.Instance.Init();
				Foundation.Task<LCD.User.User> lcdReady = PersistentSingleton<LCDManager>.Instance.WhenReady();
				float start = Time.realtimeSinceStartup;
				while (!lcdReady.IsCompleted)
				{
					Context.LoadingFraction = ProgressEstimate(start, LoadingHalfLifeLcd);
					yield return null;
				}
				if (lcdReady.IsSuccess)
				{
					Debug.Log("PreloaderModel.InitializeLcdRoutine(): LCD services initialized OK.");
					Context.LoadingMessage = Localization.Get("PreloaderInitializedLCD");
				}
				else
				{
					Debug.LogError("PreloaderModel.InitializeLcdRoutine(): LCD services failed to initialize.");
					yield return base.StartCoroutine(ErrorRoutine("PreloaderErrorLCDTitle", "PreloaderErrorLCDMessage", "PreloaderErrorDialogOK"));
					yield break;
				}
				Debug.Log("PreloaderModel.InitializeLcdRoutine(): LCD services initialized.");
			}
		}
		/// <summary>
		/// Estimates progress as 1 − 0.5^(elapsed / lambda). With lambda 5 and 10 s elapsed that
		/// gives 0.75. The value approaches 1 but never reaches it, and a start time in the future
		/// yields 0.
		/// </summary>
		private float ProgressEstimate(float start, float lambda)
		{
			float time = Mathf.Max(start, Time.realtimeSinceStartup);
			float value = 1f - Mathf.Pow(0.5f, (time - start) / lambda);
			return Mathf.Clamp01(value);
		}
		/// <summary>
		/// Waits every frame until the social manager reports initialized, with no timeout.
		/// </summary>
		private IEnumerator InitializeSocialRoutine()
		{
			PersistentSingleton<SocialManager>.Instance.Init();
			while (!PersistentSingleton<SocialManager>.Instance.Initialized)
			{
				yield return null;
			}
		}
		/// <summary>
		/// Asks the scene manager to load either the story or the home scene, then shows its
		/// progress. The load counts as failed if it has not finished within ContentSceneTimeout.
		/// </summary>
		private IEnumerator LoadSceneRoutine()
		{
			Debug.Log("PreloaderModel.LoadSceneRoutine(): Loading game scene..");
			float timeout = Time.time + ContentSceneTimeout;
			Context.LoadingMessage = Localization.Get("PreloaderLoadingScene");
			Singleton<SceneManager>.Instance.StoryOrHome();
			while (!Singleton<SceneManager>.Instance.Loaded)
			{
				if (Time.time >= timeout)
				{
					yield return StartCoroutine(ErrorRoutine("PreloaderErrorSceneTimeoutTitle", "PreloaderErrorSceneTimeoutMessage"));
					yield break;
				}
				Context.LoadingFraction = Mathf.Clamp01(Singleton<SceneManager>.Instance.Progress);
				yield return null;
			}
			Debug.Log("PreloaderModel.LoadSceneRoutine(): Game scene loaded.");
		}
		/// <summary>
		/// Builds the constant key UPDATE_CLIENT_URL_ANDROID or UPDATE_CLIENT_URL_IOS, or the bare
		/// key on other platforms. The URL is used only if content defines that key. After the
		/// dialog closes, the URL is opened when one exists, and the client reloads after
		/// UpdateReloadDelay either way.
		/// </summary>
		private IEnumerator ClientUpdateRoutine()
		{
			Debug.Log("PreloaderModel.ClientUpdateRoutine(): Client update required.");
			Context.LoadingMessage = Localization.Get("PreloaderUpdateRequired");
			string platformName = string.Empty;
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
				platformName = "Android";
				break;
			case RuntimePlatform.IPhonePlayer:
				platformName = "IOS";
				break;
			}
			string updateUrlKey = "UPDATE_CLIENT_URL";
			if (!string.IsNullOrEmpty(platformName))
			{
				updateUrlKey = updateUrlKey + "_" + platformName.ToUpper();
			}
			string updateUrl = string.Empty;
			Service.Content content = PersistentSingleton<Service.ContentManager>.Instance.Content;
			if (content != null && content.HasConstant(updateUrlKey))
			{
				updateUrl = content.GetStringConstant(updateUrlKey, null);
			}
			string prefix = "PreloaderUpdate";
			if (string.IsNullOrEmpty(updateUrl))
			{
				prefix += "NoUrl";
			}
			// On Android with no URL, for example, the dialog keys become
			// PreloaderUpdateNoUrlAndroidDialogTitle, PreloaderUpdateNoUrlAndroidDialogMessage and
			// PreloaderUpdateNoUrlAndroidDialogOK.
			prefix += platformName;
			DialogManager.ShowLocalizedAlert(prefix + "DialogTitle", prefix + "DialogMessage", prefix + "DialogOK");
			while (Singleton<DialogManager>.Instance.Showing)
			{
				yield return null;
			}
			if (!string.IsNullOrEmpty(updateUrl))
			{
				Debug.Log("PreloaderModel.ClientUpdateRoutine(): Opening URL: " + updateUrl);
				Context.LoadingMessage = Localization.Get("PreloaderUpdating");
				Application.OpenURL(updateUrl);
			}
			Debug.Log("PreloaderModel.ClientUpdateRoutine(): Reloading client.");
			Context.LoadingMessage = Localization.Get("PreloaderRetrying");
			yield return new WaitForSeconds(UpdateReloadDelay);
			Retry();
		}
		/// <summary>
		/// Unlike ErrorRoutine, this neither sets the error flag nor retries; the caller resumes
		/// once the alert closes.
		/// </summary>
		private IEnumerator WarningRoutine(string title, string message, string ok)
		{
			DialogManager.ShowLocalizedAlert(title, message, ok);
			while (Singleton<DialogManager>.Instance.Showing)
			{
				yield return null;
			}
		}
		/// <summary>
		/// Sets Context.Error before showing the alert so callers can see the failure. After the
		/// alert closes and ErrorReloadDelay passes, Retry tears everything down.
		/// </summary>
		private IEnumerator ErrorRoutine(string title = "PreloaderErrorDialogTitle", string message = "PreloaderErrorDialogMessage", string ok = "PreloaderErrorDialogOK")
		{
			Debug.Log("PreloaderModel.ErrorRoutine(): Error encountered: " + title);
			Context.LoadingMessage = Localization.Get("PreloaderError");
			Context.Error = true;
			DialogManager.ShowLocalizedAlert(title, message, ok);
			while (Singleton<DialogManager>.Instance.Showing)
			{
				yield return null;
			}
			Context.LoadingMessage = Localization.Get("PreloaderRetrying");
			yield return new WaitForSeconds(ErrorReloadDelay);
			Retry();
		}
		/// <summary>
		/// Shows the dialog again and again until a button click sets complete. A cancel sets it
		/// back to false, so the dialog cannot be dismissed without choosing a button. The handlers
		/// capture the local flag.
		/// </summary>
		private IEnumerator UnskippableDialogRoutine(GameObject dialog)
		{
			bool complete = false;
			while (!complete)
			{
				DialogManager.ButtonClicked += delegate(string button)
				{
					complete = true;
				};
				DialogManager.Cancelled += delegate
				{
					complete = false;
				};
				yield return StartCoroutine(DialogRoutine(dialog));
			}
		}
		/// <summary>
		/// Hides the loading display while the dialog is up. Afterwards loading is shown again with
		/// the fraction reset to 0.
		/// </summary>
		private IEnumerator DialogRoutine(GameObject dialog)
		{
			Context.Loading = false;
			Context.LoadingMessage = string.Empty;
			Singleton<DialogManager>.Instance.Show(dialog);
			while (Singleton<DialogManager>.Instance.Showing)
			{
				yield return null;
			}
			Context.Loading = true;
			Context.LoadingFraction = 0f;
		}
		/// <summary>
		/// StopAllCoroutines also ends the routine that called this, including PreloadRoutine, so
		/// nothing resumes after the scene reload.
		/// </summary>
		private void Retry()
		{
			StopAllCoroutines();
			Debug.Log("PreloaderModel.Retry(): Reloading preloader..");
			Singleton<SceneManager>.Instance.Reload();
		}
		/// <summary>
		/// ContentVersion is "Unknown" if content has not loaded. LoadTime and NewUser are flagged
		/// for Unity Analytics; ContentVersion is not.
		/// </summary>
		private void TrackLoad(float loadtime, bool newUser)
		{
			string text = "Unknown";
			if (PersistentSingleton<Service.ContentManager>.Instance.Loaded)
			{
				text = PersistentSingleton<Service.ContentManager>.Instance.Content.Data.version;
			}
			PersistentSingleton<AnalyticsManager>.Instance.CustomEvent("Stability", "LoadGame", new AnalyticsParameter[]
			{
				new AnalyticsParameter
				{
					Name = "LoadTime",
					Value = loadtime.ToString(),
					UnityAnalytics = true
				},
				new AnalyticsParameter
				{
					Name = "NewUser",
					Value = newUser.ToString(),
					Type = AnalyticsParameter.ParameterType.CATEGORY,
					UnityAnalytics = true
				},
				new AnalyticsParameter
				{
					Name = "ContentVersion",
					Value = text,
					Type = AnalyticsParameter.ParameterType.CATEGORY
				}
			});
		}
	}
}
