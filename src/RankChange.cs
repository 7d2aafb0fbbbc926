/*
 * Animates two ranking rows trading places. Start swaps the player's row ("my") and the opponent's
 * row ("op") into each other's positions. The MoveDisplay coroutine then steps both back every
 * 0.05 seconds. The player's row takes three legs: left of the opponent's spot, vertically to its
 * own height, then across to its own spot. The opponent's row moves straight back. recieve_Data
 * fills the labels, and OK saves the player data and loads the "loading" scene.
 */
using UnityEngine;

public class RankChange : MonoBehaviour
{
	public Transform            my;
	public float                wantTOleftmove;
	public UILabel              my_name_label;
	public UILabel              my_rank_label;
	public UILabel              my_cs_label;
	public UISprite             my_hero_icon;
	public UILabel              up_rank;
	
	public Transform            op;
	public UILabel              op_name;
	public UILabel              op_rank;
	public UILabel              op_cs;
	public UISprite             op_hero_icon;
	
	public float                tick;
	private string              my_nickname = string.Empty;
	private int                 my_hero = -1;
	private int                 my_rank;
	private int                 my_cs;
	private int                 up_Rank;
	
	private string              other_nickname = string.Empty;
	private int                 other_hero = -1;
	private int                 other_rank;
	private int                 other_cs;
	
	public bool                 bmyrankMove_done;
	public bool                 boprankMove_done;
	public bool                 bRankParticle;
	
	public Vector3              prevmyPos = new Vector3();
	public Vector3              prevopPos = new Vector3();
	
	public float                mychangespeed = 0.05f;
	public float                opchangespeed = 0.05f;
	public bool                 bmyrankMove_horizon1;
	public bool                 bmyrankMove_horizon2;
	public bool                 bmyrankMove_vertical;

	private void Start()
	{
		// The saved original positions are the targets the coroutine moves back to.
		prevmyPos = my.transform.position;
		prevopPos = op.transform.position;
		
		my.transform.position = prevopPos;
		op.transform.position = prevmyPos;
		
		bmyrankMove_done   = false;
		boprankMove_done   = false;
		bmyrankMove_horizon1 = false;
		bmyrankMove_horizon2 = false;
		bmyrankMove_vertical = false;
		StartCoroutine(MoveDisplay());
	}
	
	private System.Collections.IEnumerator MoveDisplay()
	{
		// Holds the swapped layout for one second before moving. The loop never exits and keeps
		// ticking after both rows arrive.
		yield return new WaitForSeconds(1.0f);
		while (true)
		{
			yield return new WaitForSeconds(0.05f);
			
			Vector3 mydir = prevmyPos - my.transform.position;
			// Each tick moves mychangespeed units until within 0.05 of the target, so at 0.05 a
			// 2-unit leg takes about 40 ticks, roughly 2 seconds.
			if (mydir.magnitude > 0.05f)
			{
				// The legs run in order, each gated by the flag the previous leg sets when it
				// comes within 0.05 units.
				if (bmyrankMove_horizon1 == false)
				{
					// The first leg's target is wantTOleftmove units left of the opponent's
					// original spot, which is where the player's row started.
					Vector3 mydir_left = new Vector3(prevopPos.x - wantTOleftmove, prevopPos.y, prevopPos.z) - my.transform.position;
					if (mydir_left.magnitude > 0.05f)
					{
						my.transform.position += mydir_left.normalized * mychangespeed;
					}
					else
					{
						bmyrankMove_horizon1 = true;
					}
				}
				
				if (bmyrankMove_horizon1 == true && (bmyrankMove_vertical == false))
				{
					// The second leg moves only in y, to the player's original height.
					Vector3 mydir_up = new Vector3(my.transform.position.x, prevmyPos.y, my.transform.position.z) - my.transform.position;
					if (mydir_up.magnitude > 0.05f)
					{
						my.transform.position += mydir_up.normalized * mychangespeed;
					}
					else
					{
						bmyrankMove_vertical = true;
					}
				}
				
				if (bmyrankMove_horizon1 == true && bmyrankMove_vertical == true && bmyrankMove_horizon2 == false)
				{
					Vector3 mydir_right = new Vector3(prevmyPos.x, prevmyPos.y, my.transform.position.z) - my.transform.position;
					if (mydir_right.magnitude > 0.05f)
					{
						my.transform.position += mydir_right.normalized * mychangespeed;
					}
					else
					{
						bmyrankMove_horizon2 = true;
					}
				}
			}
			else if (mydir.magnitude <= 0.05f)
			{
				// Spawns the ranking particle once on arrival; bRankParticle keeps later ticks
				// from repeating it.
				bmyrankMove_done = true;
				if (bRankParticle == false)
				{
					GameObject go = ParticleHelper.StartParticleEffect(my.transform, "effect/etc/ranking effect", my.transform.localPosition);
					go.GetComponentInChildren<ParticleEmitter>().emit = false;
					go.GetComponentInChildren<ParticleEmitter>().minSize = 0.1f;
					go.GetComponentInChildren<ParticleEmitter>().maxSize = 0.2f;
					go.GetComponentInChildren<ParticleEmitter>().emit = true;
					bRankParticle = true;
				}
			}
			
			Vector3 opdir = prevopPos - op.transform.position;
			// The opponent's row uses a tighter 0.02 threshold and a straight path.
			if (opdir.magnitude > 0.02f)
			{
				op.transform.position += opdir.normalized * opchangespeed;
			}
			else if (opdir.magnitude <= 0.02f)
			{
				boprankMove_done = true;
			}
		}
	}
	
	public void recieve_Data(string my_nickname, int heroid, int my_cs, int up_Rank, int other_hero, string other_nickname, int other_rank, int other_cs)
	{
		my_hero = heroid;
		this.my_nickname = my_nickname;
		this.my_cs = my_cs;
		// The player's shown rank is one less than the opponent's rank number, e.g. opponent rank
		// 10 gives 9.
		this.my_rank = other_rank - 1;
		this.up_Rank = up_Rank;
		
		this.other_hero = other_hero;
		this.other_nickname = other_nickname;
		this.other_rank = other_rank;
		this.other_cs = other_cs;

		Update_Desc();
	}
	public void Update_Desc()
	{
		my_hero_icon.spriteName = ((HeroID)my_hero).ToString();
		
		my_name_label.text = my_nickname;
		my_rank_label.text = my_rank.ToString();
		my_cs_label.text = my_cs.ToString();
		up_rank.text = string.Format("{0} UP", up_Rank);
		
		op_hero_icon.spriteName = ((HeroID)other_hero).ToString();
		
		op_name.text = other_nickname;
		op_rank.text = other_rank.ToString();
		op_cs.text = other_cs.ToString();
	}

	public void OK()
	{
		// Nothing happens when PlayerData.instance is null.
		if (PlayerData.instance != null)
		{
			PlayerData.instance.Save();
			PlayerData.instance.Load();

			Application.LoadLevel("loading");
		}
	}
}
