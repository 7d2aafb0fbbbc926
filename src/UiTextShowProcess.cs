/*
 * Shows floating text such as damage, XP or gold. ShowText sets the label's text and size for
 * uiTextType, anchors it above a 3D object and starts ShowProcess. ShowProcess raises the label,
 * fades it in if useFadeInOut is set, fades it out and then destroys the object. The position is
 * recomputed through UiPositionHelper at each step, so the text follows a moving target.
 */
using System;
using UnityEngine;

public class UiTextShowProcess : MonoBehaviour
{
	public GameObject _3dObject;
	public UITEXTTYPE uiTextType;
	private UiPositionHelper uiPositionHelper;
	private UILabel uiLabel;
	private Transform myTransform;
	public float moveUpSpeed = 10f;
	public float alphaSpeed = 1f;
	public bool useFadeInOut;
	public float alphaDelayTime;
	
	private void Start()
	{
		Init(_3dObject);
	}
	
	public void Init(GameObject obj)
	{
		myTransform = transform;
		_3dObject = obj;
		if (_3dObject == null)
		{
			// Without a given object, it falls back to the scene object named "Champ".
			_3dObject = GameObject.Find("Champ");
		}
		uiPositionHelper = new UiPositionHelper(_3dObject, gameObject);
		uiLabel = GetComponent<UILabel>();
	}
	
	public void ShowText(int num)
	{
		// A value of zero shows nothing and destroys this text.
		if (num == 0)
		{
			UnityEngine.Object.Destroy(gameObject, 0.01f);
			return;
		}
		// Stops any running animation so a second ShowText restarts it instead of running two at
		// once.
		StopAllCoroutines();
		Vector3 _3dPos = Get3dobjectPosition();
		UpdateUiTextPos(_3dPos);
		SetTextAndLocalScaleByUiTextType(num);
		StartCoroutine(ShowProcess());
	}
	
	public void SetText(string text)
	{
		uiLabel.text = text;
	}
	
