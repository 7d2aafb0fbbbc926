/*
 * Finds the child "EXP" slider at Start and pushes the percent field into it. Callers set percent,
 * then call Update_EXP.
 */
using UnityEngine;

public class EXPManager : MonoBehaviour {
	
	private ClGame game	= null;
	
	public Charactor currentchamp	= null;
	
	public UISlider exp_slider;
	
	public float percent;
	
	// Use this for initialization
	public void Start ()
	{
		game = ClGame.Instance();
		
		GameObject obj = transform.FindChild("EXP").gameObject;
		exp_slider = obj.GetComponent<UISlider>();
		percent = 0;
		// Shows an empty bar right away, since percent was just set to 0.
		Update_EXP();
	}
	
	
	public void Update_EXP () {
		exp_slider.sliderValue = percent;
	}
}
