/*
 * Ranged minion that turns base-attack animation events into projectiles. AnimEventBaseAttack
 * resolves the target and, depending on the event param, fires the normal or the attack2
 * projectile through FireProjectile. FireProjectile picks the fire point, spawns a direction or
 * target projectile and sets crit, damage and miss. OnProjectileCollision applies damage for
 * direction projectiles and hands marked attack2 hits to OnAttack2Post.
 */
using UnityEngine;

public class ClMinionRange : ClMinion
{
	// projectile
	public bool bproj_clearToCollier = false;	
	public string projectileName = string.Empty;
	public string fireNode = string.Empty;
	public Vector3 firePos = new Vector3( 0.0f, 0.0f, 0.0f);
	
	// attack2
	public string projectileName2 = string.Empty;
	public string fireNode2 = string.Empty;
	public Vector3 firePos2 = new Vector3( 0.0f, 0.0f, 0.0f);
	
	public ClMinionRange()
	{
		HP = HPMax;
		SP = SPMax;
	}

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		
		// Runs after base.Start, so it replaces the UT_MINION type that ClMinion.Start sets.
		this.unitType = EUnitType.UT_MINION_RANGE;
		
		// A ClProjectilePos anywhere under this object overrides firePos; firePos2 is left as it
		// is.
		ClProjectilePos projectilePos = GetComponentInChildren<ClProjectilePos>();
		
		if(projectilePos!=null)
		{
			var pos = projectilePos.GetFirePos();
			this.firePos = pos;
		}
	}
	
	private ClProjectile FireProjectile(ref string fireProjectileName, ref string fireNodeName, ref Vector3 firePosition, ref Charactor target, EGameObjectLayer projectileLayer, bool isBaseAttack)	
	{
		Transform nodePos;
		if (fireNodeName.Length>0)
			nodePos = ClGlobal.FindChild(transform, fireNodeName);
		else
			nodePos = transform;
		
		var firePos = nodePos.position+firePosition;
		
		ClProjectile projClass;
		
		// Penetrating shots fly straight from this unit toward the target's current position and
		// are capped at attack range plus both radii, for example 5 + 0.5 + 0.5 = 6. Otherwise a
		// target-following projectile is spawned.
		if(penetratingProjectiles)
		{
			projClass = game.SpawnDirectionProjectile(fireProjectileName, this, firePos, (target.transform.position -transform.position ).normalized, (int)projectileLayer, isBaseAttack);
			if( projClass != null ) projClass.flyingMaxDistance = curAttackRange + unitRadius + target.unitRadius;
		}
		else
		projClass = game.SpawnTargetProjectile(fireProjectileName, this, firePos, target, (int)projectileLayer, isBaseAttack);

		if( projClass == null ) return null;
		
		projClass.isCrit = curCriticalRatio>Random.value;				
		
		// Unlike ClChampRange, no AP is added against turrets; a crit doubles the damage.
		if(baseAttackType==EBaseAttackType.BAT_PHYSICAL)
		{
			projClass.PhysicalDamage = curAD*(projClass.isCrit ? 2 : 1);
			projClass.MagicalDamage = 0.0f;
		}
		else if(baseAttackType==EBaseAttackType.BAT_MAGICAL)
		{
			projClass.PhysicalDamage = 0.0f;
			projClass.MagicalDamage = curAP*(projClass.isCrit ? 2 : 1);
		}		
		
		if((this.CCState & (ECCStatus.CC_SELFMISS | ECCStatus.CC_SELFSILENCE)) > 0)
		{
			projClass.isMiss = true;
		}		
		
		projClass.clearToCollier = bproj_clearToCollier;		
		
		return projClass;
	}

	public override void AnimEventBaseAttack (int param)
	{
		// attack
		if(this.isAttackTarget==false)
		return;

		Charactor findCharactor = null;
		game.dicUnits.TryGetValue(this.targetID, out findCharactor);			
		if( findCharactor == null ) return;		
		
		
		// projectile layer
		var projectile_layer = GetProjectileLayer();
			
		
		// normal attack
		if(param < 100)
		{
			// For param below 100, penetrating minions use the second projectile set and the
			// others use the first; an empty projectile name means no shot.
			if(penetratingProjectiles)
			{
				if(this.projectileName2!=string.Empty)
				{
					FireProjectile( ref this.projectileName2, ref this.fireNode2, ref this.firePos2, ref findCharactor, projectile_layer, true );
				}
			}
			else
			if(this.projectileName!=string.Empty)
			{
				FireProjectile( ref this.projectileName, ref this.fireNode, ref this.firePos, ref findCharactor, projectile_layer, true );
			}
		}
		// attack2
		else
		{
            // Attack2 fires only if OnAttack2Pre approves, and it is spawned with isBaseAttack
            // false.
            bool attackRole = OnAttack2Pre(findCharactor);

            if (attackRole)
            {
                // fire
                ClProjectile projClass = null;
                if (this.projectileName2 != string.Empty)
                {
	                projClass = FireProjectile( ref this.projectileName2, ref this.fireNode2, ref this.firePos2, ref findCharactor, projectile_layer, false ); 
                }
				if(projClass!=null)
				{
              		// param
              		projClass.param = 1;
              		// param 1 marks the projectile, so OnProjectileCollision later routes its hit
              		// to OnAttack2Post.
              		OnAttack2Projectile(projClass);
				}
            }
		}
	}
	
	#region ====
	/// <summary> virtual function </summary> 
	public override void OnProjectileCollision(Charactor unit, ClProjectile projectile, float damageDealt)
	{
		// projectile
		if(projectile.targetType==EProjectileTargetType.PTT_DIRECTION)
		{
			// Only direction projectiles deal damage in this override. A miss shows MISS text and
			// deals nothing; otherwise each damage type above zero is applied, and a crit adds
			// CRITICAL text.
			if(projectile.isMiss)
			{
				game.CreateInGameText(unit.gameObject, UITEXTTYPE.MISS);
			}
			else
			{
				if(projectile.PhysicalDamage>0.0f)
				unit.TakePhysicalDamage(projectile.PhysicalDamage, this, true);
				if(projectile.MagicalDamage>0.0f)
				unit.TakeMagicalDamage(projectile.MagicalDamage, this, true);
				
				if(projectile.isCrit)
				{
					game.CreateInGameText(unit.gameObject, UITEXTTYPE.CRITICAL);
				}
			}
		}
		
		// attack2
		if(projectile.param>0)
		{	
			OnAttack2Post(unit, projectile, damageDealt);
		}
	}
	#endregion
}
