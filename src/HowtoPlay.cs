/*
 * Runs a paged tutorial in which each serialized page supplies an atlas sprite, a localization key
 * for the text, and positions for the finger and highlight markers. Enabling the object marks the
 * tutorial as seen in PlayerData and resets to page zero. Prev and Next wrap around the page array
 * and call Rebuild to apply the current page.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HowtoPlay : MonoBehaviour {

	[System.Serializable]
	public class HowtoPlayPage {
		public UIAtlas					atlas;

		public string					spriteName;
		public string					key;

		public Vector3					HightLightPos;
		public Vector3					HightLightScale;
		
		public Vector3					FingerPos;
	}

	public MainUI					_main;

	public HowtoPlayPage[]			_pages;
	private int						_currentPage;

	public UISprite					_image;
	public UILabel					_desc;
	
	public Highlight				_highlight;
	public Finger					_finger;

	private void OnEnable() {
		if(PlayerData.instance != null) {
			PlayerData.instance.see_firsthowtoplay = true;
		}
		_currentPage = 0;
		Rebuild();
	}

	private void Rebuild() {
		// With no pages, the image and text are cleared and the finger goes to the origin, while
		// the highlight keeps its last position.
		if(_pages != null && _pages.Length > 0) {
			_image.atlas = _pages[_currentPage].atlas;
			_image.spriteName = _pages[_currentPage].spriteName;

			DescUpdate(Localization.instance.Get(_pages[_currentPage].key));

			_finger.Set_LocalPos(_pages[_currentPage].FingerPos);
			_highlight.Set_LocalPos(_pages[_currentPage].HightLightPos);
			_highlight.Set_LocalScale(_pages[_currentPage].HightLightScale);
		}
		else {
			_image.atlas = null;

			_desc.text = string.Empty;
			
			_finger.Set_LocalPos(new Vector3(0,0,0));
		}
	}

	public void DescUpdate(string tempstr) {
		_desc.text = tempstr;
	}

	/// <summary>
	/// Wraps around, e.g. with 4 pages, going back from page 0 lands on page 3.
	/// </summary>
	public void Prev() {
		_currentPage --;
		if (_currentPage < 0) {
			_currentPage = _pages.Length-1;
		}
		Rebuild();
	}

	public void Next() {
		_currentPage++;
		if (_currentPage >= _pages.Length) {
			_currentPage = 0;
		}
		Rebuild();
	}

	public void BACK() {
		_main.OnAllHide();
		_main.OnMenu();
	}
}
