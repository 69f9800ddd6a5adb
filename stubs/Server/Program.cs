// Stand-in for the game's server: the console entry. Starts GameServer on 127.0.0.1 (port from
// --port N, else the STANDIN_SERVER_PORT environment variable, else 8085) and runs until
// Ctrl+C or until the process is stopped.
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public const string PortVariable = "STANDIN_SERVER_PORT";

		public static int Main(string[] args)
		{
			int port = GameServer.DefaultPort;
			string fromEnvironment = Environment.GetEnvironmentVariable(PortVariable);
			if (!string.IsNullOrEmpty(fromEnvironment) && !int.TryParse(fromEnvironment, out port))
			{
				Console.Error.WriteLine(PortVariable + " is not a port: " + fromEnvironment);
				return 2;
			}
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
				{
					i++;
				}
				else
				{
					Console.Error.WriteLine("Usage: StandInServer [--port N]   (or " + PortVariable + "=N)");
					return 2;
				}
			}

			GameServer server = new GameServer();
			server.Start(port);
			Console.WriteLine("Stand-in game server listening on " + server.BaseUrl + " (content " + server.Content.version + ")");

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();

			server.Stop();
			return 0;
		}
	}
}
