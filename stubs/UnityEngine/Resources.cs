// Stand-in for the Unity engine's Resources and TextAsset (not Unity's code): assets the host registers, text files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The registered asset, else a TextAsset from Resources/&lt;path&gt;.txt beside the program, else null.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset) && asset)
			{
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset text = new TextAsset(File.ReadAllText(file));
			text.name = Path.GetFileName(path);
			assets[path] = text;
			return text;
		}

		/// <summary>Stand-in API: registers an asset for Load(path); a GameObject becomes an asset (never runs).</summary>
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				go.assetRoot = true;
			}
			assets[path] = asset;
		}

		/// <summary>Stand-in API: a new asset root GameObject registered for Load(path). Objects parented under
		/// it are assets too.</summary>
		public static GameObject Prefab(string path, string name)
		{
			GameObject go = new GameObject(name);
			go.assetRoot = true;
			assets[path] = go;
			return go;
		}

		internal static void Clear()
		{
			assets.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		/// <summary>Stand-in API: a text asset with that content.</summary>
		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}
}
