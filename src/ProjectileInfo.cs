/*
 * Serializable record of a prefab name, a bipName string and a fire position.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ProjectileInfo {
    public String prefabName;
    public String bipName;
    public Vector3 firePos;
}
