// Stand-in for the Unity engine's Application, AsyncOperation, Screen, Time, Debug, PlayerPrefs and Handheld
// (not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		static string persistentPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Settable in the stand-in.</summary>
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');

		/// <summary>Settable in the stand-in; PlayerPrefs keeps its file here.</summary>
		public static string persistentDataPath
		{
			get { return persistentPath; }
			set { persistentPath = value; }
		}

		public static bool runInBackground { get; set; }

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.RequestLoadAsync(name);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 960 by 640 that the stub's caller may set, unlike Unity, which reports the real
		/// screen size.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public static class Time
	{
		static bool smoothSet;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		/// <summary>One FixedUpdate per frame: the frame's step.</summary>
		public static float fixedDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			fixedDeltaTime = dt;
			smoothDeltaTime = smoothSet ? smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f : deltaTime;
			smoothSet = true;
		}

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			smoothDeltaTime = 0;
			fixedDeltaTime = 0;
			smoothSet = false;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// Warnings and errors go out as plain logs in this stub, unlike Unity, which keeps a
		/// separate log type for each.
		/// </summary>
		public static void LogWarning(object message)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log(message);
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// Only logs a line in this stub, unlike Unity, which vibrates the device.
		/// </summary>
		public static void Vibrate()
		{
			Debug.Log("Handheld.Vibrate");
		}
	}

	/// <summary>Kept in "playerprefs.txt" under Application.persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = new Dictionary<string, object>();
					loadedFrom = path;
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
							{
								continue;
							}
							string key = Unescape(parts[1]);
							string v = Unescape(parts[2]);
							if (parts[0] == "i")
							{
								values[key] = int.Parse(v, CultureInfo.InvariantCulture);
							}
							else if (parts[0] == "f")
							{
								values[key] = float.Parse(v, CultureInfo.InvariantCulture);
							}
							else
							{
								values[key] = v;
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Forget()
		{
			values = null;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		/// <summary>
		/// Rewrites the whole file on every set in this stub, unlike Unity, which writes to disk
		/// only on Save or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
