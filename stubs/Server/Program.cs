// Stand-in for the game's server: the console entry. Starts GameServer on 127.0.0.1 (port from
// --port N, else the STANDIN_SERVER_PORT environment variable, else 8085; the publisher SDK on
// with --lcd or STANDIN_SERVER_LCD=1) and runs until Ctrl+C or until the process is stopped.
using System;
using System.Threading;

namespace StandInServer
{
	public static class Program
	{
		public const string PortVariable = "STANDIN_SERVER_PORT";
		public const string LcdVariable = "STANDIN_SERVER_LCD";

		public static int Main(string[] args)
		{
			int port = GameServer.DefaultPort;
			string fromEnvironment = Environment.GetEnvironmentVariable(PortVariable);
			if (!string.IsNullOrEmpty(fromEnvironment) && !int.TryParse(fromEnvironment, out port))
			{
				Console.Error.WriteLine(PortVariable + " is not a port: " + fromEnvironment);
				return 2;
			}
			bool lcd = Environment.GetEnvironmentVariable(LcdVariable) == "1";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
				{
					i++;
				}
				else if (args[i] == "--lcd")
				{
					lcd = true;
				}
				else
				{
					Console.Error.WriteLine("Usage: StandInServer [--port N] [--lcd]   (or " + PortVariable + "=N, " + LcdVariable + "=1)");
					return 2;
				}
			}

			GameServer server = new GameServer { Lcd = lcd };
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
