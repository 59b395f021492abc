// The start: dotnet run --project host [-- SceneName]. Reads one command a line from standard input.
using System;
using System.IO;

static class Program
{
	static void Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.GetFullPath("player.prefs");
		var host = new GameHost(prefs, Console.WriteLine);
		host.Start(args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null) host.Command(line);
	}
}
