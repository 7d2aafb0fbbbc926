/*
 * Ranged champion whose base-attack animation event spawns a homing projectile at the current
 * target and sets its crit, damage and miss state.
 */
using UnityEngine;

public class ClChampRange : ClChamp {
	// projectile
	public bool bproj_clearToCollier = false;
	public string projectileName = string.Empty;
	public string fireNode = string.Empty;
	public Vector3 firePos = new Vector3( 0.0f, 0.0f, 0.0f);

	public override void AnimEventBaseAttack (int param)
	{
		// attack
		if( this.isAttackTarget==false ) return;
		
		Charactor findCharactor = null;
		game.dicUnits.TryGetValue(targetID, out findCharactor);
		if( findCharactor==null ) return;
		
		// projectile layer
		var projectile_layer = GetProjectileLayer();	
		
		// firepoint
		Transform nodePos;
		if (fireNode.Length>0)
			nodePos = ClGlobal.FindChild(transform, fireNode);
		else
			nodePos = transform;

		// fire
		var firePos = nodePos.position+this.firePos;

		var projClass = game.SpawnTargetProjectile(projectileName, this, firePos, findCharactor, (int)projectile_layer, true);
		
		if( projClass == null ) return;
		
		// damage
		projClass.isCrit = curCriticalRatio>Random.value;
		
		if(baseAttackType==EBaseAttackType.BAT_PHYSICAL)
		{
			float tmp;
			// Against turrets and the nexus, half of AP is added to physical damage: AD 60 and AP
			// 40 give 80, or 160 on a crit.
			tmp = findCharactor.unitType==EUnitType.UT_TURRET || findCharactor.unitType == EUnitType.UT_NEXUS ? 0.5f*curAP : 0.0f;
			projClass.PhysicalDamage = ( curAD + tmp)*(projClass.isCrit ? 2 : 1);
			projClass.MagicalDamage = 0.0f;
		}
		else if(baseAttackType==EBaseAttackType.BAT_MAGICAL)
		{
			projClass.PhysicalDamage = 0.0f;
			projClass.MagicalDamage = curAP*(projClass.isCrit ? 2 : 1);
		}
		
		// Either self-miss or self-silence marks the shot as a miss.
		if((this.CCState & (ECCStatus.CC_SELFMISS | ECCStatus.CC_SELFSILENCE)) > 0)
		{
			projClass.isMiss = true;
		}
		
		projClass.clearToCollier = bproj_clearToCollier;
	}
}
