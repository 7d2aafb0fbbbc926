/*
 * Tracks the hero's lives as an index that starts at 4. Each loss hides one heart object with a
 * particle effect, and each recovery shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeManager : MonoBehaviour {

	private ClGame game	= null;
	
	public Charactor currentchamp	= null;
	
	/// <summary>
	/// Also exposed as currentLife; the store compares it against 4.
	/// </summary>
	private int Currentidx = 4;
	
	public List<GameObject> LifeObj = new List<GameObject>();
	
	// Use this for initialization
	public void Start ()
	{
		game	= ClGame.Instance();
	}
	
	public bool ReduceLife()
	{
		// Decremented before the check, so a call that returns false still lowers the index. From
		// 4 the first call hides LifeObj[4], and the effect plays at that heart's position.
		Currentidx--;
		if(Currentidx < 0)
			return false;
		
		ParticleHelper.StartParticleEffect(transform, "effect/etc/heart effect", LifeObj[Currentidx+1].transform.localPosition);
		
		LifeObj[Currentidx+1].active = false;
		
		return true;;
	}
	
	public bool ReCoverLife()
	{
		// At 4 or above nothing is restored and false is returned; otherwise the heart at
		// Currentidx+1 is shown before the index goes up.
		if(Currentidx >= 4)
			return false;
		
		LifeObj[Currentidx+1].active = true;
		
		Currentidx++;
		return true;
	}
	
	public int currentLife
	{
		get{return Currentidx;}
	}
}
