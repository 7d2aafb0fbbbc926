/*
 * Blinks the attached UISprite by flipping its alpha between 0 and 1 each time the running time
 * crosses a whole second. Callers place and size it through its transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Highlight : MonoBehaviour {

	private UISprite highlight;

	private float Alpha_deltatime;
	private bool bhide;

	// Use this for initialization
	private void Start () {
		highlight = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	private void Update () {
		// Comparing integer parts before and after adding deltaTime detects a whole-second
		// crossing, e.g. 0.98 + 0.05 = 1.03 flips, 1.03 + 0.05 does not.
		int prevAlpha_deltatime = (int)Alpha_deltatime;
		Alpha_deltatime += Time.deltaTime;
		int nextAlpha_deltatime = (int)Alpha_deltatime;

		if(prevAlpha_deltatime != nextAlpha_deltatime) {

			if(bhide) {
				bhide = false;
				highlight.alpha = 1.0f;
			}
			else {
				bhide = true;
				highlight.alpha = 0.0f;
			}
		}
	}

	public void Set_LocalPos(Vector3 Pos) {
		transform.localPosition = Pos;
	}

	public void Set_LocalScale(Vector3 Size) {
		transform.localScale = Size;
	}
}
