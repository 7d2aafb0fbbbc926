/*
 * Turret unit that sets up its projectile name, unit type, layer and tag by team, and leaves
 * per-frame work to Charactor.
 */
using UnityEngine;

public class ClTurret : Charactor
{
    protected bool useSelectionCircle = true;
    public bool not_attackmode;
    public LineRenderer[] line_target;

    //ProjectileAttack
    public string projectileName;
    public Vector3 fireOffset;
    private GameObject lineObj;
    //Turet AttackTime
    public bool TurretcanAttack;
    public float attackDelay;
    public float Turretdelta_attackDelay;
    //Turet Upgrade
    public float perstage_UpDamage;

    private Charactor prevDrawtarget;

    /// <summary>
    /// Awake runs before Start, so teamType must already be set, for example in the inspector.
    /// "Shot" becomes "ShotBlue" for blue, and any other team leaves the name unchanged.
    /// </summary>
    public void Awake()
	{
		if (teamType == ETeamType.TT_BLUE)
			projectileName += "Blue";
		else if (teamType == ETeamType.TT_RED)
			projectileName += "Red";
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		
		this.unitType = EUnitType.UT_TURRET;
		
		if (teamType == ETeamType.TT_BLUE)
		{
			this.gameObject.layer = 22;
			this.tag = "BlueUnit";
		}
		else if (teamType == ETeamType.TT_RED)
		{
			this.gameObject.layer = 23;
			this.tag = "RedUnit";
		}
	}

	public override void OnUpdate (float deltaTime)
	{
		base.OnUpdate (deltaTime);
	}

    public void DropTarget()
    {
    }
	
	/// <summary>
	/// Overriding with an empty body means the base CheckSight logic does not run for turrets.
	/// </summary>
	protected override void CheckSight()
	{
	}
	
	private void FindEnemyInSight(ref Charactor target)
	{
	}
	
	protected void DrawSelectionCircle()
	{
	}

    public void DrawSelectionImg(Charactor target, Color _color, bool outline)
    {
    }

	public virtual void TurretAttackProcess(Charactor target)
	{
	}
}
