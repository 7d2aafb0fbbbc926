/*
 * Holds one nexus building's placement, its spawn point and timing, and per-wave tables of spawned
 * units, delays and training levels. The Init methods fill these fields in groups.
 */
using UnityEngine;

public class NexusInfo
{
    public int          buildingLevel;
    public int          posX;
    public int          posZ;
    public EUnitID      unitID;
    public ETeamType    teamType;

    public int          spawnX;
    public int          spawnZ;
    public float        spawnRotAngleY;
    public float        spawnInitTime;
    public int          waveCount;
    public int[]        spawnNumPerWave;
    public EUnitID[,]   spawnUnitID;
    public float[,]     spawnDelay;

    public bool         isMissionBuilding = true;
    public int[,]       trainingHpLevel;
    public int[,]       trainingAttackDamageLevel;
    public int[,]       trainingDefenseLevel;


    public void InitPlaceInfo(int _posX, int _posZ, EUnitID _unitID, ETeamType _teamType)
    {
        posX = _posX;
        posZ = _posZ;
        unitID = _unitID;
        teamType = _teamType;
        // Placement always resets the building level to 1.
        buildingLevel = 1;
    }

    public void InitSpawnInfo(float _spawnInitTime, int _spawnX, int _spawnZ, float _spawnRotationAngleY)
    {
        spawnInitTime = _spawnInitTime;
        spawnX = _spawnX;
        spawnZ = _spawnZ;
        spawnRotAngleY = _spawnRotationAngleY;
    }

    /// <summary>
    /// All five tables share the shape [wave, slot]; e.g. 3 waves with 5 slots give 3x5 arrays and
    /// a 3-entry spawnNumPerWave. Calling this again replaces every table, dropping earlier
    /// entries.
    /// </summary>
    public void InitSpawnWaveInfo(int _waveCount, int _spawnNpcCnt)
    {
        waveCount = _waveCount;
        spawnNumPerWave = new int[_waveCount];
        spawnUnitID = new EUnitID[_waveCount, _spawnNpcCnt];
        spawnDelay = new float[_waveCount, _spawnNpcCnt];
        trainingHpLevel = new int[_waveCount, _spawnNpcCnt];
        trainingAttackDamageLevel = new int[_waveCount, _spawnNpcCnt];
        trainingDefenseLevel = new int[_waveCount, _spawnNpcCnt];
    }
}
