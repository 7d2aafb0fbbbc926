// Stand-in for NGUI's UISlider (not NGUI's code): a bar whose value stays between 0 and 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
