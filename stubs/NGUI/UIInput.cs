// Stand-in for NGUI's UIInput (not NGUI's code): a text field; the player types into `text`.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}
