/*
 * Shows PlayerData's nickname in a label and registers itself as PlayerData.nickman;
 * NickName_input calls UpdateNick once a nickname is accepted.
 */
using UnityEngine;

public class NickNameMan : MonoBehaviour 
{
	public PlayerData _playdata;
	
	public UILabel nickname;
	
	// Use this for initialization
	public void Start () 
	{
		_playdata = PlayerData.instance;
		_playdata.nickman = this;
		UpdateNick();
   	}

    public void UpdateNick()
    {
	    if (_playdata == null)
	    {
		    _playdata = PlayerData.instance;
	    }
	    nickname.text = _playdata.nickname;
    }	
}
