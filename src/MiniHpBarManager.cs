/*
 * Small HP bar over a unit. The slider shows the HP percentage, the sprite and tint are set per
 * team, and separator lines are built from the max HP. The bar can also be narrowed for units with
 * low max HP. Init must run first to cache the transform, slider and bar sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniHpBarManager : UnitHpBarManager
{
	private const float heroHpBarMaxWidth = 77.0f;
	
	private UISlider uiSlider;
	private UISprite hpBarSprite;
	
	public float hpMax = 400.0f;
	
	private Transform separateGroupTransform;
	private float beforeHpMax         = 0.0f;
	
	public int separateLineMax        = 40;
	private int hpDepth;
	private int beforeShowSeparateLine= 0;
	
	private List<GameObject> listSeparateLine = new List<GameObject>();
	
	public float LineMin			  = 200.0f;
	
	public float baseSeparateGap	  = 100.0f;
	
	public override void Init() 
	{
		myTransform = transform;
		
		game = ClGame.Instance();
		uiSlider = GetComponent<UISlider>();

		hpBarSprite = myTransform.FindChild("HpBar").GetComponent<UISprite>();
		
		ClHelper.SetScaleByResolution(myTransform, 0.007f, 0.006f, 0.005f, 0.004f, 0.003f);
	}
	
	public override void UpdateHpBar(float percent, bool reduce)
	{	
		// Negative percentages are ignored and leave the bar unchanged.
		if(percent >= 0.0f)
		{
			uiSlider.sliderValue = percent;
		}
	}
	
	public void ApplyRedTeamHpBar()
	{
		hpBarSprite.spriteName = "square";
		hpBarSprite.color = new Color (0.8235f, 0.388235f, 0.5f, 1.0f); 
	}
	
	public void ApplyBlueTeamHpBar()
	{
		hpBarSprite.spriteName = "green_gauge";
		hpBarSprite.color = new Color (1.0f, 1.0f, 1.0f, 1.0f); 
	}
	
	public void SetHpMax(int _hpMax)
	{
		hpMax = _hpMax;
	}
	
	public void InitSeparateLine()
	{
		// Rebuilds only when hpMax changed since the last build.
		if(beforeHpMax == hpMax)
			return;
		
		beforeHpMax = hpMax;
		
		
		listSeparateLine.Clear();
		
		foreach(Transform childs in separateGroupTransform)
		GameObject.Destroy(childs.gameObject);
		
		// One segment per baseSeparateGap HP: hpMax 400 with gap 100 gives 4 segments, 19.25 units
		// wide, and lines at x = 19.25, 38.5 and 57.75.
		int sepCnt = (int)(hpMax/baseSeparateGap);
		
		
		float integerWidth = (float)heroHpBarMaxWidth/(float)sepCnt;
		for(int i=1; i<sepCnt; i++)
		{
			GameObject li                    = (GameObject)(Object.Instantiate(Resources.Load("SeparateLine")));
			
			UISprite spr         = li.GetComponent<UISprite>();
			// Drawn one depth above the stored HP depth so lines sit on top of the bar.
			spr.depth = hpDepth + 1;
			
			Transform litr                   = li.transform;
			litr.parent                      = separateGroupTransform;
			litr.localScale                  = new Vector3(1.0f, 6.0f, 1.0f);
			litr.localPosition               = new Vector3(integerWidth*i, 0.0f, -1.0f);

			listSeparateLine.Add(li);
		}
		
		// Just under 1.0, so 3 lines give (int)2.9999997 + 1 = 3 and all are shown.
		UpdateHpSeparateLine(0.9999999f);
	}
	
	private void UpdateHpSeparateLine(float percent)
	{
		int showCnt = (int)((float)listSeparateLine.Count * percent) +1;
		
		if(showCnt > listSeparateLine.Count)
		{	
			showCnt = listSeparateLine.Count;
		}
		
		if(beforeShowSeparateLine == showCnt)
			return;
		
		beforeShowSeparateLine = showCnt;
		
		
		foreach(GameObject li in listSeparateLine)
		{
			li.active = false;
		}
		
		for(int i=0; i<showCnt; i++)
		{
			listSeparateLine[i].active = true;
		}
	}
	
	public void UpdateMiniBarScaleByHpMax(float _hpMax)
	{
		float defaultX = myTransform.localScale.x;
		// Scale follows hpMax relative to LineMin: hpMax 100 with LineMin 200 halves x. The scale
		// only shrinks, and y and z take the previous x.
		float modifyX  = defaultX * (_hpMax / LineMin); 
		
		if(modifyX < defaultX)
			myTransform.localScale = new Vector3(modifyX, defaultX, defaultX);
	}
}
