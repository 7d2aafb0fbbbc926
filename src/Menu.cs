/*
 * Each menu button hides every screen through MainUI and then opens the chosen one.
 */
using UnityEngine;

public class Menu : MonoBehaviour {	

	public MainUI		_main;

	public void HowtoPlay() {
		_main.OnAllHide();
		_main.OnHowToPlay();
	}

	public void Store() {
		_main.OnAllHide();
		_main.OnStore();
	}

	public void Hall() {
		_main.OnAllHide();
		_main.OnHALL();
	}
}
