/*
 * Nickname entry dialog. OK sends the typed name to the server for a duplicate check and starts a
 * 10-second wait. A Fine reply stores and saves the name, refreshes the nickname label and closes
 * the dialog. Not_Fine shows a duplicate warning, and if neither reply arrives in time, Update
 * shows a server error.
 */
using UnityEngine;

public class NickName_input : MonoBehaviour
{
	public PlayerData _playdata;
	public Warring warringPage;
	public NickNameMan _nickMan;
	public UIInput _input;
	
	/// <summary>
	/// True while a reply is awaited; Update counts bTryCheckDeltaTime down by Time.deltaTime and
	/// clears the flag when it runs out.
	/// </summary>
	bool	bTryCheck;
	float	bTryCheckDeltaTime = 0.0f;

	public void Start()
	{
		_playdata = PlayerData.instance;
		_playdata._nickinput = this;
	}
    
	void Update()
	{
		if( bTryCheck == true )
		{
			if( bTryCheckDeltaTime > 0.0f )
			{
				bTryCheckDeltaTime -= Time.deltaTime;
			}
			else
			{
				bTryCheck = false;
				ServerError();
			}
		}
	}

	private void OK()
	{
		// An empty entry sends nothing and starts no wait.
		if ( string.IsNullOrEmpty(_input.text) )
		{
			return;
		}

		NetworkManager.instance.Rec_NickNameDuplicateCheck(_input.text);
		
		bTryCheck = true;
		bTryCheckDeltaTime = 10.0f;
	}

    public void Fine(string nickname)
	{
		bTryCheck = false;
    	_playdata.nickname = nickname;
        _nickMan.UpdateNick();
    	NetworkManager.instance.DisconnectFromServer();
		_playdata.Save();
		_playdata.Load();
		gameObject.SetActiveRecursively(false);
    }
	
	public void Not_Fine()
	{
		bTryCheck = false;
        warringPage.gameObject.SetActiveRecursively(true);
        warringPage.Set("Deplicate_Nickname", "Try_Other_Nickname");
    }

    public void ServerError()
    {
        warringPage.gameObject.SetActiveRecursively(true);
        warringPage.Set("Can_not_Access_Server", "Try_Next_Time");
    }
}
