/*
 * Version warning popup. Set shows a localized title and message, clearing a label when its key is
 * empty, and Close quits the application instead of hiding the popup.
 */
using UnityEngine;

public class WarringVer : MonoBehaviour {

	public UILabel _title;
	public UILabel _message;
	
	public void Set(string title, string message)
	{
		if (string.IsNullOrEmpty(title) == false)
		{
			_title.text = Localization.instance.Get(title);
		}
		else
		{
			_title.text = string.Empty;
		}
		
		if (string.IsNullOrEmpty(message) == false)
		{
			_message.text = Localization.instance.Get(message);
		}
		else
		{
			_message.text = string.Empty;
		}
	}	
	
    public void Close()
	{
		Application.Quit();
	}
}
