using UnityEngine;

/// <summary>
/// The player's saved data, kept across scenes on the "PlayerData" object. A second copy (the
/// menu scene loaded again) hands its scene links to the kept one and destroys itself.
/// </summary>
public class PlayerData : MonoBehaviour
{
	public const string ClientVersion = "1.0.0";

	public static PlayerData instance = null;

	// set by the scene
	public WarringVer warringverPage;
	public NickName_input _nickinput;

	// displays that register themselves
	[System.NonSerialized] public NickNameMan nickman;
	[System.NonSerialized] public CashManager cashman;
	private HeartMan _heartman;

	// saved
	public string nickname = string.Empty;
	public int heart_count = 5;
	public bool unlimite;
	public int Cash;
	public bool see_firsthowtoplay;
	public bool bBgm = true;
	public bool bEffectSound = true;
	public bool bVibrate;
	public string language = "English";
	public string lastgametime = string.Empty;
	public int lastgameCS;

	// this run only
	public string currentScene = "UIMain";
	public string verNum = ClientVersion;
	public EUnitID selecthero = EUnitID.UIDC_NONE;
	public bool alreadyhave_startingpotion;
	public int ingame_potioncount;
	public string AndroidStoreID = string.Empty;
	public bool googlestoreKitCallbackSetDone;
	public bool _freeStore;

	/// <summary>
	/// HeartMan sets itself here when it starts; the hearts are shown at once.
	/// </summary>
	public HeartMan heartman
	{
		get { return _heartman; }
		set
		{
			_heartman = value;
			UpdateHeartMan();
		}
	}

	public string now
	{
		get { return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			instance.warringverPage = warringverPage;
			instance._nickinput = _nickinput;
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}

	public void Save()
	{
		PlayerPrefs.SetString("nickname", nickname);
		PlayerPrefs.SetInt("heart_count", heart_count);
		PlayerPrefs.SetInt("unlimite", unlimite ? 1 : 0);
		PlayerPrefs.SetInt("Cash", Cash);
		PlayerPrefs.SetInt("see_firsthowtoplay", see_firsthowtoplay ? 1 : 0);
		PlayerPrefs.SetInt("bBgm", bBgm ? 1 : 0);
		PlayerPrefs.SetInt("bEffectSound", bEffectSound ? 1 : 0);
		PlayerPrefs.SetInt("bVibrate", bVibrate ? 1 : 0);
		PlayerPrefs.SetString("language", language);
		PlayerPrefs.SetString("lastgametime", lastgametime);
		PlayerPrefs.SetInt("lastgameCS", lastgameCS);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads what Save wrote (a new player gets the defaults), refreshes the displays that are
	/// there and applies the language.
	/// </summary>
	public void Load()
	{
		nickname = PlayerPrefs.GetString("nickname", string.Empty);
		heart_count = PlayerPrefs.GetInt("heart_count", 5);
		unlimite = PlayerPrefs.GetInt("unlimite", 0) == 1;
		Cash = PlayerPrefs.GetInt("Cash", 0);
		see_firsthowtoplay = PlayerPrefs.GetInt("see_firsthowtoplay", 0) == 1;
		bBgm = PlayerPrefs.GetInt("bBgm", 1) == 1;
		bEffectSound = PlayerPrefs.GetInt("bEffectSound", 1) == 1;
		bVibrate = PlayerPrefs.GetInt("bVibrate", 0) == 1;
		language = PlayerPrefs.GetString("language", "English");
		lastgametime = PlayerPrefs.GetString("lastgametime", string.Empty);
		lastgameCS = PlayerPrefs.GetInt("lastgameCS", 0);

		if (nickman != null)
		{
			nickman.UpdateNick();
		}
		UpdateHeartMan();
		if (cashman != null)
		{
			cashman.UpdateCash();
		}
		Localization.instance.currentLanguage = language;
	}

	public void Use_Heart()
	{
		if (heart_count > 0)
		{
			heart_count--;
		}
		UpdateHeartMan();
	}

	public void Recharge_Heart(int count)
	{
		heart_count += count;
		UpdateHeartMan();
	}

	public void Set_Language(string name)
	{
		language = name;
		Localization.instance.currentLanguage = name;
	}

	private void UpdateHeartMan()
	{
		if (_heartman != null)
		{
			_heartman.UpdateHeart();
			_heartman.UpdateCount(heart_count.ToString());
		}
	}
}
