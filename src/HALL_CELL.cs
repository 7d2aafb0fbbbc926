/*
 * Drives one leaderboard row. request_rank asks the NetworkManager for the player at a rank,
 * passing this row's slot index. The reply lands in receive_rank, which stores the fields and
 * redraws the labels, or in Cantreceive_rank, which hides the row. ready_forwaitserver runs first
 * to show a waiting message and hide the icon until data arrives.
 */
using UnityEngine;

public class HALL_CELL : MonoBehaviour 
{
    public int idx;

    public int rank;
    public UILabel _rank;
    public string name = string.Empty;
    public UILabel _name;
    public int heroid;
    public UISprite _heroicon;
    public int cs;
    public UILabel _cs;
    public int time;
    public UILabel _time;

    public void request_rank(int is_rank)
    {
        NetworkManager.instance.Rec_PlayerInfobyRank(idx , is_rank);
    }

    public void receive_rank(string rec_name, int rec_heroid, int rec_cs, int rec_time)
    {
        this.name = rec_name;
        this.heroid = rec_heroid;
        this.cs = rec_cs;
        this.time = rec_time;

       
        Update_Desc();
    }
    public void Cantreceive_rank()
    {
        gameObject.SetActiveRecursively(false);   
    }
    
    public void Update_Desc()
    {
        _name.text = name;
        _rank.text = string.Format("{0}", rank);
        _heroicon.alpha = 1.0f;
        // The hero id is cast to HeroID, and that enum name is used as the sprite name.
        _heroicon.spriteName = ((HeroID)heroid).ToString();
        _cs.text = string.Format("{0}", cs);
        // Seconds are shown as minutes:seconds, e.g. 125 becomes "2:05".
        _time.text = string.Format("{0}:{1:00}",time / 60 , time % 60);
    }

    public void ready_forwaitserver()
    {
        gameObject.SetActiveRecursively(true);
        _name.text = string.Empty;
        _rank.text = Localization.instance.Get("wait_for_server");
        _heroicon.alpha = 0.0f;
        _cs.text = string.Empty;
        _time.text = string.Empty;
    }
}
