/*
 * Base class for a unit's health bar. InitHpBarManager ties it to a Charactor, hides it and allows
 * showing after 0.1 seconds. Update then keeps it placed each frame. The virtual update and
 * description methods are empty here, for subclasses to fill. Champion bars sit at a fixed local
 * position, and other bars follow their unit on screen.
 */
using System;
using UnityEngine;

public class UnitHpBarManager : MonoBehaviour
{
	protected Transform myTransform;
	protected float heightOffset;
	private UiPositionHelper uiPositionHelper;
	public GameObject _unit;
	public ClGame game;
	public Charactor Charactor;
	private bool showUi;
	
	public virtual void Init()
	{
	}

	public virtual void UpdateHpBar(float percentt, bool reduce)
	{
	}

	public virtual void UpdateHpBarImmediate(float percent)
	{
	}

	public virtual void UpdateSpBar(float percent)
	{
	}

	public virtual void UpdateLevelText(int level, float atk, float speed, float def, float hp, float hpMax)
	{
	}

	public virtual void SetHPDesc(float hp, float hpMax)
	{
	}

	public virtual void SetHeroDesc(int level, float atk, float speed, float def)
	{
	}

	public void InitHpBarManager(Charactor unit)
	{
		this.Charactor = unit;
		// For champions, the object is treated as a HeroHpBarManager, and each of its three
		// counters is given the champion.
		if (unit.unitType == EUnitType.UT_CHAMP)
		{
            (this as HeroHpBarManager).CSCount_Man.currentchamp  = this.Charactor;
            (this as HeroHpBarManager).GoldCount_Man.currentchamp = this.Charactor;
            (this as HeroHpBarManager).Life_Man.currentchamp      = this.Charactor;
		}
		InitHeightOffsetByUnitType();
		_unit = unit.gameObject;
		uiPositionHelper = new UiPositionHelper(this.Charactor.gameObject, base.gameObject);
        // The bar stays hidden until ShowOn sets showUi 0.1 seconds later; Update does not move it
        // before then.
        HideUi();
		Invoke("ShowOn", 0.1f);
	}
    
	private void ShowOn()
	{
        showUi = true;
	}
	
	private void InitHeightOffsetByUnitType()
	{
		heightOffset = this.Charactor.unitHeight;
		// The bar floats 0.7 units above the unit's height.
		heightOffset += 0.7f;
	}
	
	private void Update()
	{
		if (!_unit)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		// Dead champions only hide their bar and keep the object; other units' bars are destroyed.
		if (Charactor.IsDead())
		{
			if (Charactor.unitType == EUnitType.UT_CHAMP)
			{
				HideUi();
			}
			else
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			return;
		}
        if (showUi)
        {
            if (Charactor.unitType == EUnitType.UT_CHAMP)
            {
                // 3:4 screens use a smaller left offset.
                if (ClHelper.Screen3by4())
                {
                    myTransform.localPosition = new Vector3(-0.3f, 0.8f, 0.0f);   
                }
                else
                {
                    myTransform.localPosition = new Vector3(-0.6f, 0.8f, 0.0f);
                }
            }
            else
            {
                this.ShowAndCalcCurrentPositionUi();
            }
        }
	}
	
	public void ShowAndCalcCurrentPositionUi()
	{
        if (Charactor.IsDead())
        {
            return;
        }
		Vector3 _3dpos = Charactor.transform.position;
		_3dpos.y += heightOffset;
		uiPositionHelper.UpdateUiPosition(_3dpos, ref myTransform);
	}
	
	public void HideUi()
	{
		// Hides by projecting a very distant point rather than deactivating, so Update keeps
		// running. Like every move, it does nothing while myTransform is null.
		uiPositionHelper.UpdateUiPosition(new Vector3(1000000f, 1000000f, -1000000f), ref myTransform);
	}
}
