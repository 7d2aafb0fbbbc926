/*
 * Grid search node for tile x and z, holding open and closed flags, a parent link and cost totals;
 * ClPathNode records one move step between two positions.
 */
using UnityEngine;

public class ClNode {
    public bool onOpen;
    public bool onClosed;
    public ClNode parent;
    public float cost;
    public float total;
    public int x;
    public int z;
    
    public TILE_MOVE_DIR move_dir = TILE_MOVE_DIR.TILE_MOVE_INIT;

    public ClNode (int _x, int _z) 
	{
		x = _x;
		z = _z;
	}    
}

public class ClPathNode
{
    public Vector3 moveStart;
    public Vector3 moveTarget;
    public TILE_MOVE_DIR moveDir;
    public float deltaTime;
}
