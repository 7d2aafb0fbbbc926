/*
 * Hero variant of the unit HP bar. It collects the CS, life and gold counters from its children,
 * and its HP-related overrides do nothing.
 */
using UnityEngine;

public class HeroHpBarManager : UnitHpBarManager
{
	public CSCountManager CSCount_Man;
	public GoldCountManager	GoldCount_Man;
	
	public LifeManager Life_Man;
	
	public override void Init() 
	{
		myTransform = transform;
		
		game = ClGame.Instance();
		// GetComponentInChildren returns the first match, so each counter type should appear once
		// under this object.
		CSCount_Man   = GetComponentInChildren<CSCountManager>();
		Life_Man	  = GetComponentInChildren<LifeManager>();
		GoldCount_Man = GetComponentInChildren<GoldCountManager>();
		
		// setscalebyresolution
		ClHelper.SetScaleByResolution(myTransform, 0.016f, 0.016f, 0.016f, 0.016f, 0.015f);
	}
	
	/// <summary>
	/// Empty on purpose for this class: base HP bar calls on a hero change nothing here.
	/// </summary>
	public override void UpdateHpBar(float percent, bool reduce)
	{
	}
    
	public override void UpdateHpBarImmediate(float percent)
	{
	}
	
	public override void UpdateLevelText(int level, float atk, float speed, float def, float hp, float hpMax)
	{
	}
	
	public override void SetHPDesc(float hp, float hpMax)
	{
	}

	public override void SetHeroDesc(int level, float atk, float speed, float def)
	{	
			
	}
}
