/*
 * Turret identifiers, given explicit values in the 2000 range.
 */
using UnityEngine;
using P31RestKit;

public enum TurretID
{
    StandardTurret_Blue = 2001,
    StandardTurret_Red = 2001,
};
