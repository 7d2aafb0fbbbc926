/*
 * A two-button dialog that sends Confirm_Yes or Confirm_No to the target's object.
 */
using UnityEngine;

public class ConfirmforStart : MonoBehaviour {
	
	public Transform _target;
	
	public void YES()
	{
		_target.SendMessage("Confirm_Yes");
	}

	public void NO()
	{
		_target.SendMessage("Confirm_No");
	}
}
