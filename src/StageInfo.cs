/*
 * Groups a stage's index and file name with its nexus and turret records, whose lists start empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInfo {
    public int                  stageIndex;
    public string               stageFileName;

    public List<NexusInfo>      listNexusInfo   = new List<NexusInfo>();
    public List<TurretInfo>     listTurretInfo  = new List<TurretInfo>();
}
