// Stand-in for the game's server: the HTTP/1.1 side. A TcpListener on 127.0.0.1 that reads
// origin-form ("GET /player//me HTTP/1.1") and absolute-form proxy requests
// ("GET http://content.example/x/config/y HTTP/1.1"), keeps connections alive, and hands each
// request to the Router. Bodies are protobuf (application/x-protobuf) except the config JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandInServer
{
	/// <summary>
	/// The stand-in server. Start(port) listens on 127.0.0.1 (port 0 picks a free port, see Port);
	/// Stop() closes the listener and every open connection. One instance keeps its own content and
	/// players in memory.
	/// </summary>
	public class GameServer
	{
		public const int DefaultPort = 8085;

		private readonly object _connectionsLock = new object();
		private readonly List<TcpClient> _connections = new List<TcpClient>();
		private TcpListener _listener;
		private Thread _acceptThread;
		private volatile bool _running;

		/// <summary>The port listened on; the chosen one when Start was given 0.</summary>
		public int Port { get; private set; }

		/// <summary>"http://127.0.0.1:{Port}/"</summary>
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>The content served at GET /content (built at Start, points back at BaseUrl).</summary>
		public Proto.Content Content { get { return Game == null ? null : Game.Content; } }

		/// <summary>When set before Start, the content turns the publisher SDK on (LCD_ENABLED=true).</summary>
		public bool Lcd { get; set; }

		/// <summary>When set, GET /content answers 404, as when the content can't be had.</summary>
		public bool ContentDown { get; set; }

		internal Game Game { get; private set; }

		private Router _router;

		public void Start(int port = DefaultPort)
		{
			if (_running)
			{
				throw new InvalidOperationException("The server is already running on port " + Port);
			}

			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;

			Game = new Game(BaseUrl, Lcd);
			_router = new Router(this);
			_running = true;

			_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "StandInServer.Accept" };
			_acceptThread.Start();
		}

		public void Stop()
		{
			if (!_running)
			{
				return;
			}

			_running = false;
			_listener.Stop();

			lock (_connectionsLock)
			{
				foreach (TcpClient client in _connections)
				{
					client.Close();
				}
				_connections.Clear();
			}

			_acceptThread.Join(2000);
		}

		private void AcceptLoop()
		{
			while (_running)
			{
				TcpClient client;
				try
				{
					client = _listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}

				lock (_connectionsLock)
				{
					_connections.Add(client);
				}

				Thread thread = new Thread(() => Serve(client)) { IsBackground = true, Name = "StandInServer.Connection" };
				thread.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			try
			{
				client.NoDelay = true;
				NetworkStream stream = client.GetStream();
				HttpReader reader = new HttpReader(stream);

				while (_running)
				{
					Request request = reader.ReadRequest();
					if (request == null)
					{
						break;
					}

					if (request.ExpectsContinue)
					{
						byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
						stream.Write(cont, 0, cont.Length);
					}
					reader.ReadBody(request);

					Response response = _router.Handle(request);
					bool keepAlive = request.KeepAlive;
					Write(stream, request, response, keepAlive);

					if (!keepAlive)
					{
						break;
					}
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (SocketException)
			{
			}
			finally
			{
				lock (_connectionsLock)
				{
					_connections.Remove(client);
				}
				client.Close();
			}
		}

		private static void Write(Stream stream, Request request, Response response, bool keepAlive)
		{
			byte[] body = response.Body ?? new byte[0];
			StringBuilder head = new StringBuilder();
			head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(Reason(response.Status)).Append("\r\n");
			head.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
			head.Append("Content-Length: ").Append(body.Length).Append("\r\n");
			head.Append("Cache-Control: no-cache\r\n");
			head.Append("Connection: ").Append(keepAlive ? "keep-alive" : "close").Append("\r\n\r\n");

			byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
			stream.Write(headBytes, 0, headBytes.Length);
			if (request.Method != "HEAD")
			{
				stream.Write(body, 0, body.Length);
			}
			stream.Flush();
		}

		private static string Reason(int status)
		{
			switch (status)
			{
				case 200: return "OK";
				case 400: return "Bad Request";
				case 404: return "Not Found";
				default: return status >= 500 ? "Internal Server Error" : "Status";
			}
		}
	}

	/// <summary>Reads HTTP/1.1 requests off one connection (request line, headers, body).</summary>
	internal class HttpReader
	{
		private readonly Stream _stream;
		private readonly byte[] _buffer = new byte[8192];
		private int _start;
		private int _end;

		public HttpReader(Stream stream)
		{
			_stream = stream;
		}

		/// <summary>Null when the peer closed the connection before a new request.</summary>
		public Request ReadRequest()
		{
			string requestLine = ReadLine();
			while (requestLine != null && requestLine.Length == 0)
			{
				requestLine = ReadLine();
			}
			if (requestLine == null)
			{
				return null;
			}

			string[] parts = requestLine.Split(' ');
			if (parts.Length < 3)
			{
				throw new IOException("Bad request line: " + requestLine);
			}

			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string line;
			while (!string.IsNullOrEmpty(line = ReadLine()))
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
				{
					string name = line.Substring(0, colon).Trim();
					string value = line.Substring(colon + 1).Trim();
					headers[name] = headers.ContainsKey(name) ? headers[name] + ", " + value : value;
				}
			}
			if (line == null)
			{
				return null;
			}

			return new Request(parts[0].ToUpperInvariant(), parts[1], parts[2].ToUpperInvariant(), headers);
		}

		public void ReadBody(Request request)
		{
			string transferEncoding;
			string contentLength;
			if (request.Headers.TryGetValue("Transfer-Encoding", out transferEncoding) && transferEncoding.ToLowerInvariant().Contains("chunked"))
			{
				MemoryStream body = new MemoryStream();
				while (true)
				{
					string sizeLine = ReadLine();
					if (sizeLine == null)
					{
						throw new IOException("Connection closed inside a chunked body");
					}
					int semicolon = sizeLine.IndexOf(';');
					int size = Convert.ToInt32((semicolon >= 0 ? sizeLine.Substring(0, semicolon) : sizeLine).Trim(), 16);
					if (size == 0)
					{
						while (!string.IsNullOrEmpty(ReadLine()))
						{
						}
						break;
					}
					byte[] chunk = ReadBytes(size);
					body.Write(chunk, 0, chunk.Length);
					ReadLine();
				}
				request.Body = body.ToArray();
			}
			else if (request.Headers.TryGetValue("Content-Length", out contentLength))
			{
				request.Body = ReadBytes(int.Parse(contentLength.Trim()));
			}
			else
			{
				request.Body = new byte[0];
			}
		}

		private bool Fill()
		{
			if (_start > 0)
			{
				Buffer.BlockCopy(_buffer, _start, _buffer, 0, _end - _start);
				_end -= _start;
				_start = 0;
			}
			if (_end == _buffer.Length)
			{
				throw new IOException("Header line too long");
			}
			int read = _stream.Read(_buffer, _end, _buffer.Length - _end);
			if (read <= 0)
			{
				return false;
			}
			_end += read;
			return true;
		}

		/// <summary>A line without its CRLF; null at end of stream.</summary>
		private string ReadLine()
		{
			while (true)
			{
				for (int i = _start; i < _end; i++)
				{
					if (_buffer[i] == (byte)'\n')
					{
						int length = i - _start;
						if (length > 0 && _buffer[i - 1] == (byte)'\r')
						{
							length--;
						}
						string text = Encoding.UTF8.GetString(_buffer, _start, length);
						_start = i + 1;
						return text;
					}
				}
				if (!Fill())
				{
					return null;
				}
			}
		}

		private byte[] ReadBytes(int count)
		{
			byte[] result = new byte[count];
			int done = Math.Min(count, _end - _start);
			Buffer.BlockCopy(_buffer, _start, result, 0, done);
			_start += done;
			while (done < count)
			{
				int read = _stream.Read(result, done, count - done);
				if (read <= 0)
				{
					throw new IOException("Connection closed inside a body");
				}
				done += read;
			}
			return result;
		}
	}
}
