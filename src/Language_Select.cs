/*
 * Language picker. Each choice stores the language in PlayerData and hides this panel. It then
 * opens the nickname input if the nickname is empty, or saves at once if one is already set.
 */
using UnityEngine;

public class Language_Select : MonoBehaviour {

	public PlayerData _playdata;
	
	// Use this for initialization
	public void Start () 
    {
    	_playdata = PlayerData.instance;
   	}
	
	private void Eng()
	{
		_playdata.Set_Language("English");
		gameObject.SetActiveRecursively(false);
		if(_playdata.nickname == string.Empty) _playdata._nickinput.gameObject.SetActiveRecursively(true);
		else _playdata.Save();
	}

    private void Kor()
	{
		_playdata.Set_Language("Korean");
		gameObject.SetActiveRecursively(false);
		if(_playdata.nickname == string.Empty) _playdata._nickinput.gameObject.SetActiveRecursively(true);
		else _playdata.Save();
	}	
	
}
