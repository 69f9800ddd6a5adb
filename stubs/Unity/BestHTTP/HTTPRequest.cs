// Stands in for the Best HTTP asset's HTTPRequest (namespace BestHTTP). Send() hands the request
// on to System.Net.Http: one shared HttpClient whose handler uses the system proxy, which on Linux
// is taken from the http_proxy / HTTP_PROXY (https_proxy, no_proxy) environment variables. The
// request runs in the background (counted with UnityStubs.Loop.BeginWork/EndWork), and State,
// Response, Exception and the callback are set and called on the frame loop (UnityStubs.Loop.Post).
// A request may be sent again after it finished (the game retries failed requests this way).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest
	{
		static readonly HttpClient s_Client = CreateClient();

		readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
		CancellationTokenSource _abort;
		int _sendId;

		public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
			State = HTTPRequestStates.Initial;
			Timeout = TimeSpan.FromSeconds(60);
		}

		public Uri Uri { get; set; }

		public HTTPMethods MethodType { get; set; }

		/// <summary>The request body; sent when not null.</summary>
		public byte[] RawData { get; set; }

		/// <summary>Called on the frame loop when the request ends, in any state.</summary>
		public OnRequestFinishedDelegate Callback { get; set; }

		/// <summary>This stand-in keeps no response cache, so every request goes to the network.</summary>
		public bool DisableCache { get; set; }

		/// <summary>The whole request, from sending to the last byte of the response (default 60 s).
		/// Connecting has its own limit of 20 s.</summary>
		public TimeSpan Timeout { get; set; }

		public object Tag { get; set; }

		public HTTPRequestStates State { get; private set; }

		/// <summary>Set when State is Finished.</summary>
		public HTTPResponse Response { get; private set; }

		/// <summary>Set when State is Error.</summary>
		public Exception Exception { get; private set; }

		public void AddHeader(string name, string value)
		{
			_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>Replaces every value of that header.</summary>
		public void SetHeader(string name, string value)
		{
			_headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			AddHeader(name, value);
		}

		public HTTPRequest Send()
		{
			int id = ++_sendId;
			CancellationTokenSource abort = new CancellationTokenSource();
			_abort = abort;
			Response = null;
			Exception = null;
			State = HTTPRequestStates.Queued;

			HttpRequestMessage message = BuildMessage();
			TimeSpan timeout = Timeout;
			UnityStubs.Loop.BeginWork();
			System.Threading.Tasks.Task.Run(async delegate
			{
				HTTPRequestStates state;
				HTTPResponse response = null;
				Exception error = null;
				using (CancellationTokenSource timer = CancellationTokenSource.CreateLinkedTokenSource(abort.Token))
				{
					if (timeout > TimeSpan.Zero) timer.CancelAfter(timeout);
					try
					{
						using (HttpResponseMessage reply = await s_Client.SendAsync(message, timer.Token).ConfigureAwait(false))
						{
							byte[] data = await reply.Content.ReadAsByteArrayAsync(timer.Token).ConfigureAwait(false);
							response = new HTTPResponse((int)reply.StatusCode, reply.ReasonPhrase, ReadHeaders(reply), data);
							state = HTTPRequestStates.Finished;
						}
					}
					catch (OperationCanceledException)
					{
						state = abort.IsCancellationRequested ? HTTPRequestStates.Aborted
							: timer.IsCancellationRequested ? HTTPRequestStates.TimedOut
							: HTTPRequestStates.ConnectionTimedOut;
					}
					catch (Exception e)
					{
						error = e;
						state = abort.IsCancellationRequested ? HTTPRequestStates.Aborted : HTTPRequestStates.Error;
					}
					finally
					{
						message.Dispose();
					}
				}
				UnityStubs.Loop.Post(delegate { Finish(id, state, response, error); });
				UnityStubs.Loop.EndWork();
			});
			State = HTTPRequestStates.Processing;
			return this;
		}

		/// <summary>Stops a request in flight: it ends with State Aborted and its callback is called.</summary>
		public void Abort()
		{
			CancellationTokenSource abort = _abort;
			if (abort != null) abort.Cancel();
		}

		void Finish(int id, HTTPRequestStates state, HTTPResponse response, Exception error)
		{
			// A later Send replaced this one; its own Finish reports.
			if (id != _sendId) return;
			State = state;
			Response = response;
			Exception = error;
			if (Callback != null) Callback(this, response);
		}

		HttpRequestMessage BuildMessage()
		{
			HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), Uri);
			if (RawData != null) message.Content = new ByteArrayContent(RawData);
			foreach (KeyValuePair<string, string> header in _headers)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
				{
					if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
					message.Content.Headers.Remove(header.Key);
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			return message;
		}

		static Dictionary<string, List<string>> ReadHeaders(HttpResponseMessage reply)
		{
			Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
			foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Headers) Add(headers, header);
			foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Content.Headers) Add(headers, header);
			return headers;
		}

		static void Add(Dictionary<string, List<string>> headers, KeyValuePair<string, IEnumerable<string>> header)
		{
			string name = header.Key.ToLowerInvariant();
			List<string> values;
			if (!headers.TryGetValue(name, out values)) headers[name] = values = new List<string>();
			values.AddRange(header.Value);
		}

		static HttpMethod ToHttpMethod(HTTPMethods method)
		{
			switch (method)
			{
				case HTTPMethods.Head: return HttpMethod.Head;
				case HTTPMethods.Post: return HttpMethod.Post;
				case HTTPMethods.Put: return HttpMethod.Put;
				case HTTPMethods.Delete: return HttpMethod.Delete;
				case HTTPMethods.Patch: return HttpMethod.Patch;
				default: return HttpMethod.Get;
			}
		}

		static HttpClient CreateClient()
		{
			// UseProxy with no Proxy set: the system proxy, read from the environment on Linux.
			SocketsHttpHandler handler = new SocketsHttpHandler
			{
				UseProxy = true,
				UseCookies = false,
				ConnectTimeout = TimeSpan.FromSeconds(20),
			};
			HttpClient client = new HttpClient(handler);
			client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
			return client;
		}
	}
}
