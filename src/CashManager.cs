/*
 * Shows PlayerData's cash in a label, registers itself as PlayerData.cashman, and refreshes the
 * label through UpdateCash.
 */
using UnityEngine;

public class CashManager : MonoBehaviour {
	
	public PlayerData _playdata;
	public UILabel val;
	
	// Use this for initialization
	public void Start () 
	{
		_playdata = PlayerData.instance;
		_playdata.cashman = this;
		UpdateCash();
   	}

 	public void UpdateCash()
    {
	    // Fetches the singleton again if UpdateCash runs before Start has set it.
	    if (_playdata == null)
	    {
		    _playdata = PlayerData.instance;
	    }
	    val.text = _playdata.Cash.ToString();
    }
}
