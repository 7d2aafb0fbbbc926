/*
 * Hero identifiers, numbered explicitly from one, so zero matches no hero.
 */
using UnityEngine;
using P31RestKit;

public enum HeroID
{
	DragonKnight = 1,
	Melee,
	Range,
	Mage
};
