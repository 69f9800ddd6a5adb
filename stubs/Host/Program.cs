// The host: the console program that plays Unity's part. It loads the Preloader (level 0), runs the
// frame loop and plays a player's hand from commands typed on stdin or read from a script file (one
// per line, '#' starts a comment): press, type, select, show, key, touch, swipe, wait, quit (see README "Start").
// Game time moves only through commands: each input command runs frames until it has settled, and
// wait runs frames, so a script plays the same way each time.
//   dotnet run --project stubs/Host [--quiet] [script]
// --quiet: the game's Debug.Log lines are not echoed (warnings and errors still go to stderr).
// Exit code 0, or 1 when a command failed (a script stops at its first failing command).
using System;
using System.IO;
using UnityStubs;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string script = null;
			foreach (string arg in args)
			{
				if (arg == "--quiet")
				{
					Logs.Echo = false;
					Logs.Logged += (kind, message) =>
					{
						if (kind != LogKind.Log)
							Console.Error.WriteLine(kind + ": " + message);
					};
				}
				else
					script = arg;
			}
			Console.WriteLine("host: server via HTTP_PROXY=" + (Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "(unset)")
				+ ", PlayerPrefs in " + (Environment.GetEnvironmentVariable("UNITY_STUBS_PREFS") ?? "(default file)"));
			TextReader input = script == null ? Console.In : File.OpenText(script);
			int failures = 0;
			Game.Start();
			string line;
			int number = 0;
			while (!Game.QuitRequested && (line = input.ReadLine()) != null)
			{
				number++;
				int comment = line.IndexOf('#');
				line = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
				if (line.Length == 0)
					continue;
				if (line == "quit")
					break;
				Console.WriteLine("> " + line);
				try
				{
					string output = Game.Execute(line);
					if (output != null)
						Console.Write(output);
				}
				catch (HostCommandException e)
				{
					failures++;
					Console.Error.WriteLine((script == null ? "" : script + ":" + number + ": ") + e.Message);
					if (script != null)
						break;
				}
			}
			if (Game.QuitRequested)
				Console.WriteLine("host: the game quit (Application.Quit)");
			Game.Stop();
			return failures > 0 ? 1 : 0;
		}
	}
}
