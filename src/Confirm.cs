/*
 * A confirmation dialog. Set fills the title and message labels with localized text, and the YES
 * and NO buttons send Confirm_Yes or Confirm_No to the target.
 */
using UnityEngine;

public class Confirm : MonoBehaviour {
	
	public UILabel _title;
	public UILabel _message;

	public Transform _target;
	
	public void Set(string title, string message)
	{
		// A label not wired in the inspector is looked up by the scene object name Title or
		// Message.
		if (_title == null)
		{
			_title = GameObject.Find("Title").GetComponent<UILabel>();
		}
		// A null or empty key clears the label instead of being localized.
		if (string.IsNullOrEmpty(title) == false)
		{
			_title.text = Localization.instance.Get(title);
		}
		else
		{
			_title.text = string.Empty;
		}
		
		if (_message == null)
		{
			_message = GameObject.Find("Message").GetComponent<UILabel>();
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
	
	public void YES()
	{
		_target.SendMessage("Confirm_Yes");
	}

	public void NO()
	{
		_target.SendMessage("Confirm_No");
	}
}
