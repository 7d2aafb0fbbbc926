using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the player like a user: a fresh data folder per boot, typed commands, and looks at the scene.
public static class Play
{
	static string dir;

	// A fresh data folder (the last one is removed); `saved` runs with PlayerPrefs pointed at the new folder before the scene loads (a returning player's data).
	public static void Boot(string serverVersion = null, Action saved = null)
	{
		if (dir != null && Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
		dir = Path.Combine(Path.GetTempPath(), "lasthit-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		if (saved != null)
		{
			saved();
		}
		Host.Boot(dir, serverVersion);
	}

	// Runs the commands; a script error or an unreceived message fails the test.
	public static string Do(params string[] commands)
	{
		string output = string.Join("\n", commands.Select(Host.Do));
		Assert.False(output.Contains("error:"), output);
		return output;
	}

	public static T Get<T>(string path) where T : Component
	{
		return Host.Find(path).GetComponent<T>();
	}

	public static string Text(string path)
	{
		return Get<UILabel>(path).text;
	}

	public static bool Shown(string path)
	{
		return Host.Find(path).activeInHierarchy;
	}
}
