/*
 * Plain record of one turret's grid position, unit, team, combat stats and upgrade levels;
 * campType defaults to NONE, the enum's zero value.
 */
using UnityEngine;

public class TurretInfo
{
    public int          posX;
    public int          posZ;
    public EUnitID      unitID;
    public ETeamType    teamType;
    public float        damage;
    public float        armor;
    public float        magicResist;
    public float        attackSpeed;
    public int          upgradeRangeLevel;
    public int          upgradeAttackDamageLevel;
    public int          upgradeDefenseLevel;
    public CAMPTYPE     campType;
    public enum CAMPTYPE
    {
        NONE = 0,
        HQ,
        CAMP
    }
}