	private void SetTextAndLocalScaleByUiTextType(int num)
	{
		ClGame game = ClGame.Instance();
		// Each type picks its own label format and five scale values. These go to ClGame when a
		// game instance exists and to ClHelper otherwise. LEVELUP and STAGETITLE keep the label's
		// existing text.
		if (uiTextType == UITEXTTYPE.DAMAGE || uiTextType == UITEXTTYPE.RECOVERHP)
		{
			uiLabel.text = num.ToString();
			if (game)
			{
				game.SetScaleByResolution(myTransform, 70, 35, 29, 24.5f, 24);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 70, 35, 29, 24.5f, 24);
			}
		}
		else if (uiTextType == UITEXTTYPE.XP)
		{
			uiLabel.text = "+" + num.ToString() + " xp";
			if (game)
			{
				game.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
		}
		else if (uiTextType == UITEXTTYPE.GOLD)
		{
			uiLabel.text = "+" + num.ToString() + " g";
			if (game)
			{
				game.SetScaleByResolution(myTransform, 76, 38, 32.3f, 26.6f, 26);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 76, 38, 32.3f, 26.6f, 26);
			}
		}
		else if (uiTextType == UITEXTTYPE.LEVELUP)
		{
			if (game)
			{
				game.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
		}
		else if (uiTextType == UITEXTTYPE.STAGETITLE)
		{
			if (game)
			{
				game.SetScaleByResolution(myTransform, 50, 45, 38, 38, 37);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 50, 45, 38, 38, 37);
			}
		}
		else if (uiTextType == UITEXTTYPE.STACK)
		{
			uiLabel.text = num + " Stack";
			if (game)
			{
				game.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
		}
		else if (uiTextType == UITEXTTYPE.SECOND)
		{
			uiLabel.text = num + " Sec";
			if (game)
			{
				game.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
			else
			{
				ClHelper.SetScaleByResolution(myTransform, 96, 48, 40.8f, 33.6f, 33);
			}
		}
		else if (uiTextType == UITEXTTYPE.MISS)
		{
			// MISS also keeps its text and is scaled only when a game instance exists.
			if (game)
			{
				game.SetScaleByResolution(myTransform, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f);
			}
		}
		else if (game)
		{
			game.SetScaleByResolution(myTransform, 84, 42, 35.7f, 29.4f, 29f);
		}
		else
		{
			ClHelper.SetScaleByResolution(myTransform, 70, 35, 29, 24.5f, 24);
		}
	}
	
	private System.Collections.IEnumerator ShowProcess()
	{
		yield return null;
		float alphaDelayDeltaTime = 0f;
		float offset = 0f;
		// This snapshot serves as the anchor if the 3D object is destroyed during the animation.
		Vector3 _3dBackUppos = Get3dobjectPosition();
		if (useFadeInOut)
		{
			uiLabel.alpha = 0f;
			while (uiLabel.alpha < 1f)
			{
				Vector3 _3dpos = _3dBackUppos;
				if (_3dObject)
				{
					_3dpos = Get3dobjectPosition();
				}
				// Re-anchors first and then adds the growing offset, so the label sits offset
				// units above its target; e.g. moveUpSpeed 10 with 0.02 s steps adds 0.2 per step.
				// STAGETITLE skips the re-anchor, so its offsets stack onto the already moved
				// position.
				UpdateUiTextPos(_3dpos);
				offset += moveUpSpeed * Time.smoothDeltaTime;
				Vector3 pos = myTransform.localPosition;
				pos.y += offset;
				myTransform.localPosition = pos;
				// Alpha starts changing only after alphaDelayTime seconds have been counted.
				if (alphaDelayDeltaTime > alphaDelayTime)
				{
					uiLabel.alpha += alphaSpeed * Time.smoothDeltaTime;
				}
				else
				{
					alphaDelayDeltaTime += Time.smoothDeltaTime;
				}
				yield return new WaitForSeconds(0.005f);
			}
			// Holds the text fully visible for half a second before fading out.
			yield return new WaitForSeconds(0.5f);
		}
		// Without fade-in the label starts fully opaque, and the delay counter restarts for the
		// fade-out.
		uiLabel.alpha = 1f;
		alphaDelayDeltaTime = 0f;
		while (uiLabel.alpha > 0f)
		{
			Vector3 _3dpos = _3dBackUppos;
			if (_3dObject)
			{
				_3dpos = Get3dobjectPosition();
			}
			UpdateUiTextPos(_3dpos);
			offset += moveUpSpeed * Time.smoothDeltaTime;
			Vector3 pos = myTransform.localPosition;
			pos.y += offset;
			myTransform.localPosition = pos;
			if (alphaDelayDeltaTime > alphaDelayTime)
			{
				uiLabel.alpha -= alphaSpeed * Time.smoothDeltaTime;
			}
			else
			{
				alphaDelayDeltaTime += Time.smoothDeltaTime;
			}
			yield return new WaitForSeconds(0.005f);
		}
		UnityEngine.Object.Destroy(gameObject);
	}
	
	private Vector3 Get3dobjectPosition()
	{
		Charactor unitComponent = _3dObject.GetComponent<Charactor>();
		Vector3 _3dpos = Vector3.zero;
		if (unitComponent)
		{
			_3dpos = unitComponent.transform.position;
			// Characters get their unitHeight added; other objects are raised by 1 unit.
			_3dpos.y += unitComponent.unitHeight;
		}
		else
		{
			_3dpos = _3dObject.transform.position;
			_3dpos.y += 1;
		}
		return _3dpos;
	}
	
	private void UpdateUiTextPos(Vector3 pos)
	{
		// STAGETITLE is never moved onto the target.
		if (uiTextType != UITEXTTYPE.STAGETITLE)
		{
			uiPositionHelper.UpdateUiPosition(pos, ref myTransform);
		}
	}
}
