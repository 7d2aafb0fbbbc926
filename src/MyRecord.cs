/*
 * Shows the player's own record. Update_MyRecord fills in the nickname, blanks the stats, shows a
 * waiting message and asks NetworkManager for this player's info. Update_MyWeeklyCsRecord then
 * fills the labels from the values passed in.
 */
using UnityEngine;

public class MyRecord : MonoBehaviour {

	public PlayerData		_playdata;

	public UILabel			mynickname;
	public UILabel			myAVG;
	public UILabel			myTOP;

	public UISprite			myWEEKLYhero;
	public UILabel			myWEEKLYrank;

	public UILabel			myWEEKLYcs;
	public UILabel			myWEEKLYtime;

	public void Start() {
		_playdata = PlayerData.instance;
	}

	public void Update_MyRecord() {
		_playdata = PlayerData.instance;

		mynickname.text = _playdata.nickname;
		
		myAVG.text = string.Empty;
		myTOP.text = string.Empty;
		myWEEKLYhero.alpha = 0.0f;
		myWEEKLYcs.text = string.Format(string.Empty);
		myWEEKLYrank.text = Localization.instance.Get("wait_for_server");
		myWEEKLYtime.text = string.Format(string.Empty);

		NetworkManager.instance.Rec_MyPlayerInfobyNickname(_playdata.nickname);
	}

	public void Update_MyWeeklyCsRecord(int weekrank, int weekhero, int weekcs, int weektime, int topcs, int totalcs, int playcount) {

		if(playcount > 0) {
			// The average is a float division, e.g. 25 total over 2 plays gives "12.5 CS". A play
			// count of zero shows "0 CS" instead.
			myAVG.text = string.Format("{0} CS", (float)totalcs / playcount);
		}
		else {
			myAVG.text = "0 CS";
		}

		myTOP.text = string.Format("{0} CS", topcs);

		myWEEKLYhero.alpha = 1.0f;
		// The hero number is cast to HeroID, and the enum name becomes the sprite name.
		myWEEKLYhero.spriteName = ((HeroID)weekhero).ToString();
		
		myWEEKLYcs.text = string.Format("{0} CS", weekcs);
		myWEEKLYrank.text = string.Format("{0}", weekrank);
		// Seconds become minutes and zero-padded seconds, e.g. 125 gives "2:05".
		myWEEKLYtime.text = string.Format("{0}:{1:00}", weektime/60, weektime%60);
	}
}
