/*
 * Animates a two-layer HP bar. The HP slider jumps to the new value while the damage slider trails
 * behind it on loss, or leads it on recovery. A coroutine then eases the trailing slider toward
 * the other. A white flash object can be shown for 0.2 seconds, and separator and HP line markers
 * are switched on according to the remaining percentage. Init must run before any update because
 * it finds the child sliders and the flash object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroHpBarProcess : MonoBehaviour {
	
	private const float heroHpBarMaxWidth = 77.0f;
	
	private UISlider hpBar;
	private Transform myTransform;

	private Transform white_effect;
	private bool beffect;
	private float beffect_deltatime;
	
	public float hpMax = 400.0f;
	
	private float beforeHpMax         = 0.0f;
	
	private UISlider damageBar;
	private Transform ReduceseparateGroupTransform;
	
	public int separateLineMax        = 25;
	private int beforeShowSeparateLine= 0;
	
	private List<GameObject> listSeparateLine = new List<GameObject>();
	private Transform RecoverseparateGroupTransform;
	private int beforeShowHPLine= 0;
	private List<GameObject> listHPLine = new List<GameObject>();

	private int hpDepth;
	public void Init() 
	{
		myTransform = transform;

		GameObject dBar         = myTransform.FindChild("Damage").gameObject;
		GameObject hBar         = myTransform.FindChild("HP").gameObject;
		white_effect			= myTransform.FindChild("whiteeffect");

		damageBar               = dBar.GetComponent<UISlider>();
		hpBar                   = hBar.GetComponent<UISlider>();
		
		// Both sliders start full.
		damageBar.sliderValue   = 1.0f;
		hpBar.sliderValue       = 1.0f;
		
		UISlicedSprite spr         = hpBar.GetComponentInChildren<UISlicedSprite>();
		hpDepth  = spr.depth;
		
		white_effect.gameObject.SetActiveRecursively(false);
	}
    
	public void Update() 
	{
		// The flash stays on until its 0.2 s countdown from OnEffect runs out.
		if(beffect == true)
		{
			if(beffect_deltatime>0)
			{
				beffect_deltatime -= Time.deltaTime;
			}
			else
			{
				white_effect.gameObject.SetActiveRecursively(false);
				beffect    = false;
			}
		}
	}
	
	public void UpdateHpBar(float percent, bool reduce)
	{
		// Stops any running ease so two coroutines never drive the sliders against each other.
		StopAllCoroutines();
		if(reduce == true)
		{
			StartCoroutine(HpBarReduceProcess(percent));
		}
		else
		{
			StartCoroutine(HpBarRecoverProcess(percent));
		}
	}
    
	public void UpdateHpBarImmediate(float percent)
	{
		damageBar.sliderValue = hpBar.sliderValue = percent;
	}

	private IEnumerator HpBarReduceProcess(float percent)
	{
		hpBar.sliderValue = percent;
		// If HP went up while reducing, the damage layer is raised so it never sits below the HP
		// layer.
		if(hpBar.sliderValue > damageBar.sliderValue)
		{
			damageBar.sliderValue = hpBar.sliderValue;
		}
		
		UpdateHpSeparateLine(percent);
		
		while(damageBar.sliderValue > hpBar.sliderValue)
		{
			// Each step removes the gap times Time.fixedDeltaTime, so the damage layer slows as it
			// nears the HP value; steps run every 0.02 s.
			damageBar.sliderValue -= ((damageBar.sliderValue - hpBar.sliderValue)*Time.fixedDeltaTime);
			yield return new WaitForSeconds(0.02f);
		}

		yield return null;
	}
	
	private IEnumerator HpBarRecoverProcess(float percent)
	{
		
		// On recovery the roles swap: the damage layer jumps to the new value and the HP layer
		// catches up.
		damageBar.sliderValue = percent;
		
		if(damageBar.sliderValue < hpBar.sliderValue)
		{
			hpBar.sliderValue = damageBar.sliderValue;
		}
		
		UpdateHpLine(percent);
		
		while(hpBar.sliderValue < damageBar.sliderValue)
		{
			// The gap is negative here, so subtracting it raises the HP layer toward the damage
			// layer.
			hpBar.sliderValue -= ((hpBar.sliderValue - damageBar.sliderValue)*Time.fixedDeltaTime);
			yield return new WaitForSeconds(0.02f);
		}

		yield return null;
	}
	
	public void OnEffect()
	{
		white_effect.gameObject.SetActiveRecursively(true);
		beffect = true;
		beffect_deltatime = 0.2f;
	}
	
	public void InitSeparateLine()
	{
	}
	
	
	private void UpdateHpSeparateLine(float percent)
	{
		// With 25 lines at 50% this gives 12 + 1 = 13 visible lines; the +1 keeps one line on
		// until HP is 0, and the cap handles 100%.
		int showCnt                    = (int)((float)listSeparateLine.Count * percent) +1;
		if(showCnt > listSeparateLine.Count)
		{	
			showCnt                    = listSeparateLine.Count;
		}
		
		// Skips the redraw when the visible count has not changed.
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
	
	public void InitHPLine()
	{
	}
	
	
	/// <summary>
	/// Same counting as UpdateHpSeparateLine, applied to the HP line list with its own last-shown
	/// count.
	/// </summary>
	private void UpdateHpLine(float percent)
	{
		int showCnt                    = (int)((float)listHPLine.Count * percent) +1;
		if(showCnt > listHPLine.Count)
		{	
			showCnt                    = listHPLine.Count;
		}
		
		if(beforeShowHPLine == showCnt)
			return;
		
		beforeShowHPLine = showCnt;
		
		foreach(GameObject li in listHPLine)
		{
			li.active = false;
		}
		
		for(int i=0; i<showCnt; i++)
		{
			listHPLine[i].active = true;
		}
	}
}
