/*
 * Champion unit that gains experience, gold and last hits, and grows its stats as it levels.
 * GetEXP checks total experience against ClGlobal.levelEXPAccumTable and calls OnLevelUp once per
 * threshold crossed. LevelUpProcess then adds the per-level increments, recalculates stats and
 * refreshes the HP bar and level text. OnUpdate drains perReduceHP of HP once per whole second of
 * elapsed time.
 */
using UnityEngine;

public class ClChamp : Charactor{
	
	// material	
	public Material _default_default;
	public Material _default_damaged;
	
	
	
	public ClChamp()
	{
		HP = HPMax/2;
		SP = SPMax;
		
		this.lev = 1;
		this.exp = 0.0f;
		this.gold = 0.0f;
		this.cs = 0;
		
		this.drawHpBarXOffset = 27.0f;
		this.drawHpBarYOffset = 10.0f;		
		
		this.hpBarPrefabBaseName = "HeroHpBar_";		
	}
	
	#region Inherited function from Character
	
	public override void InitData ()
	{
		HP = HPMax/2;
		SP = SPMax;
		
		this.InitPathFinderData();
	}
	
	#endregion
	
	
	// sub
	public float HPUp;
	public float SPUp;
	public float ADUp;
	public float APUp;
	public float attackSpeedUp;
	public float HPRegenUp;
	public float SPRegenUp;
	public float armorUp;
	public float magicResistUp;
	
	// champ ai
	public bool stayBehindFrontLine;
	
	// champ avoid tower
	public float ConfidentThreshold;
	
	public bool noRespawnHero;
	public bool useSpawnDeathPosition;
	
	public float remainHP;
	
	// cs area
    public float giveGold = 100.0f;
    public int giveExp = 100;
	public float getGoldRatio;
	
	public int lev = 1;
	public int cs;
	public float exp;
	public float gold;
	
	public float perReduceHP;
	private int before_forPerReduceHP;
	private int after_forPerReduceHP;
	private float perTick;
	public void GetCS()
	{
		this.cs++;
		
		var heroHpManger = unitHpBarManager as HeroHpBarManager;
		heroHpManger.CSCount_Man.Update_CS();
	}
	
	public override void OnUpdate (float deltaTime)
	{
		base.OnUpdate(deltaTime);
		
		// Example: perTick 2.9 plus a deltaTime of 0.2 gives 3.1, so the truncated values 2 and 3
		// differ and HP drops by perReduceHP once.
		before_forPerReduceHP = (int)perTick;
		perTick += deltaTime;
		after_forPerReduceHP = (int)perTick;
		
		if(before_forPerReduceHP!=after_forPerReduceHP)
		{
			HP-=perReduceHP;
		}
	}
	
	public void GetGold(float recv_gold, Charactor giver)
	{
		// The bonus is a fraction of the amount received: 100 gold with getGoldRatio 0.25 becomes
		// 125, while a zero or negative ratio leaves it unchanged.
		if(getGoldRatio>0.0f)
		{
			recv_gold+=recv_gold*getGoldRatio;
		}
		
		this.gold+=recv_gold;
		
		if(this==game.currentControlUnit)
		{
           	var heroHpManager = game.currentControlUnit.unitHpBarManager as HeroHpBarManager;
			heroHpManager.GoldCount_Man.Update_Gold();
		}
	}

	
	
			
	public void GetEXP(float recv_EXP)
	{
		// exp is a running total that is never reset per level, so it is compared with cumulative
		// thresholds. Example: from level 1 with 0 exp, gaining 400 gives level 2 (400 ≥ 150),
		// then level 3 (400 ≥ 350), and stops at 400 < 600. The cap at 15 keeps the table index in
		// range.
		this.exp+=recv_EXP;
		
		while(this.lev<15)
		{
			if(this.exp<ClGlobal.levelEXPAccumTable[lev])
			{
				break;
			}
			
			OnLevelUp();
		}
	}

	public void OnLevelUp()
	{
		LevelUpProcess();

        controller.SendEvent(EEventType.EVT_LEVEL_UP, EventArgs.none);		
	}
	
	public void LevelUpProcess()
	{
		lev++;
		
		this.HPMax += HPUp;
        this.HP += HPUp;
        this.SPMax += SPUp;
        this.SP += SPUp;
        this.AD += ADUp;
        this.AP += APUp;
        this.attackSpeedRatio += attackSpeedUp;
        this.HPRegen += HPRegenUp;
        this.SPRegen += SPRegenUp;
        this.armor += armorUp;
        this.magicResist += magicResistUp;
		
		if(this==game.currentControlUnit)
		{
			// hp bar
			game.UpdateCurrentPlayerInfo();
			this.UpdateHpBar(this.HP/this.HPMax, false);
		}
		
		// calculate stat
		this.CalculateUnitStatData();
		
		// hp bar update
		if(this.unitHpBarManager)
		{
            this.unitHpBarManager.UpdateLevelText(this.lev, curAD, curAttackSpeedRatio, curArmor, HP, HPMax);
			
		}
	}
	
}
