using System;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using Foundation;
using Proto;
using UnityEngine;

namespace Service
{
	/// <summary>
	/// Sends the service requests to the server named by the config's "service" section: the
	/// request body and the reply are protobuf (MediaType.X_PROTOBUF). Requests of Queue.Player run
	/// one at a time in the order they were made; Queue.None requests run at once.
	/// A failed request faults its task with a ServiceException: the Proto.Error of a non-2xx reply,
	/// or Error.Code.Connectivity when no reply came.
	/// </summary>
	public class ServiceManager : PersistentSingleton<ServiceManager>
	{
		public enum Queue
		{
			None,
			Player
		}

		public delegate void ChangeHandlerInt(int oldValue, int newValue);
		public delegate void ChangeHandlerBool(bool value);

		public event ChangeHandlerInt ActiveRequestCountChangeEvent;
		public event ChangeHandlerBool ConnectedChangeEvent;

		private static readonly ProtoSerializer protoSerializer = new ProtoSerializer();

		// Starts of the Player queue's requests waiting for the one in flight.
		private readonly List<Action> _playerQueue = new List<Action>();
		private bool _playerQueueBusy;
		private int _activeRequestCount;
		private bool _connected = true;
		private string _url;

		private PlayerService _player;
		private ItemService _item;
		private CraftService _craft;
		private SearchService _search;
		private LeagueService _league;
		private CampaignService _campaign;
		private SpellService _spell;
		private CharacterService _character;
		private AdvertisingService _advertising;
		/// <summary>
		/// The error dialogs of each failed request while the player decides; a retry that fails again
		/// goes to the same dialogs.
		/// </summary>
		private readonly Dictionary<HTTPRequest, object> _errorDialogs = new Dictionary<HTTPRequest, object>();

		public PlayerService Player { get { return _player ?? (_player = new PlayerService(this)); } }

		public ItemService Item { get { return _item ?? (_item = new ItemService(this)); } }

		public CraftService Craft { get { return _craft ?? (_craft = new CraftService(this)); } }

		public SearchService Search { get { return _search ?? (_search = new SearchService(this)); } }

		public LeagueService League { get { return _league ?? (_league = new LeagueService(this)); } }

		public CampaignService Campaign { get { return _campaign ?? (_campaign = new CampaignService(this)); } }

		public SpellService Spell { get { return _spell ?? (_spell = new SpellService(this)); } }

		public CharacterService Character { get { return _character ?? (_character = new CharacterService(this)); } }

		public AdvertisingService Advertising { get { return _advertising ?? (_advertising = new AdvertisingService(this)); } }

		/// <summary>
		/// Requests on the wire, except those sent with excludeFromActiveCount.
		/// </summary>
		public int ActiveRequestCount
		{
			get { return _activeRequestCount; }
			private set
			{
				if (_activeRequestCount == value)
				{
					return;
				}
				int oldValue = _activeRequestCount;
				_activeRequestCount = value;
				if (ActiveRequestCountChangeEvent != null)
				{
					ActiveRequestCountChangeEvent(oldValue, _activeRequestCount);
				}
			}
		}

		/// <summary>
		/// False after a request got no reply, true again with the next reply.
		/// </summary>
		public bool Connected
		{
			get { return _connected; }
			private set
			{
				if (_connected == value)
				{
					return;
				}
				_connected = value;
				if (ConnectedChangeEvent != null)
				{
					ConnectedChangeEvent(_connected);
				}
			}
		}

		public Task<S> Get<S>(Queue queue, string path, RequestOptions options = null) where S : class
		{
			return Request<S>(queue, HTTPMethods.Get, path, null, options);
		}

		public Task<S> Post<S>(Queue queue, string path, object parameter = null, RequestOptions options = null) where S : class
		{
			return Request<S>(queue, HTTPMethods.Post, path, parameter, options);
		}

		public Task<S> Put<S>(Queue queue, string path, object parameter = null, RequestOptions options = null) where S : class
		{
			return Request<S>(queue, HTTPMethods.Put, path, parameter, options);
		}

		public Task<S> Delete<S>(Queue queue, string path, object parameter = null, RequestOptions options = null) where S : class
		{
			return Request<S>(queue, HTTPMethods.Delete, path, parameter, options);
		}

		/// <summary>
		/// Sends a request the caller built, to its own URL. With S = HTTPResponse the task gives
		/// the response itself; otherwise the body is decoded as S.
		/// </summary>
		public Task<S> CallService<S>(Queue queue, HTTPRequest request, RequestOptions options = null) where S : class
		{
			TaskCompletionSource<S> tcs = new TaskCompletionSource<S>();
			Enqueue(queue, tcs.Task, delegate { Send(request, tcs, options); });
			return tcs.Task;
		}

		/// <summary>
		/// Sends a failed request again; its outcome completes tcs. ServiceErrorDialogs calls this
		/// when the player chooses to retry.
		/// </summary>
		public void ManualRetryRequest<S>(HTTPRequest request, TaskCompletionSource<S> tcs, RequestOptions options) where S : class
		{
			Send(request, tcs, options);
		}

