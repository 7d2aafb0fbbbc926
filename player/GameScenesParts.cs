using UnityEngine;

// Hides its object at the end of its first frame, once the scripts on it have woken and started: the option panel is
// in the scene active, so that OptionManager.Awake sets the instance the units read, and it shows only when opened.
public class HideAfterStart : MonoBehaviour
{
	void LateUpdate()
	{
		Destroy(this);
		gameObject.SetActiveRecursively(false);
	}
}

// A placeholder effect's copy goes after a moment, as its particles would.
public class AutoDestruct : MonoBehaviour
{
	public float lifeTime = 1f;

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}

// A button that sends `functionName` to `target` with its own object, as NGUI's button message does for a receiver
// that takes one (the store's item slots).
public class SlotButton : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, gameObject);
	}
}
