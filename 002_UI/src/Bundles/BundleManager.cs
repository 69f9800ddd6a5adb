/*
 * Persistent singleton that finds, configures and preloads every asset bundle for the current
 * platform before assets can be loaded from them. Start waits for ContentManager, runs Configure
 * to read the bundle config and build one Bundle per platform entry, then starts LoadRoutine. On
 * Android, LoadRoutine may first locate or fetch OBB expansion files and point the main and patch
 * bundles at them, then it preloads all bundles a few at a time. The manager stays Loading from
 * Awake until SetLoaded or SetError, and the first of these settles the Ready task behind
 * WhenReady. Load maps an asset path to the bundle whose id is a leading part of the path, falling
 * back to the main bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UnityEngine;
using Proto;
using Service;
using Content = Service.Content;

namespace Bundles
{
    public class BundleManager : PersistentSingleton<BundleManager>
    {
        // Number of bundles to preload simultaneously
        public static int MaxPreloadCount = 1;

        // Identifier strings for the main and patch bundles
        // Main is always loaded, Patch is loaded if it is present
        // Loading the patch will override any patchable content found in the Main
        public static string MainBundleId = "Content";
        public static string PatchBundleId = "Updates";

        // These properties determine the url used to access the bundles
        // First we check here, if not present we load from the downloaded OBB file
        // If not found again we load from the HTTP host
        public static string MainBundleUrl;
        public static string PatchBundleUrl;

        /// <summary>
        /// Needs _platform from Configure; e.g. on Android it is the configured Url plus
        /// "/Android", and each Bundle appends "/" and its filename to it.
        /// </summary>
        public string BundleUrl { get { return _config.Url + "/" + GetPlatformFolder(); } }
        public BundleManagerState State { get; private set; }

        public bool Loading { get { return State == BundleManagerState.Loading; } }
        public float Progress { get; private set; }
        public string ProgressMessage { get; private set; }

        public bool Loaded { get { return State == BundleManagerState.Loaded; } }

        public bool Error { get { return State == BundleManagerState.Error; } }
        public string ErrorTitle { get; private set; }
        public string ErrorMessage { get; private set; }
        public string ErrorOk { get; private set; }

        /// <summary>
        /// True also when there are no bundles, and for bundles not yet checked, since each Bundle
        /// starts as cached.
        /// </summary>
        public bool Cached { get { return _bundles.All(bundle => bundle.Cached); } }

        private readonly BundleConfig _config = new BundleConfig();
        private readonly Dictionary<string, Bundle> _bundleLookup = new Dictionary<string, Bundle>();
        private readonly List<Bundle> _bundles = new List<Bundle>();
        private Platform _platform;

        private TaskCompletionSource<BundleManager> _ready;
        /// <summary>
        /// Created on first use, so WhenReady callers that arrive before startup and the later
        /// SetLoaded or SetError share one source.
        /// </summary>
        TaskCompletionSource<BundleManager> Ready { get { return _ready ?? (_ready = new TaskCompletionSource<BundleManager>()); } }

        protected override void Awake()
        {
            base.Awake();
            // Loading from the start routes early Load calls through WhenReady and lets SetLoaded
            // or SetError accept the first outcome.
            State = BundleManagerState.Loading;
        }

        private void Start()
        {
            ContentManager.Instance.WhenReady()
                .ContinueWith(t => Configure())
                .ContinueWith(t =>
                {
                    if (t.IsFaulted)
                    {
                        // A faulted task from the previous step becomes the manager's error
                        // instead of starting the load.
                        SetError(t.Exception);
                        return;
                    }
                    // If Configure already called SetError, State is Error and LoadRoutine does
                    // nothing.
                    Startup();
                });
        }

        private void OnDestroy()
        {
            Unload();
        }

        public Task WhenReady()
        {
            return Ready.Task;
        }

        public Task<Bundle> Load(string path)
        {
            if (Loaded)
            {
                return LoadForPath(path);
            }
            // Before preloading ends, the lookup is chained after Ready and unwrapped into a
            // single Bundle task.
            return WhenReady().ContinueWith(t => LoadForPath(path)).Unwrap();
        }

        #region Configuration and startup

        private void Configure()
        {
            // Fills _config from the "bundle" section of the app config.
            ConfigManager.Instance.Config.LoadSection("bundle", _config);

            _platform = ContentManager.Instance.Platform;
            if (_platform == null)
            {
                SetError(new BundleException("Bundles not available for platform: " + Application.platform));
                return;
            }

            // Cleared first so a rerun rebuilds the lists; for a repeated id the lookup keeps the
            // last entry while _bundles keeps both.
            _bundles.Clear();
            _bundleLookup.Clear();
            foreach (var entry in _platform.bundles)
            {
                var bundle = new Bundle(entry);
                _bundleLookup[bundle.Id] = bundle;
                _bundles.Add(bundle);
            }
        }

        private void Startup()
        {
            StartCoroutine(LoadRoutine());
        }

        private IEnumerator LoadRoutine()
        {
            // Each stage runs only while still Loading, so an OBB error skips preloading.
            if (Loading && IsObbDownloadRequired())
            {
                yield return StartCoroutine(DownloadObbRoutine());
            }

            if (Loading)
            {
                yield return StartCoroutine(PreloadRoutine());
            }
        }

        /// <summary>
        /// Each frame, this refreshes progress, tops up the in-flight loads from the queue in
        /// _bundles order and drops finished loads. It stops at the first fault, which fails the
        /// whole manager. With MaxPreloadCount 1 and three bundles, they load one after another.
        /// </summary>
        private IEnumerator PreloadRoutine()
        {
            Debug.Log("BundleManager.PreloadRoutine(): Preloading started.");

            var loads = new List<Task<Bundle>>();
            var pending = new Queue<Bundle>(_bundles);

            while (Loading)
            {
                Progress = GetPreloadProgress();
                ProgressMessage = GetPreloadProgressMessage();

                // MaxPreloadCount must be at least 1: at 0 no load ever starts and the loop never
                // finishes.
                while (loads.Count < MaxPreloadCount && pending.Count > 0)
                {
                    loads.Add(pending.Dequeue().Load());
                }

                // Walking backwards keeps RemoveAt from shifting entries not yet visited.
                for (var i = loads.Count - 1; i >= 0; i--)
                {
                    var tLoad = loads[i];
                    if (tLoad.IsFaulted)
                    {
                        SetError(tLoad.Exception);
                        yield break;
                    }
                    if (tLoad.IsCompleted)
                    {
                        loads.RemoveAt(i);
                    }
                }

                // An empty bundle list reaches this on the first pass and is loaded at once.
                if (loads.Count == 0 && pending.Count == 0)
                {
                    SetLoaded();
                    break;
                }

                yield return null;
            }

            Debug.Log("BundleManager.PreloadRoutine(): Preloading completed OK.");
        }

        /// <summary>
        /// Weights each bundle's progress by its share of the total size, e.g. sizes 300 and 100 at
        /// progress 1 and 0.5 give 0.75 + 0.125 = 0.875.
        /// </summary>
        private float GetPreloadProgress()
        {
            if (!Loading)
            {
                return Loaded ? 1 : 0;
            }

            var progress = 0.0f;
            var total = (float)GetTotalSize();
            foreach (var bundle in _bundles)
            {
                var weight = bundle.Size / total;
                progress += (bundle.Progress * weight);
            }
            return progress;
        }

        private string GetPreloadProgressMessage()
        {
            // The first bundle still loading supplies its own message; with none loading, the
            // overall percentage is shown.
            foreach (var bundle in _bundles)
            {
                if (bundle.Loading)
                {
                    return bundle.ProgressMessage;
                }
            }
            var format = Localization.Get("PreloaderBundleManagerProgressFormat");
            var progress = Mathf.Clamp(GetPreloadProgress() * 100.0f, 0.0f, 100.0f);
            return string.Format(format, progress);
        }

        private uint GetTotalSize()
        {
            var size = 0u;
            foreach (var bundle in _bundles)
            {
                size += (uint) bundle.Size;
            }
            return size;
        }

        private string GetPlatformFolder()
        {
            // Platform types not listed map to "Standalone".
            switch(_platform.type)
            {
                case Platform.Type.Android:     return "Android";
                case Platform.Type.Ios:         return "iOS";
                case Platform.Type.Standalone:  return "Standalone";
                case Platform.Type.Web:         return "Web";
                default:                        return "Standalone";
            }
        }

        private void SetLoaded()
        {
            // Only a Loading manager can become Loaded, so Ready is completed at most once and an
            // earlier error is never overwritten.
            if (!State.Equals(BundleManagerState.Loading))
            {
                return;
			}

			Debug.Log("BundleManager.SetLoaded(): Loaded OK.");
			Ready.SetResult(this);
			State = BundleManagerState.Loaded;
		}

		/// <summary>
		/// title, message and ok are stored as given for whoever presents the error; the OBB
		/// routine passes its own set.
		/// </summary>
		private void SetError(Exception ex, string title = "BundleManagerErrorBundleLoadTitle", string message = "BundleManagerErrorBundleLoadMessage", string ok = "BundleManagerErrorBundleLoadOK")
		{
            if (!State.Equals(BundleManagerState.Loading))
            {
                return;
            }

			ErrorTitle = title;
			ErrorMessage = message;
			ErrorOk = ok;
			State = BundleManagerState.Error;
			Debug.LogError(ex.Message);
			Ready.SetException(ex);
        }

        #endregion

        private Task<Bundle> LoadForPath(string path)
        {
            // No bundle at all returns an already faulted task instead of null.
            var bundle = BundleForPath(path);
            if (bundle != null)
            {
                return bundle.Load();
            }
            var source = new TaskCompletionSource<Bundle>();
            source.SetException(new BundleException("No bundle found for asset: " + path));
            return source.Task;
        }

        private Bundle BundleForPath(string path)
        {
            var bundle = BundleForId(null, path);
            if (bundle != null)
            {
                return bundle;
            }
            // Paths whose leading segments match no bundle id go to the main bundle, or yield null
            // when it is absent.
            _bundleLookup.TryGetValue(MainBundleId, out bundle);
            return bundle;
        }

        /// <summary>
        /// Grows the id one path segment at a time and returns the shortest match. With bundles
        /// "Levels/World1" and "Content", "Levels/World1/Boss" tries "Levels", then
        /// "Levels/World1". The final segment is never tried, and a path with no "/" returns null.
        /// </summary>
        private Bundle BundleForId(string id, string rest)
        {
            var index = rest.IndexOf("/", StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                return null;
            }

            var element = rest.Substring(0, index);
            if (string.IsNullOrEmpty(id))
            {
                id = element;
            }
            else
            {
                id += ("/" + element);
            }

            Bundle bundle;
            if (_bundleLookup.TryGetValue(id, out bundle))
            {
                return bundle;
            }

            rest = rest.Substring(index + 1); //+1 to skip the '/'
            return BundleForId(id, rest);
        }

        private void Unload()
        {
            Debug.Log("BundleManager.Unload(): Unloading all resident bundles..");
            // Stopping coroutines first ends any running loads before bundles unload.
            StopAllCoroutines();
            foreach (var bundle in _bundles)
            {
                bundle.Unload();
            }
            Debug.Log("BundleManager.Unload(): Bundles unloaded.");
        }

        #region Android OBB expansion files

        private Content Content { get { return ContentManager.Instance.Content; } }

        private bool IsObbDownloadRequired()
        {
            // OBB handling applies only on Android when the main or patch OBB flag is set in
            // content constants.
            return (MainObbEnabled || PatchObbEnabled) && GooglePlayDownloader.RunningOnAndroid();
        }

        /// <summary>
        /// Content constants default to disabled and version 0 when absent.
        /// </summary>
        private bool MainObbEnabled { get { return Content.GetBoolConstant("BUNDLES_MAIN_OBB_ENABLED", false); } }
        private int MainObbVersion { get { return Content.GetIntConstant("BUNDLES_MAIN_OBB_VERSION", 0); } }

        private bool PatchObbEnabled { get { return Content.GetBoolConstant("BUNDLES_PATCH_OBB_ENABLED", false); } }
        private int PatchObbVersion { get { return Content.GetIntConstant("BUNDLES_PATCH_OBB_VERSION", 0); } }

        private bool FetchObbEnabled { get { return Content.GetBoolConstant("BUNDLES_FETCH_OBB_ENABLED", false); } }

        private string MainObbPath(string path) { return GooglePlayDownloader.GetMainOBBPath(path, MainObbVersion); }
        private string PatchObbPath(string path) { return GooglePlayDownloader.GetPatchOBBPath(path, PatchObbVersion); }
        /// <summary>
        /// A file counts as present when the downloader returns a non-empty path for it at the
        /// configured version.
        /// </summary>
        private bool HasMainObb(string path) { return !string.IsNullOrEmpty(MainObbPath(path)); }
        private bool HasPatchObb(string path) { return !string.IsNullOrEmpty(PatchObbPath(path)); }

        private IEnumerator DownloadObbRoutine()
        {
            Debug.Log("PreloaderModel.DownloadOBBRoutine(): Checking if we're running on Android.");
            if (!GooglePlayDownloader.RunningOnAndroid())
            {
                Debug.LogWarning("PreloaderModel.DownloadOBBRoutine(): Not running on Android - aborting.");
                yield break;
            }

            Debug.Log(string.Format("PreloaderModel.DownloadOBBRoutine(): OBB file configuration (main:{0}:{1}, patch:{2}:{3})",
                                    MainObbEnabled, MainObbVersion, PatchObbEnabled, PatchObbVersion));

            ProgressMessage = Localization.Get("PreloaderLookingForOBB");
            Debug.Log("PreloaderModel.DownloadOBBRoutine(): Looking for OBB expansion file path..");
            string path = GooglePlayDownloader.GetExpansionFilePath();
            // Without an expansion path the manager fails with the OBB-specific error keys and
            // preloading is skipped.
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError("PreloaderModel.DownloadOBBRoutine(): Unable to locate OBB expansion file path!");
                SetError(new BundleException("Unable to locate OBB expansion file path"),
                    title: "PreloaderErrorDialogTitle",
                    message: "PreloaderErrorOBBNoExpansionFilePath",
                    ok: "BundleManagerErrorBundleLoadOK");
                yield break;
            }

            Debug.Log("PreloaderModel.DownloadOBBRoutine(): OBB expansion file path found: " + path);
            Debug.Log("PreloaderModel.DownloadOBBRoutine(): Checking to see if OBB files exist..");
            bool obbFilesNeeded = ObbFilesNeeded(path);

            if (obbFilesNeeded && FetchObbEnabled)
            {
                Debug.Log("PreloaderModel.DownloadOBBRoutine(): Fetching OBB files..");
                ProgressMessage = Localization.Get("PreloaderFetchingOBB");
                GooglePlayDownloader.FetchOBB();

                Debug.Log("PreloaderModel.DownloadOBBRoutine(): Waiting for all OBB files to be fetched..");
                // Polls every 0.5 seconds until every enabled file is found.
                while (ObbFilesNeeded(path))
                {
                    yield return new WaitForSeconds(0.5f);
                }

                Debug.Log("PreloaderModel.DownloadOBBRoutine(): OBB files fetched.");
            }
            else if (obbFilesNeeded && !FetchObbEnabled)
            {
                // Loading continues; any bundle whose OBB file is missing gets no manager URL and
                // falls back to HTTP.
                Debug.Log("PreloaderModel.DownloadOBBRoutine(): Some OBB files are missing, but fetch is disabled.");
            }

            if (MainObbEnabled && HasMainObb(path))
            {
                var mainPath = MainObbPath(path);
                Debug.Log("PreloaderModel.DownloadOBBRoutine(): Using main OBB as bundle source: " + mainPath);
                MainBundleUrl = "file://" + mainPath;
            }

            if (PatchObbEnabled && HasPatchObb(path))
            {
                var patchPath = PatchObbPath(path);
                Debug.Log("PreloaderModel.DownloadOBBRoutine(): Using patch OBB as bundle source: " + patchPath);
                PatchBundleUrl = "file://" + patchPath;
            }
        }

        /// <summary>
        /// True when any enabled OBB file has no path; disabled files are never required.
        /// </summary>
        private bool ObbFilesNeeded(string path)
        {
            if (MainObbEnabled && !HasMainObb(path))
            {
                return true;
            }
            if (PatchObbEnabled && !HasPatchObb(path))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