		private Task<S> Request<S>(Queue queue, HTTPMethods method, string path, object parameter, RequestOptions options) where S : class
		{
			TaskCompletionSource<S> tcs = new TaskCompletionSource<S>();
			Enqueue(queue, tcs.Task, delegate
			{
				// The base URL comes from the config, so every request waits for it.
				ConfigManager.Instance.WhenReady().ContinueWith(t =>
				{
					string url;
					try
					{
						url = t.IsFaulted ? null : Url(t.Result);
					}
					catch (Exception e)
					{
						Logger.LogWarning(e);
						url = null;
					}
					if (url == null)
					{
						Exception inner = t.Exception;
						tcs.SetException(new ServiceException("No service URL: the config did not load.", new Error { code = Error.Code.Connectivity, message = "config" }, inner));
						return;
					}
					Send(CreateRequest(method, url + path, parameter), tcs, options);
				});
			});
			return tcs.Task;
		}

		/// <summary>
		/// The service section's Url. Hook: SandboxUrl is meant for LCDManager.IsSandbox, which is
		/// not built yet.
		/// </summary>
		private string Url(Config config)
		{
			if (_url == null)
			{
				ServiceConfig serviceConfig = new ServiceConfig();
				config.LoadSection("service", serviceConfig);
				_url = serviceConfig.Url;
			}
			return _url;
		}

		private static HTTPRequest CreateRequest(HTTPMethods method, string url, object parameter)
		{
			HTTPRequest request = new HTTPRequest(new Uri(url), method);
			request.DisableCache = true;
			request.SetHeader("Accept", MediaType.X_PROTOBUF);
			if (parameter != null)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					protoSerializer.Serialize(stream, parameter);
					request.RawData = stream.ToArray();
				}
				request.SetHeader("Content-Type", MediaType.X_PROTOBUF);
			}
			return request;
		}

		/// <summary>
		/// A Queue.Player request starts when the one before it has completed its task.
		/// </summary>
		private void Enqueue<S>(Queue queue, Task<S> task, Action start)
		{
			if (queue == Queue.None)
			{
				start();
				return;
			}
			_playerQueue.Add(delegate
			{
				task.ContinueWith(t => NextPlayerRequest());
				start();
			});
			if (!_playerQueueBusy)
			{
				NextPlayerRequest();
			}
		}

		private void NextPlayerRequest()
		{
			if (_playerQueue.Count == 0)
			{
				_playerQueueBusy = false;
				return;
			}
			_playerQueueBusy = true;
			Action start = _playerQueue[0];
			_playerQueue.RemoveAt(0);
			start();
		}

		private void Send<S>(HTTPRequest request, TaskCompletionSource<S> tcs, RequestOptions options) where S : class
		{
			bool counted = options == null || !options.excludeFromActiveCount;
			if (counted)
			{
				ActiveRequestCount++;
			}
			request.Callback = (req, response) =>
			{
				if (counted)
				{
					ActiveRequestCount--;
				}
				S result;
				ServiceException exception = Read(req, response, out result);
				if (exception == null)
				{
					_errorDialogs.Remove(req);
					tcs.SetResult(result);
				}
				else
				{
					Fail(req, tcs, exception, options);
				}
			};
			request.Send();
		}

		private ServiceException Read<S>(HTTPRequest request, HTTPResponse response, out S result) where S : class
		{
			result = null;
			if (request.State != HTTPRequestStates.Finished || response == null)
			{
				Connected = false;
				string message = request.Exception != null ? request.Exception.Message : request.State.ToString();
				return new ServiceException(request.MethodType + " " + request.Uri + ": " + message, new Error { code = Error.Code.Connectivity, message = message }, request.Exception);
			}
			Connected = true;

			if (!response.IsSuccess)
			{
				Error error = ReadError(response);
				return new ServiceException(request.MethodType + " " + request.Uri + ": " + response.StatusCode + " " + error.code + " " + error.message, error);
			}

			if (typeof(S) == typeof(HTTPResponse))
			{
				result = response as S;
				return null;
			}

			try
			{
				result = (S)protoSerializer.Deserialize(new MemoryStream(response.Data), null, typeof(S));
				return null;
			}
			catch (Exception e)
			{
				return new ServiceException(request.MethodType + " " + request.Uri + ": the reply is not a " + typeof(S).Name, new Error { code = Error.Code.Internal, message = e.Message }, e);
			}
		}

		/// <summary>
		/// The body of an error reply is a Proto.Error; an empty or unreadable body gives Internal
		/// with the status line.
		/// </summary>
		private static Error ReadError(HTTPResponse response)
		{
			if (response.Data.Length > 0)
			{
				try
				{
					Error error = protoSerializer.Deserialize(new MemoryStream(response.Data), null, typeof(Error)) as Error;
					if (error != null)
					{
						return error;
					}
				}
				catch (Exception)
				{
				}
			}
			return new Error { code = Error.Code.Internal, message = response.StatusCode + " " + response.Message };
		}

		private void Fail<S>(HTTPRequest request, TaskCompletionSource<S> tcs, ServiceException exception, RequestOptions options) where S : class
		{
			Logger.LogWarning("ServiceManager: " + exception.Message);
			if (options == null || !options.overrideErrorHandling)
			{
				// The default error handling: the first failure of a request opens its
				// ServiceErrorDialogs, which retries through ManualRetryRequest or faults tcs; a failed
				// retry goes to the same dialogs' AdditionalFailure.
				object dialogs;
				if (_errorDialogs.TryGetValue(request, out dialogs))
				{
					((ServiceErrorDialogs<S>)dialogs).AdditionalFailure(exception);
				}
				else
				{
					_errorDialogs[request] = new ServiceErrorDialogs<S>(request, tcs, exception);
				}
				return;
			}
			tcs.SetException(exception);
		}
	}
}
