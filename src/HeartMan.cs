/*
 * Shows the player's hearts as five icons plus a count label. On Start it takes the shared
 * PlayerData singleton and registers itself as that object's heartman, so code holding PlayerData
 * can reach it. UpdateHeart reads heart_count and the unlimite flag from PlayerData and sets each
 * icon to either the empty or the fill sprite name.
 */
using UnityEngine;

public class HeartMan : MonoBehaviour {

	/// <summary>
	/// Assigned from PlayerData.instance in Start; UpdateHeart reads it, so it must be set before
	/// UpdateHeart is called.
	/// </summary>
	public PlayerData				_playdata;

	public string					empty_iconname = string.Empty;
	public string					fill_iconname = string.Empty;

	public UISprite					heart1icon;
	public UISprite					heart2icon;
	public UISprite					heart3icon;
	public UISprite					heart4icon;
	public UISprite					heart5icon;

	public UILabel					heartcount;

	public void Start() {
		_playdata = PlayerData.instance;
		_playdata.heartman = this;
	}

	public void UpdateHeart() {
		// If any of the five icons is unassigned, the method does nothing at all.
		if(heart1icon != null && heart2icon != null && heart3icon != null && heart4icon != null && heart5icon != null) {

			// Unlimited mode shows every heart filled, whatever heart_count holds.
			if(_playdata.unlimite) {
				//Unlimite
				heart1icon.spriteName = fill_iconname;
				heart2icon.spriteName = fill_iconname;
				heart3icon.spriteName = fill_iconname;
				heart4icon.spriteName = fill_iconname;
				heart5icon.spriteName = fill_iconname;
			}
			else {
				// The first heart_count icons are filled and the rest emptied, e.g. 3 fills hearts
				// 1–3 and empties 4–5. Any value not matched by cases 0–4, e.g. 7, falls to
				// default and fills all five.
				switch(_playdata.heart_count) {
				case 0:
					heart1icon.spriteName = empty_iconname;
					heart2icon.spriteName = empty_iconname;
					heart3icon.spriteName = empty_iconname;
					heart4icon.spriteName = empty_iconname;
					heart5icon.spriteName = empty_iconname;
					break;
				case 1:
					heart1icon.spriteName = fill_iconname;
					heart2icon.spriteName = empty_iconname;
					heart3icon.spriteName = empty_iconname;
					heart4icon.spriteName = empty_iconname;
					heart5icon.spriteName = empty_iconname;
					break;
				case 2:
					heart1icon.spriteName = fill_iconname;
					heart2icon.spriteName = fill_iconname;
					heart3icon.spriteName = empty_iconname;
					heart4icon.spriteName = empty_iconname;
					heart5icon.spriteName = empty_iconname;
					break;
				case 3:
					heart1icon.spriteName = fill_iconname;
					heart2icon.spriteName = fill_iconname;
					heart3icon.spriteName = fill_iconname;
					heart4icon.spriteName = empty_iconname;
					heart5icon.spriteName = empty_iconname;
					break;
				case 4:
					heart1icon.spriteName = fill_iconname;
					heart2icon.spriteName = fill_iconname;
					heart3icon.spriteName = fill_iconname;
					heart4icon.spriteName = fill_iconname;
					heart5icon.spriteName = empty_iconname;
					break;
				default:
					heart1icon.spriteName = fill_iconname;
					heart2icon.spriteName = fill_iconname;
					heart3icon.spriteName = fill_iconname;
					heart4icon.spriteName = fill_iconname;
					heart5icon.spriteName = fill_iconname;
					break;
				}
			}
		}
	}

	/// <summary>
	/// The label shows the string exactly as passed in; no formatting happens here.
	/// </summary>
	public void UpdateCount(string str) {
		heartcount.text = str;
	}

}
