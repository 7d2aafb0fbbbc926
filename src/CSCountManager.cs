/*
 * Shows the current champion's count from its ClChamp cs field on a label whenever Update_CS is
 * called.
 */
using UnityEngine;

public class CSCountManager : MonoBehaviour {
	
	private ClGame game	= null;
	

	
	public int cs;
	
	public UILabel count_label;
	public Charactor currentchamp	= null;
	
	// Use this for initialization
	public void Start ()
	{
		game = ClGame.Instance();
		cs = 0;
	}
	
	public void Update_CS()
	{
		// currentchamp must be assigned and be a ClChamp before this is called.
		count_label.text = string.Format("{0}", (currentchamp as ClChamp).cs);
	}
}
