/*
 * Shows the end-of-game reward, reports it to the server and decides where OK leads. Update_Desc
 * fills the labels, sends the weekly CS comparison, cash and play count requests, and starts a
 * wait timer. The server's answer arrives through DataCome_chage when the rank changed, or through
 * DataCome when it did not. If no answer comes before the timer runs out, Update shows the
 * no-connection notice and the OK button so the player can continue.
 */
using UnityEngine;

public class RewardDialog : MonoBehaviour
{
    public bool                 isDone;

	public PlayerData           _playdata;
	public RankChange           _rankchange;
	public UISprite             heroimg;
    public UILabel              _time;
    public UILabel              _gold;
    public UILabel              _cs;

    public Transform            ServerConnection;
    public Transform            OK_Button;
    public HeroID               heroid = HeroID.Melee;
    public string               time = string.Empty;
    public int                  cs;
    public int                  gold;

    public bool                 bdatacome;
    public bool                 brankchange;

    public float                waitdeltatime;
    public float                waittime = 10;

    public void Start()
    {
        _playdata = PlayerData.instance;

        // Children are found by name; Update_Desc repeats the lookup in case it runs before Start.
        OK_Button   = Utilities.Find(transform, "06 - OK");
        ServerConnection   = Utilities.Find(transform, "Server not Connection");

        // The rank change panel stays hidden until OK opens it.
        _rankchange.gameObject.SetActiveRecursively(false);
    }

    public void OK()
    {
        isDone = true;
        // With a rank change, OK swaps this dialog for the rank change panel, whose own OK later
        // saves and loads "loading". Otherwise OK saves, reloads and loads "loading" directly.
        if (bdatacome && brankchange)
        {
            gameObject.SetActiveRecursively(false);
            _rankchange.gameObject.SetActiveRecursively(true);
        }
        else
        {
            _playdata.Save();
            _playdata.Load();
            Application.LoadLevel("loading");
        }
    }

    public void Update()
    {
        if (bdatacome)
        {
            ServerConnection.gameObject.SetActiveRecursively(false);
        }
        else
        {
            // waitdeltatime starts at 0, so until Update_Desc sets it, the notice and the OK
            // button show at once.
            if (waitdeltatime > 0)
            {
                waitdeltatime -= Time.deltaTime;
                return;
            }
            ServerConnection.gameObject.SetActiveRecursively(true);
            OK_Button.gameObject.SetActiveRecursively(true);
        }
    }
    
    public void DataCome_chage(int up_Rank, int other_hero, string other_nickname, int other_rank, int other_cs)
    {
        OK_Button.gameObject.SetActiveRecursively(true);
        bdatacome   = true;
        brankchange = true;
        // Passes this dialog's nickname, hero and CS for the player together with the opponent's
        // data.
        _rankchange.recieve_Data(_playdata.nickname, (int)heroid, cs, up_Rank, other_hero, other_nickname, other_rank, other_cs);
    }

    public void DataCome()
    {
        OK_Button.gameObject.SetActiveRecursively(true);
        bdatacome = true;
        brankchange = false;
    }

    public void Update_Desc(int heroid, int cs, int gold, string time, int seconds)
    {
        // Clears any earlier answer and restarts the waittime countdown, 10 seconds by default.
        bdatacome = false;
        
        waitdeltatime = waittime;

        if( ServerConnection == null )
            ServerConnection = Utilities.Find(transform, "Server not Connection");
        ServerConnection.gameObject.SetActiveRecursively(false);

        if(OK_Button == null)
            OK_Button = Utilities.Find(transform, "06 - OK");
        OK_Button.gameObject.SetActiveRecursively(false);

        this.heroid = (HeroID)heroid;
        this.time = time;
        this.gold = gold;
        this.cs = cs;

        if (_playdata == null)
            _playdata = PlayerData.instance;

        heroimg.spriteName      = this.heroid.ToString();
        _time.text              = this.time;
        _gold.text              = string.Format("+{0}", gold);
        _cs.text                = string.Format("{0}", this.cs);

        // This is the last fallback when PlayerData.instance is unset. Without PlayerData nothing
        // is sent and the cash is not changed.
        if (_playdata == null)
            _playdata = GameObject.Find("PlayerData").GetComponent<PlayerData>();

        if (_playdata != null)
        {
            NetworkManager.instance.Rec_CompareWeekCS(_playdata.nickname, heroid, cs, seconds);

            _playdata.lastgametime = _playdata.now;
            _playdata.lastgameCS = cs;
            // The gold is added locally, and the new total is sent to the server.
            _playdata.Cash = _playdata.Cash + gold;

            NetworkManager.instance.Rec_PlayerUpDateCash(_playdata.nickname, _playdata.Cash,0);
            NetworkManager.instance.Rec_PlayerPlayCountUp(_playdata.nickname);
        }
    }
}
