/*
 * Finds a unit's GameObject by ID by scanning listUnitDB in order; the first match wins, and null
 * when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class CelUnitDB : MonoBehaviour {
	public List<Charactor> listUnitDB = new List<Charactor>();	// uni-charactor 정보

	public GameObject GetUnit ( EUnitID uniID )
	{
		foreach ( Charactor unitItem in listUnitDB ) {
			if ( unitItem.unitID == uniID ) {
				return unitItem.gameObject;
			}
		}
		
		return null;
	}
}
