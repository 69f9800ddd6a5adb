/*
 * Singleton entry point for asset loads, where each path maps to one cached Asset, so repeated
 * loads of a path share one task. Static helpers wrap Load to resolve content ids through
 * Service.ContentManager, to fetch a component from the result, or to return an already finished
 * null task for optional inputs. Assets report their starts and endings back here, and
 * ActiveRequestCount with its event tracks how many loads are in flight.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Foundation;
using UnityEngine;

namespace Assets
{
    public class AssetManager : AutoSingleton<AssetManager>
    {
        public const string Folder = "Content";
        public const string Path = "Assets/Content/";

        public static Regex PathRegex = new Regex(@"^([\w/@.]+).prefab$");

        private readonly Dictionary<string, Asset> _assetLookup = new Dictionary<string, Asset>();

        public delegate void RequestCountChangeEvent(int oldValue, int newValue);
        public event RequestCountChangeEvent ActiveRequestCountChanged;

        public int ActiveRequestCount { get; private set; }

        public static Task<GameObject> Load(string path)
        {
            var asset = Instance.GetAsset(path);
            return asset.Load();
        }

        public static Task<GameObject> LoadId(int id)
        {
            return Load(Service.ContentManager.Path(id));
        }

        public static Task<GameObject> LoadOptionalId(int id)
        {
            if (id > 0)
            {
                return LoadId(id);
            }

            // Ids of zero or below mean no asset, so the caller gets a task already completed with
            // null instead of a failed load.
            var completionTask = new TaskCompletionSource<GameObject>();
            completionTask.SetResult(null);
            return completionTask.Task;
        }

        public static Task<T> LoadAs<T>(string path) where T : Component
        {
            // GetComponent runs on the loaded prefab itself; a failed load yields null.
            return Load(path).ContinueWith(task => task.IsSuccess ? task.Result.GetComponent<T>() : null);
        }

        public static Task<T> LoadOptionalAs<T>(string path) where T : Component
        {
            // Null or empty paths skip Asset, which would otherwise log a warning and fault the
            // task.
            if (!string.IsNullOrEmpty(path))
            {
                return LoadAs<T>(path);
            }

            var completionTask = new TaskCompletionSource<T>();
            completionTask.SetResult(null);
            return completionTask.Task;
        }

        public static Task<T> LoadIdAs<T>(int id) where T : Component
        {
            return LoadAs<T>(Service.ContentManager.Path(id));
        }

        public static Task<T> LoadOptionalIdAs<T>(int id) where T : Component
        {
            if (id > 0)
            {
                return LoadIdAs<T>(id);
            }

            var completionTask = new TaskCompletionSource<T>();
            completionTask.SetResult(null);
            return completionTask.Task;
        }

        public void LoadStarted(Asset asset)
        {
            IncrementActiveRequestCount(+1);
        }

        public void LoadCompleted(Asset asset)
        {
            IncrementActiveRequestCount(-1);
        }

        public void LoadFailed(Asset asset)
        {
            IncrementActiveRequestCount(-1);
        }

        private Asset GetAsset(string path)
        {
            if (path == null)
            {
                // Null is stored under the empty key, so null and empty paths share one Asset,
                // which fails on load.
                path = string.Empty;
            }

			if (!_assetLookup.ContainsKey(path))
			{
                _assetLookup[path] = new Asset(path);
            }
			return _assetLookup[path];
		}

        private void IncrementActiveRequestCount(int delta)
        {
            var oldValue = ActiveRequestCount;
            // Example: two loads in flight give 2; one finishing raises the event with (2, 1).
            ActiveRequestCount += delta;
            if (ActiveRequestCountChanged != null)
            {
				ActiveRequestCountChanged(oldValue, ActiveRequestCount);
			}
        }
    }
}
