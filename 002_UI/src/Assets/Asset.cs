/*
 * Tracks one asset path through Unloaded, Loading, Loaded and Error, and loads it once as a
 * GameObject from the bundle that BundleManager picks for the path. Load creates a shared
 * completion source and starts a coroutine on AssetManager. That coroutine waits for the bundle,
 * requests the asset and then finishes through SetLoaded or SetError. Each start is reported to
 * AssetManager with LoadStarted, and each outcome with LoadCompleted or LoadFailed, which keeps
 * its active request count balanced.
 */
using System;
using System.Collections;
using Bundles;
using Foundation;
using UnityEngine;

namespace Assets
{
    public class Asset
    {
        public string Path { get; private set; }
        public AssetState State { get; private set; }
        public GameObject Content { get; private set; }

        public bool Loading { get { return State == AssetState.Loading; } }
        public bool Loaded { get { return State == AssetState.Loaded; } }
        public bool Error { get { return State == AssetState.Error; } }

        private TaskCompletionSource<GameObject> _taskCompletionSource;

        public Asset(string path)
        {
            State = AssetState.Unloaded;
            Path = path;
        }

        public Task<GameObject> Load()
        {
            // Any state but Unloaded returns the same task, so later callers share one load, and
            // an Error state keeps handing out the faulted task without retrying.
            if (!State.Equals(AssetState.Unloaded))
            {
                return _taskCompletionSource.Task;
            }

            _taskCompletionSource = new TaskCompletionSource<GameObject>();

            if (string.IsNullOrEmpty(Path))
            {
                // Reported as started before failing because SetError reports LoadFailed, which
                // would otherwise decrement a count that was never incremented.
                AssetManager.Instance.LoadStarted(this);
                SetError(new AssetException("No path given for asset."));
            }
            else
            {
                State = AssetState.Loading;
                AssetManager.Instance.StartCoroutine(LoadRoutine());
            }
            return _taskCompletionSource.Task;
        }

        private IEnumerator LoadRoutine()
        {
            AssetManager.Instance.LoadStarted(this);

            var tBundle = BundleManager.Instance.Load(Path);
            // The bundle task is polled once per frame rather than awaited.
            while (tBundle.IsRunning)
            {
                yield return null;
            }

            if (tBundle.IsFaulted)
            {
                SetError(new AssetException("Failed to load bundle for path: " + Path));
                yield break;
            }

            var bundle = tBundle.Result;
            // Strips the bundle id prefix, e.g. path "Content/UI/Button" in bundle "Content"
            // becomes "UI/Button".
            var name = bundle.NameForPath(Path);

            if (bundle.Contains(name))
            {
                var request = bundle.Request<GameObject>(name);
                if (request == null)
                {
                    SetError(new AssetException("Bundle " + bundle.Id + " refused load request: " + name));
                    yield break;
                }
                yield return request;
                // Releases the bundle's active request count taken by Request, whether or not the
                // asset came back.
                bundle.RequestComplete(request);
                var content = request.asset as GameObject;
                if (content != null)
                {
                    SetLoaded(content);
                }
                else
                {
                    SetError(new AssetException("Asset '" + name + "' was not found in bundle " + bundle.Id));
                }
            }
            else
            {
                SetError(new AssetException("Bundle " + bundle.Id + " does not contain asset: " + name));
            }
        }

        private void SetLoaded(GameObject content)
        {
            Content = content;
            State = AssetState.Loaded;

            if (_taskCompletionSource != null)
            {
                _taskCompletionSource.SetResult(content);
            }

            AssetManager.Instance.LoadCompleted(this);
        }

        private void SetError(Exception ex)
        {
            State = AssetState.Error;

            if (_taskCompletionSource != null)
            {
                _taskCompletionSource.SetException(ex);
            }

            Debug.LogWarning(Path + ": " + ex.Message);
            AssetManager.Instance.LoadFailed(this);
        }
    }
}
