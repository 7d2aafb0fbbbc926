// Stand-in for the iTween tweening library (not iTween's code): ScaleTo adds a component that scales the object to
// "scale" over "time" seconds with the "easetype" curve, then sends the "oncomplete" message and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutBack
	}

	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	EaseType ease = EaseType.linear;
	string oncomplete;

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = args.Contains("scale") ? (Vector3)args["scale"] : tween.from;
		tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = (duration > 0f) ? Mathf.Clamp01(elapsed / duration) : 1f;
		transform.localScale = from + (to - from) * Ease(t);
		if (t < 1f)
		{
			return;
		}
		Destroy(this);
		if (!string.IsNullOrEmpty(oncomplete))
		{
			gameObject.SendMessage(oncomplete);
		}
	}

	float Ease(float t)
	{
		if (ease == EaseType.easeOutBack)
		{
			const float s = 1.70158f;
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		}
		return t;
	}
}
