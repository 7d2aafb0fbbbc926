using UnityEngine;

// A scene button: a click (OnClick, as NGUI sends it) sends functionName to target, as NGUI's button message does.
public class ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName);
	}
}
