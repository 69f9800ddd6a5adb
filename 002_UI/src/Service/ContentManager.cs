using System;
using BestHTTP;
using Foundation;
using Proto;
using UnityEngine;

namespace Service
{
	/// <summary>
	/// Downloads the game content once the config is in: GET &lt;content Url&gt;content, a
	/// protobuf Proto.Content. The static getters read the loaded content and give their default
	/// before it is loaded.
	/// </summary>
	public class ContentManager : PersistentSingleton<ContentManager>
	{
		private TaskCompletionSource<ContentManager> _ready;

		public ContentManagerState State { get; private set; }

		public Content Content { get; private set; }

		public bool Loaded { get { return State == ContentManagerState.Loaded; } }

		/// <summary>
		/// Set when the content server refused this client's version (Error.Code.InvalidVersion).
		/// </summary>
		public bool RequireClientUpdate { get; private set; }

		/// <summary>
		/// The content version without its hash, empty until loaded.
		/// </summary>
		public string Version { get { return Content != null ? Content.Version : string.Empty; } }

		/// <summary>
		/// The bundle list of the running platform: Android, iOS, or Standalone for any other.
		/// Null until loaded or when the content has none for it.
		/// </summary>
		public Proto.Platform Platform
		{
			get
			{
				if (Content == null)
				{
					return null;
				}
				Proto.Platform.Type type = CurrentPlatformType;
				return Content.Data.platforms.Find(p => p.type == type);
			}
		}

		private TaskCompletionSource<ContentManager> Ready
		{
			get { return _ready ?? (_ready = new TaskCompletionSource<ContentManager>()); }
		}

		private static Proto.Platform.Type CurrentPlatformType
		{
			get
			{
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
					return Proto.Platform.Type.ANDROID;
				case RuntimePlatform.IPhonePlayer:
					return Proto.Platform.Type.IOS;
				default:
					return Proto.Platform.Type.STANDALONE;
				}
			}
		}

		private static bool HasContent
		{
			get { return HasExistingInstance && Instance.Content != null; }
		}

		void Start()
		{
			Load();
		}

		/// <summary>
		/// Completes with this manager once the content is loaded, or faults.
		/// </summary>
		public Task<ContentManager> WhenReady()
		{
			return Ready.Task;
		}

		void Load()
		{
			State = ContentManagerState.Loading;
			ConfigManager.Instance.WhenReady().ContinueWith(t =>
			{
				if (t.IsFaulted)
				{
					SetError(t.Exception);
					return;
				}
				HTTPRequest request;
				try
				{
					// Hook: SandboxUrl is meant for LCDManager.IsSandbox, which is not built yet.
					ContentConfig config = new ContentConfig();
					t.Result.LoadSection("content", config);
					request = new HTTPRequest(new Uri(config.Url + "content"));
				}
				catch (Exception e)
				{
					SetError(e);
					return;
				}
				request.DisableCache = true;
				Debug.Log("ContentManager.Load(): downloading " + request.Uri);
				// The preloader reports a failure itself, so no error dialog is shown here.
				ServiceManager.Instance.CallService<Proto.Content>(ServiceManager.Queue.None, request, new RequestOptions { overrideErrorHandling = true }).ContinueWith(tc =>
				{
					if (tc.IsFaulted)
					{
						ServiceException exception = tc.Exception as ServiceException;
						RequireClientUpdate = exception != null && exception.Error != null && exception.Error.code == Error.Code.InvalidVersion;
						SetError(tc.Exception);
						return;
					}
					try
					{
						Content = new Content(tc.Result);
					}
					catch (Exception e)
					{
						SetError(e);
						return;
					}
					State = ContentManagerState.Loaded;
					Debug.Log("ContentManager.Load(): loaded content " + Content.Data.version);
					Ready.SetResult(this);
				});
			});
		}

		void SetError(Exception exception)
		{
			Debug.LogWarning("ContentManager.Load(): failed: " + exception.Message);
			State = ContentManagerState.Error;
			Ready.SetException(exception);
		}

		public static int GetIntConstant(string key, int defaultValue = 0)
		{
			return HasContent ? Instance.Content.GetIntConstant(key, defaultValue) : defaultValue;
		}

		public static bool GetBoolConstant(string key, bool defaultValue = false)
		{
			return HasContent ? Instance.Content.GetBoolConstant(key, defaultValue) : defaultValue;
		}

		public static string GetStringConstant(string key, string defaultValue = null)
		{
			return HasContent ? Instance.Content.GetStringConstant(key, defaultValue) : defaultValue;
		}

		public static double GetNumericConstant(string key, double defaultValue = 0)
		{
			return HasContent ? Instance.Content.GetNumericConstant(key, defaultValue) : defaultValue;
		}

		/// <summary>
		/// The path of the asset with that id, or null.
		/// </summary>
		public static string Path(int assetId)
		{
			return HasContent ? Instance.Content.Path(assetId) : null;
		}
	}
}
