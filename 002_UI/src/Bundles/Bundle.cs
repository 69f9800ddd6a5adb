/*
 * Represents one asset bundle from the platform's bundle list and loads it at most once. Load sets
 * Loading and starts LoadRoutine on BundleManager. LoadRoutine first tries the manager URL set for
 * the main or patch bundle and then the HTTP URL, each through LoadBundleFrom with the bundle's
 * version as cache key. LoadBundleFrom ends in SetLoaded or SetError, and LoadRoutine then
 * completes the shared task with this bundle or with the stored exception. Once loaded, Contains,
 * Request and RequestComplete serve asset lookups, and Progress and ProgressMessage feed the
 * preloader display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Foundation;
using UnityEngine;

namespace Bundles
{
    public class Bundle
    {
        /// <summary>
        /// Seconds to wait for Unity's cache to become ready before loading anyway.
        /// </summary>
        public const float CacheReadyTimeout = 30.0f;

        public string Id { get; private set; }
        public string Filename { get; private set; }
        public int Version { get; private set; }
        public uint Crc { get; private set; }
        public int Size { get; private set; }

        public BundleState State { get; private set; }

        /// <summary>
        /// Starts true and is replaced by the cache check in LoadBundleFrom.
        /// </summary>
        public bool Cached { get; private set; }
		public bool Unloaded { get { return State == BundleState.Unloaded; } }
        public bool Loading { get { return State == BundleState.Loading; } }
        public bool Loaded { get { return State == BundleState.Loaded; } }
        public bool Error { get { return State == BundleState.Error; } }

        public float Progress { get { return GetProgress(); } }
        public string ProgressMessage { get { return GetProgressMessage(); } }

        public float LoadedTime { get; private set; }

        public int ActiveRequests { get; private set; }
        public int TotalRequests { get; private set; }

        public bool IsMainBundle { get { return Equals(Id, BundleManager.MainBundleId); } }
        public bool IsPatchBundle { get { return Equals(Id, BundleManager.PatchBundleId); } }

        private readonly BundleManager _manager;
        private WWW _www;
        private AssetBundle _assetBundle;
        private TaskCompletionSource<Bundle> _tcs;
        private float _progress;
        private readonly string _prefix;
        private Exception _exception;

        public Bundle(Proto.Bundle entry)
        {
            _manager = BundleManager.Instance;

            Id = entry.id;
            Filename = entry.filename;
            Version = entry.version;
            Crc = (uint) entry.crc;
            Size = entry.size;

            State = BundleState.Unloaded;
            LoadedTime = 0.0f;

            Cached = true;

            // Prefix stripped by NameForPath, e.g. "Content/" for id "Content".
            _prefix = Id + "/";
        }

        public Task<Bundle> Load()
        {
            // Loading, Loaded and Error all return the same task, so the bundle is fetched once
            // and a failure is not retried.
            if (!State.Equals(BundleState.Unloaded))
            {
                return _tcs.Task;
            }

            State = BundleState.Loading;
            _tcs = new TaskCompletionSource<Bundle>();
            _manager.StartCoroutine(LoadRoutine());
            return _tcs.Task;
        }

        public string NameForPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Matched case-insensitively and only at the very start, e.g. "content/UI/Button"
            // becomes "UI/Button" in bundle "Content", while "Other/Button" is returned unchanged.
            var index = path.IndexOf(_prefix, StringComparison.OrdinalIgnoreCase);
            return index == 0 ? path.Substring(_prefix.Length) : path;
        }

        public bool Contains(string name)
        {
            if (!Loaded)
            {
				Debug.LogWarning("Bundle.Contains(" + name + "): Bundle " + Id + " is not loaded! ");
                return false;
            }

            return _assetBundle.Contains(name);
        }

        public AssetBundleRequest Request<T>(string name)
        {
            if (!Loaded)
            {
				Debug.LogWarning("Bundle.Request(" + name + "): Bundle " + Id + " is not loaded! ");
                return null;
            }

            // Each request must be paired with RequestComplete; TotalRequests only ever grows.
            ActiveRequests++;
            TotalRequests++;
            return _assetBundle.LoadAsync(name, typeof(T));
        }

        public void RequestComplete(AssetBundleRequest request)
        {
            ActiveRequests--;
        }

		public void Unload()
		{
			if (Loaded  && _assetBundle)
			{
				Debug.Log("Bundle.Unload() Unloading bundle: " + Id);
				// Unload(true) also destroys objects already loaded from the bundle.
				_assetBundle.Unload(true);
				Debug.Log("Bundle.Unload() Bundle unloaded OK.");
			}
		}

        private IEnumerator LoadRoutine()
        {
            var url = GetManagerUrl();
            if (!string.IsNullOrEmpty(url))
            {
                // Yielding the nested coroutine waits until that attempt finishes.
                yield return _manager.StartCoroutine(LoadBundleFrom(url, Version));
            }

            if (Loaded)
            {
                _tcs.SetResult(this);
                yield break;
            }

            // LoadBundleFrom resets State to Loading, so a failed manager-URL attempt is retried
            // over HTTP.
            url = GetHttpUrl();
            if (!string.IsNullOrEmpty(url))
            {
                yield return _manager.StartCoroutine(LoadBundleFrom(url, Version));
            }
            else
            {
                SetError(new BundleException(string.Format("Failed to load bundle (id: {0}, version: {1}): no URL specified.", Id, Version)));
            }

            if (Loaded)
            {
                _tcs.SetResult(this);
            }
            else
            {
                // _exception was stored by whichever SetError ran last.
                _tcs.SetException(_exception);
            }
        }

        private string GetManagerUrl()
        {
            if (IsMainBundle && !string.IsNullOrEmpty(BundleManager.MainBundleUrl))
            {
                return BundleManager.MainBundleUrl;
            }
            if (IsPatchBundle && !string.IsNullOrEmpty(BundleManager.PatchBundleUrl))
            {
                return BundleManager.PatchBundleUrl;
            }
            return null;
        }

        private string GetHttpUrl()
        {
            // Example: BundleUrl "X/Android" and filename "ui.unity3d" give
            // "X/Android/ui.unity3d".
            return _manager.BundleUrl + "/" + Filename;
        }

        private IEnumerator LoadBundleFrom(string url, int version)
        {
            State = BundleState.Loading;

            var tStart = Time.realtimeSinceStartup;
            var tTimeout = tStart + CacheReadyTimeout;
            // Real time is used so the wait is not affected by Time.timeScale; after the timeout,
            // loading proceeds with only a warning.
            while (!Caching.ready && Time.realtimeSinceStartup < tTimeout)
            {
                yield return null;
            }
            var t = Time.realtimeSinceStartup;
            if (t >= tTimeout)
            {
                Debug.LogWarning("Timed out waiting for bundle cache to be ready.");
            }
            else
            {
                Debug.Log(string.Format("Waited {0}s for bundle cache.", t - tStart));
            }

            LogCacheState();
            // Checked before the download so Cached tells whether this version came from the local
            // cache.
            Cached = Caching.IsVersionCached(url, version);

            Debug.Log(string.Format("Loading bundle (id: {0}, version: {1}, url: {2}, cached:{3})", Id, version, url, Cached));
            // The version acts as the cache key: a version not yet cached is downloaded, and a
            // cached one is read locally.
            _www = WWW.LoadFromCacheOrDownload(url, version);
            yield return _www;

            var error = _www.error;
            if (string.IsNullOrEmpty(error))
            {
                _assetBundle = _www.assetBundle;
                // A download without an error can still fail to be an asset bundle, leaving
                // assetBundle null.
                if (_assetBundle)
                {
                    SetLoaded();
                }
                else
                {
                    SetError(new BundleException(string.Format("Failed to load bundle (url: {0}, version: {1}) - file isn't an asset bundle.", url, version)));
                }
            }
            else
            {
                SetError(new BundleException(string.Format("Failed to load bundle (url: {0}, version: {1}): {2}", url, Version, error)));
            }

            // Clearing _www also stops GetProgress from reading a disposed request.
            _www.Dispose();
            _www = null;

            LogCacheState();
        }

        private void LogCacheState()
        {
            Debug.Log(string.Format("BundleManager.LogCacheState(): (Enabled:{0}, Ready:{1}, Free:{2}, Used:{3}, Max:{4}, Expiry:{5})",
                Caching.enabled, Caching.ready, Caching.spaceFree, Caching.spaceOccupied, Caching.maximumAvailableDiskSpace, Caching.expirationDelay));
        }

        private float GetProgress()
        {
            // While downloading, the value tracks the request, and once loaded it is 1. In any
            // other state the last value is kept, e.g. 0.4 after an error at 40%.
            if (Loading && _www != null && !(_www.isDone))
            {
                _progress = _www.progress;
            }
            else if (Loaded)
            {
                _progress = 1.0f;
            }
            return _progress;
        }

        private string GetProgressMessage()
        {
            var url = GetManagerUrl();
            // Bundles with a manager URL use the process format and others the plain progress
            // format. Both get the id as {0} and the percentage, clamped to 0–100, as {1}.
            var process = !string.IsNullOrEmpty(url);
            var format = Localization.Get(process ? "PreloaderBundleProcessProgressFormat" : "PreloaderBundleProgressFormat");
            var progress = Mathf.Clamp(Progress * 100.0f, 0.0f, 100.0f);
            return string.Format(format, Id, progress);
        }

        private void SetLoaded()
        {
            State = BundleState.Loaded;
            LoadedTime = Time.realtimeSinceStartup;
            Debug.Log("Bundle loaded: " + Id + " OK");
        }

        private void SetError(Exception ex)
        {
            State = BundleState.Error;
            LoadedTime = 0.0f;
            // The exception is kept for LoadRoutine to fault the task with.
            _exception = ex;
            Debug.LogWarning(ex.Message);
        }
    }
}
