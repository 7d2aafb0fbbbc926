/*
 * Broad kinds of unit, with NONE as the zero default.
 */
using UnityEngine;

public enum UNIT_TYPE
{
	NONE,
	HERO,
	MINION,
	TURRET,
}
