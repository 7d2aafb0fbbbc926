/*
 * Show and hide states for UI, and the kinds of floating text the UI can display.
 */
using UnityEngine;

public enum UISHOWSTATE
{
	SHOW,
	HIDE,
}

public enum UITEXTTYPE
{
	DAMAGE,
	XP,
	GOLD,
	AIRBORNED,
	CRITICAL,
	LEVELUP,
	FEARED,
	BLINDED,
	STUNNED,
	SILENCED,
	MISS,
	DODGE,
	SLOWED,
	BLOCKED,
	IMMUNE,
	KNOCKBACK,
	NOMANA,
	RECOVERHP,
	STAGETITLE,
	STACK,
	SECOND
}
