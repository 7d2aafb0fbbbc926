/*
 * Holds the sound and vibration switches for the options panel. It loads them from PlayerData at
 * Start and shows each as ON or OFF, and ApplyOption writes them back and saves. Toggles only
 * change the flags and labels, and nothing is persisted until ApplyOption runs from Start, Resume
 * or Quit. Resume and Quit also restore the time scale that OptionButton set to 0.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {
	
	private static OptionManager _instance = null;
	
	public ClGame game	= null;
	
	public bool bBgm         	     = true;
	public bool bEffectSound		 = true;
	public bool bVibrate		     = false;
	
	private PlayerData _playdata	= null;
	
	public UILabel Bgmval;
	public UILabel EffectSoundval;
	public UILabel Reverseval;
	public UILabel Vibrateval;
	
	public static OptionManager instance
	{
		get {return _instance;}
	}
	
	
	public void Awake()
	{
		// The last Awake replaces any earlier instance.
		_instance	= this;
	}
	

	// Use this for initialization
	public void Start ()
	{
		game 	= ClGame.Instance();
		_playdata = PlayerData.instance;
		if(_playdata != null)
		{
			bBgm			= _playdata.bBgm;
			bEffectSound	= _playdata.bEffectSound;
			bVibrate		= _playdata.bVibrate;
		}
		Bgmval.text 	 = booltoString(bBgm);
		EffectSoundval.text 	 = booltoString(bEffectSound);
		Vibrateval.text 	 = booltoString(bVibrate);
		
		// Writes the loaded values straight back and saves them, even though nothing was changed
		// yet.
		ApplyOption();
	}
	
	public void Bgm()
	{
		bBgm = !bBgm;
		Bgmval.text = booltoString(bBgm);
	}
	
	public void EffectSound()
	{
		bEffectSound = !bEffectSound;
		EffectSoundval.text = booltoString(bEffectSound);
	}
	
	public void Vibrate()
	{
		bVibrate = !bVibrate;
		Vibrateval.text = booltoString(bVibrate);
	}
	
	public void ApplyOption()
	{
		if(_playdata != null)
		{
			_playdata.bBgm			= bBgm;
			_playdata.bEffectSound	= bEffectSound;
			_playdata.bVibrate		= bVibrate;
			
			_playdata.Save();
		}
	}
	
	public void Resume ()
	{
		Time.timeScale			  = 1.0f;
		ApplyOption();
		
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void Quit()
	{
		Time.timeScale			  = 1.0f;
		ApplyOption();
		
		_playdata.currentScene = "UIMain";
		// currentScene is updated before loading so the saved data names the scene being entered.
		Application.LoadLevel("UIMain");
	}
	
	public string booltoString(bool _check)
	{
		if(_check == true)
			return "ON";
		else
			return "OFF";
	}
}
