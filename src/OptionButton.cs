/*
 * Clicking opens the options panel and freezes game time; OptionManager.Resume and Quit set the
 * time scale back to 1.
 */
using UnityEngine;

public class OptionButton : MonoBehaviour {
	
	private ClGame game	= null;
	
	public OptionManager OptionMan;
	
	public void OnClick ()
	{
		OptionMan.gameObject.SetActiveRecursively(true);
		Time.timeScale	= 0.0f;
	}
}
