/*
 * Tracks whether a terrain patch is in view. At start it finds the ClGame on the object tagged
 * GameManager, then adds itself to that game's in-sight list when Unity reports it visible and
 * removes itself when Unity reports it invisible.
 */
using UnityEngine;

public class ClTerrainPatch : MonoBehaviour
{
	[System.NonSerialized] public ClGame	game;
	
	public int				indexX, indexZ;
	public float			startX, startZ;
	public float			fogUpdateTime = 0.0f;

	[System.NonSerialized] public Mesh		myMesh;
	[System.NonSerialized] public Vector3[]	verts;
	[System.NonSerialized] public Color[]	colors;

	void	Start()
	{
		game = GameObject.FindWithTag("GameManager").GetComponent<ClGame>();
	}
	
	void OnBecameVisible()
	{
		game.listInSightTerrainPatch.Add( this );
	}

	void OnBecameInvisible()
	{
		game.listInSightTerrainPatch.Remove( this );
	}
}
