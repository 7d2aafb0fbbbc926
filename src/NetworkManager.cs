/*
 * Keeps one persistent uLink client connection to the lobby server and carries requests and
 * replies between the game UI and that server. Awake keeps the first instance across scene loads
 * and destroys later copies. Start connects, and any disconnect triggers an immediate reconnect.
 * Plain public methods send an RPC to the server. Methods marked [RPC] are the server's replies,
 * and they write results into the nickname input, the hall page, the reward dialog or the version
 * warning. On connecting, the client first sends its nickname and then its version for comparison.
 */
using UnityEngine;

using uLink;
using System.Net;
using System;

using Network = uLink.Network;
using NetworkPlayer = uLink.NetworkPlayer;
using RPCMode = uLink.RPCMode;
using NetworkStatus = uLink.NetworkStatus;
using NetworkDisconnection = uLink.NetworkDisconnection;
using NetworkConnectionError = uLink.NetworkConnectionError;
using RPC = UnityEngine.RPC;

public class NetworkManager : uLink.MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; the instance getter returns null until then.
	/// </summary>
	private static NetworkManager _instance = null;
	public static NetworkManager instance
	{ 
		get 
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// try_local takes priority over try_internal; with neither set, ConnectToServer uses lobbyIP.
	/// </summary>
	public bool try_local;
	public bool try_internal;
	public uint gameID;
	[System.NonSerialized]
	public NetworkPlayer player;

	[System.NonSerialized]
	public NetworkPlayer serverPlayer = NetworkPlayer.unassigned;

	private IPEndPoint LobbyPoint;
	private string eventMsg = string.Empty;

	/// <summary>
	/// All three addresses use lobbyPort; ConnectToServer picks one by the try_ flags.
	/// </summary>
	public string lobbyIP = "203.0.113.38";
	public string InternalIP = "192.168.123.197";
	public string LocalIP = "127.0.0.1";

	public int lobbyPort = 9201;

	public string password = "Password";
	
	void Awake()
	{
		// The first instance survives scene loads and becomes the singleton. Any later copy
		// destroys its whole game object, so only one connection manager exists.
		if (_instance == null)
		{
			DontDestroyOnLoad(this);
			_instance = this;
		}
		if(_instance != this)
        {
	        Destroy(gameObject);
        }
	    // Keeps the app, and with it the connection, running while unfocused.
	    Application.runInBackground = true;
		Network.isAuthoritativeServer = false;
	}
	
	// Use this for initialization
	void Start () {
		// Connects as soon as the manager starts; PlayerData.instance must already exist, because
		// the nickname is sent with the connect request.
		ConnectToServer();
	}
	
	void Destroy() {
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void OnApplicationPause(bool pauseStatus) 
	{
		Debug.Log("OnApplicationPause : " + pauseStatus);
	}
	
	/// <summary>
	/// Closes the connection when the application quits.
	/// </summary>
	void OnApplicationQuit ()
	{
		Debug.Log("OnApplicationQuit");
		DisconnectFromServer();
	}
	
	void uLink_OnPreStartNetwork(uLink.NetworkStartEvent nsEvent)
	{
		eventMsg = "uLink_OnPreStartNetwork: " + nsEvent;
	}

	void uLink_OnServerInitialized()
	{
		eventMsg = "uLink_OnServerInitialized";
	}

	/// <summary>
	/// After connecting, registers the nickname through Connected_LastHitServer and then sends the
	/// version number. Res_CompareVer is the handler that shows the version warning.
	/// </summary>
	void uLink_OnConnectedToServer(IPEndPoint endPoint)
	{
		Debug.Log("uLink_OnConnectedToServer");
		uLink.NetworkView.Get(this).RPC("Connected_LastHitServer", RPCMode.Server, PlayerData.instance.nickname);
		Rec_CompareVer(PlayerData.instance.verNum);
	}
	
	/// <summary>
	/// Logs the reason and then reconnects whatever the reason, even after a deliberate
	/// DisconnectFromServer. ConnectToServer acts only while the status is Disconnected.
	/// </summary>
	void uLink_OnDisconnectedFromServer(NetworkDisconnection mode)
	{
		if (mode == NetworkDisconnection.Disconnected)
		{
			Debug.Log("Disconnected");
		}
		else if (mode == NetworkDisconnection.LostConnection)
		{
			Debug.Log("LostConnection");
		}
		else if (mode == NetworkDisconnection.Redirected)
		{
			Debug.Log("Redirected");
		}
		ConnectToServer();
	}
	
	/// <summary>
	/// Only logs the failure reason. No retry starts here, so the client stays disconnected until
	/// ConnectToServer is called again.
	/// </summary>
	void uLink_OnFailedToConnect(NetworkConnectionError error)
	{
		if (error == NetworkConnectionError.AlreadyConnectedToAnotherServer)
		{
			Debug.Log("AlreadyConnectedToAnotherServer");
		}
		else if (error == NetworkConnectionError.ApprovalDenied)
		{
			Debug.Log("ApprovalDenied");
		}
		else if (error == NetworkConnectionError.ConnectionBanned)
		{
			Debug.Log("ConnectionBanned");
		}
		else if (error == NetworkConnectionError.ConnectionFailed)
		{
			Debug.Log("ConnectionFailed");
		}
		else if (error == NetworkConnectionError.ConnectionTimeout)
		{
			Debug.Log("ConnectionTimeout");
		}
		else if (error == NetworkConnectionError.CreateSocketOrThreadFailure)
		{
			Debug.Log("CreateSocketOrThreadFailure");
		}
		else if (error == NetworkConnectionError.DetectedDuplicatePlayerID)
		{
			Debug.Log("DetectedDuplicatePlayerID");
		}
		else if (error == NetworkConnectionError.EmptyConnectTarget)
		{
			Debug.Log("EmptyConnectTarget");
		}
		else if (error == NetworkConnectionError.IncompatibleVersions)
		{
			Debug.Log("IncompatibleVersions");
		}
		else if (error == NetworkConnectionError.IncorrectParameters)
		{
			Debug.Log("IncorrectParameters");
		}
		else if (error == NetworkConnectionError.InternalDirectConnectFailed)
		{
			Debug.Log("InternalDirectConnectFailed");
		}
		else if (error == NetworkConnectionError.InvalidPassword)
		{
			Debug.Log("InvalidPassword");
		}
		else if (error == NetworkConnectionError.IsAuthoritativeServer)
		{
			Debug.Log("IsAuthoritativeServer");
		}
		else if (error == NetworkConnectionError.LimitedPlayers)
		{
			Debug.Log("LimitedPlayers");
		}
		else if (error == NetworkConnectionError.NATPunchthroughFailed)
		{
			Debug.Log("NATPunchthroughFailed");
		}
		else if (error == NetworkConnectionError.NATTargetConnectionLost)
		{
			Debug.Log("NATTargetConnectionLost");
		}
		else if (error == NetworkConnectionError.NATTargetNotConnected)
		{
			Debug.Log("NATTargetNotConnected");
		}
		else if (error == NetworkConnectionError.NoError)
		{
			Debug.Log("NoError");
		}
		else if (error == NetworkConnectionError.ProxyServerNotEnabled)
		{
			Debug.Log("ProxyServerNotEnabled");
		}
		else if (error == NetworkConnectionError.ProxyServerOutOfPorts)
		{
			Debug.Log("ProxyServerOutOfPorts");
		}
		else if (error == NetworkConnectionError.ProxyTargetNotConnected)
		{
			Debug.Log("ProxyTargetNotConnected");
		}
		else if (error == NetworkConnectionError.ProxyTargetNotRegistered)
		{
			Debug.Log("ProxyTargetNotRegistered");
		}
		else if (error == NetworkConnectionError.RSAPublicKeyMismatch)
		{
			Debug.Log("RSAPublicKeyMismatch");
		}
		else if (error == NetworkConnectionError.TooManyConnectedPlayers)
		{
			Debug.Log("TooManyConnectedPlayers");
		}
	}

	/// <summary>
	/// Sends this client's version to the server-side method that is also named Rec_CompareVer.
	/// </summary>
	public void Rec_CompareVer(string ver) {
		uLink.NetworkView.Get(this).RPC("Rec_CompareVer", RPCMode.Server, ver);
	}

	/// <summary>
	/// Shows the version warning page; its Close button quits the application.
	/// </summary>
	[RPC] public void Res_CompareVer(string ver) {
		PlayerData.instance.warringverPage.gameObject.SetActiveRecursively(true);
		PlayerData.instance.warringverPage.Set("Wrong_Version", "Please_Upgrade");
	}
	
	/// <summary>
	/// Connects to one address chosen by the flags and sends the nickname as connect data. Calls
	/// made while connecting or connected do nothing, because each branch checks for Disconnected.
	/// </summary>
	public void ConnectToServer()
	{
		if (try_local)
		{
			if (Network.status == NetworkStatus.Disconnected)
			{
				Debug.Log ("Try LocalIP");
				Network.Connect(LocalIP, lobbyPort, "password", new object[]{PlayerData.instance.nickname});
			}
		}
		else if (try_internal)
		{
			if (Network.status == NetworkStatus.Disconnected)
			{
				Debug.Log ("Try InternalIP");
				Network.Connect(InternalIP, lobbyPort, "password", new object[]{PlayerData.instance.nickname});
			}
		}
		else
		{
			if (Network.status == NetworkStatus.Disconnected)
			{
				Network.Connect(lobbyIP, lobbyPort, "password", new object[]{PlayerData.instance.nickname});
			}
		}
	}

	public void DisconnectFromServer()
	{
		Network.Disconnect();
	}

	/// <summary>
	/// Sends a run's nickname, hero id, cs and time to the server's CompareWeekCS; the two Res_
	/// handlers below fill the result panel's reward dialog.
	/// </summary>
	public void Rec_CompareWeekCS(string nickname, int heroid, int cs, int time)
	{
		uLink.NetworkView.Get(this).RPC("CompareWeekCS", RPCMode.Server, nickname, heroid, cs, time);
	}
	
	/// <summary>
	/// Acts only while PlayerData reports the scene "last hit" and a ClGame exists. It then passes
	/// the new rank and the displaced player's details to the RewardDialog under the in-game result
	/// panel.
	/// </summary>
	[RPC] public void Res_WeekRankChange(int up_Rank, int other_hero, string other_nickname, int other_rank, int other_cs)
	{
		Debug.Log("Res_WeekRankChange");
		if (PlayerData.instance != null)
		{
			if (PlayerData.instance.currentScene == "last hit")
			{
				if (ClGame.Instance() != null)
				{
					RewardDialog dialog = ClGame.Instance().inGameUiResultPanelTransform.GetComponentInChildren<RewardDialog>();
					dialog.DataCome_chage(up_Rank, other_hero, other_nickname, other_rank, other_cs);
				}
			}
		}
	}
	/// <summary>
	/// Uses the same guards as above, but only tells the dialog that the data has arrived, with no
	/// rank change.
	/// </summary>
	[RPC] public void Res_NotWeekRankChange()
	{
		Debug.Log("Res_NotWeekRankChange");
		if (PlayerData.instance != null)
		{
			if (PlayerData.instance.currentScene == "last hit")
			{
				if (ClGame.Instance() != null)
				{
					RewardDialog dialog = ClGame.Instance().inGameUiResultPanelTransform.GetComponentInChildren<RewardDialog>();
					dialog.DataCome();
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the nickname check; NickName_input.OK calls this and then waits up to 10 seconds for
	/// one of the two replies below.
	/// </summary>
	public void Rec_NickNameDuplicateCheck(string nickname)
	{
		uLink.NetworkView.Get(this).RPC("Check_DuplicateNickName", RPCMode.Server, nickname);
	}

	/// <summary>
	/// Reply for a free nickname. NickName_input.Fine stores it, saves and disconnects, and the
	/// disconnect handler then reconnects, sending the new nickname with the connect request.
	/// </summary>
	[RPC] public void Check_DuplicateNickName_Fine(string nickname)
	{
		Debug.Log("Check_DuplicateNickName_Fine 1");
		if (PlayerData.instance != null)
		{
			Debug.Log("Check_DuplicateNickName_Fine");
			PlayerData.instance._nickinput.Fine(nickname);
		}
	}
	/// <summary>
	/// Reply for a taken nickname: stops the 10-second wait and shows the duplicate warning.
	/// </summary>
	[RPC] public void Check_DuplicateNickName_No(string nickname)
	{
		Debug.Log("Check_DuplicateNickName_No 1");
		if (PlayerData.instance != null)
		{
			Debug.Log("Check_DuplicateNickName_No");
			PlayerData.instance._nickinput.Not_Fine();
		}
	}

	/// <summary>
	/// Asks the server for this player's record; Rec_PlayerInfobyNickname below is the [RPC] that
	/// writes such a record into the hall page.
	/// </summary>
	public void Rec_MyPlayerInfobyNickname(string nickname)
	{
		uLink.NetworkView.Get(this).RPC("MY_PlayerInfobyNickname", RPCMode.Server, nickname);
	}
	
	/// <summary>
	/// Writes weekly rank, hero, cs and time, plus top cs, total cs and play count, into the hall
	/// page's MyRecord. The data is dropped when no object named MainUI is in the scene.
	/// </summary>
	[RPC] public void Rec_PlayerInfobyNickname(int weekrank, int weekhero, int weekcs, int weektime, int topcs, int totalcs, int playcount)
	{
		if (PlayerData.instance != null)
		{
			GameObject main = GameObject.Find("MainUI");
			if (main != null) {
				MyRecord myrecordmes = main.GetComponent<MainUI>()._hallPage.myrecord;
				myrecordmes.Update_MyWeeklyCsRecord(weekrank, weekhero, weekcs, weektime, topcs, totalcs, playcount);
			}
		}
	}

	/// <summary>
	/// idx goes with the request, and the two handlers below use it to pick a hall-list slot, so it
	/// must be a valid index into hall_list.list.
	/// </summary>
	public void Rec_PlayerInfobyRank(int idx, int rank)
	{
		uLink.NetworkView.Get(this).RPC("_PlayerInfobyRank", RPCMode.Server, idx, rank);
	}
	/// <summary>
	/// Fills slot idx of the hall list with the ranked player's nickname, hero, cs and time, if
	/// MainUI is present.
	/// </summary>
	[RPC] public void Res_PlayerInfobyRank(int idx, string nickname, int heroid, int cs, int time)
	{
		if (PlayerData.instance != null)
		{
			GameObject main = GameObject.Find("MainUI");
			if (main != null) {
				HALL_LIST tmp = main.GetComponent<MainUI>()._hallPage.hall_list;
				tmp.list[idx].receive_rank(nickname, heroid, cs, time);
			}
		}
	}
	/// <summary>
	/// Tells slot idx that no entry came back for its rank.
	/// </summary>
	[RPC] public void NoRes_PlayerInfobyRank(int idx)
	{
		if (PlayerData.instance != null)
		{
			GameObject main = GameObject.Find("MainUI");
			if (main != null) {
				HALL_LIST tmp = main.GetComponent<MainUI>()._hallPage.hall_list;
				tmp.list[idx].Cantreceive_rank();
			}
		}
	}

	/// <summary>
	/// Sends the nickname to the server's play-count update.
	/// </summary>
	public void Rec_PlayerPlayCountUp(string nickname)
	{
		uLink.NetworkView.Get(this).RPC("_PlayerPlayCountUp", RPCMode.Server, nickname);
	}
	
		public void Rec_PlayerUpDateCash(string nickname, int totalcash, int addbuycash)
	{
		uLink.NetworkView.Get(this).RPC("_PlayerUpDateCash", RPCMode.Server, nickname, totalcash, addbuycash);
	}
}
