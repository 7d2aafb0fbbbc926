/*
 * Draws the champion's gold as a row of digit sprites, one instantiated "Number" prefab per
 * character. Start places a single "0" digit. Update_Gold destroys all current digit objects and
 * rebuilds them from the ClChamp gold value.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoldCountManager : MonoBehaviour {
	
	private ClGame game	= null;
	
	public float gold;
	public Transform gold_label;
	public Charactor currentchamp	= null;
	
	/// <summary>
	/// Every digit object currently shown, so the next update can destroy them all.
	/// </summary>
	private List<GameObject> goldobjs = new List<GameObject>();
	
	// Use this for initialization
	public void Start ()
	{
		game = ClGame.Instance();
		gold = 0;
		
		// The initial "0" uses a larger scale (1.12) than the digits created in Update_Gold (0.7).
		GameObject numObj = (GameObject)(Object.Instantiate(Resources.Load("Number")));
		if( numObj != null )
		{
			numObj.transform.parent = gold_label;
			numObj.transform.localPosition = new Vector3(-0.5f, 0.0f, 0.0f);
			numObj.transform.localScale = new Vector3(1.12f, 1.12f, 1.12f);
			goldobjs.Add(numObj);
			UISprite sprite = numObj.GetComponent<UISprite>();
			sprite.spriteName = "0";
		}
	}
	
	public void Update_Gold()
	{
		for(int i=0; i< goldobjs.Count; i++)
			Destroy(goldobjs[i]);
		
		goldobjs.Clear();
		
		gold = (currentchamp as ClChamp).gold;
		
		// Each character of the text becomes a sprite name, so the number atlas needs a sprite per
		// digit.
		char[] goldNum = gold.ToString().ToCharArray();
		for(int i=0; i<goldNum.Length; i++)
		{
			GameObject numObj = (GameObject)(Object.Instantiate(Resources.Load("Number")));
			if( numObj != null )
			{
				numObj.transform.parent = gold_label;
				// Digits step 0.7 to the right from -0.5; for 350 gold, "3", "5" and "0" land at x
				// = -0.5, 0.2 and 0.9.
				numObj.transform.localPosition = new Vector3(-0.5f+ (float)i*0.7f, 0.0f, 0.0f);
				numObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				goldobjs.Add(numObj);
				UISprite sprite = numObj.GetComponent<UISprite>();
				sprite.spriteName = goldNum[i].ToString();
			}
				
		}
	}
}
