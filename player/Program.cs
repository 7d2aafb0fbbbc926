/*
 * Parses the flags, boots the host, then feeds each stdin line to Host.Do and prints any non-empty
 * reply until input ends or the engine requests a quit.
 */
using System;
using UnityEngine;

// Runs the game: `dotnet run --project player -- [--data DIR] [--server-version V] [--editor] [--log]` (Debug.Log lines to stderr), then one command a line.
public static class Program
{
	public static int Main(string[] args)
	{
		string data = null;
		string version = null;
		bool editor = false;
		// Steps by two over flag-value pairs; --log and --editor take no value, so they decrement
		// i for a net step of one.
		for (int i = 0; i < args.Length; i += 2)
		{
			if (args[i] == "--log")
			{
				Engine.onLog = m => Console.Error.WriteLine("log: " + m);
				i--;
			}
			else if (args[i] == "--editor")
			{
				editor = true;
				i--;
			}
			else if (i + 1 < args.Length && args[i] == "--data")
			{
				data = args[i + 1];
			}
			else if (i + 1 < args.Length && args[i] == "--server-version")
			{
				version = args[i + 1];
			}
			else
			{
				// Reached by an unknown flag, or by --data or --server-version with nothing after
				// it.
				Console.Error.WriteLine("usage: Player [--data DIR] [--server-version V] [--editor] [--log]");
				return 2;
			}
		}
		Host.Boot(data, version, editor);
		Console.WriteLine("scene " + Application.loadedLevelName + " (commands: wait send click type tap tapat drag wheel show units shift quit)");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string r = Host.Do(line);
			if (r.Length > 0)
			{
				Console.WriteLine(r);
			}
		}
		Console.WriteLine("the application quit");
		return 0;
	}
}
