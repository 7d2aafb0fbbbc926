// Stand-in for NGUI's Localization (not NGUI's code): the current language's `key = value` table, loaded from the
// TextAsset of that name through Resources.Load when currentLanguage is set; Get gives the key itself when missing.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				foreach (Localization l in Engine.Live<Localization>())
				{
					mInstance = l;
					break;
				}
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	string mLanguage = string.Empty;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDictionary.Clear();
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value) as TextAsset;
			if (asset == null)
			{
				return;
			}
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("//"))
				{
					continue;
				}
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		string val;
		return (key != null && mDictionary.TryGetValue(key, out val)) ? val : key;
	}
}
