// Stand-in for the game's lobby server (not its code): an in-process server that the uLink stand-in connects to at its
// host and port. It keeps players in memory and answers each RPC by calling the sender's RPC method of the reply's name
// a frame later. Week ranking: best week CS, high to low (an equal CS reached later stays below); rank 1 is the top.
using System.Collections.Generic;
using System.Reflection;

namespace uLink
{
	public class LobbyServer
	{
		class Player
		{
			public string nick;
			public bool ranked;
			public long rankedOrder;
			public int weekhero;
			public int weekcs;
			public int weektime;
			public int topcs;
			public int totalcs;
			public int playcount;
			public int cash;
		}

		static readonly List<LobbyServer> running = new List<LobbyServer>();

		readonly string host;
		readonly int port;
		readonly string version;
		readonly List<Player> players = new List<Player>();
		long rankedCount;
		// The behaviour whose RPC is being handled; null when a test calls a method directly (no reply then).
		UnityEngine.MonoBehaviour sender;

		public LobbyServer(string host, int port, string version)
		{
			this.host = host;
			this.port = port;
			this.version = version;
		}

		// Listens at host:port in this process (a server already there is stopped).
		public void Start()
		{
			LobbyServer old = Find(host, port);
			if (old != null)
			{
				old.Stop();
			}
			running.Add(this);
		}

		// A client connected to it loses the connection.
		public void Stop()
		{
			if (running.Remove(this))
			{
				Network.ServerStopped(this);
			}
		}

		internal static LobbyServer Find(string host, int port)
		{
			foreach (LobbyServer s in running)
			{
				if (s.host == host && s.port == port)
				{
					return s;
				}
			}
			return null;
		}

		internal void Receive(UnityEngine.MonoBehaviour from, string name, object[] args)
		{
			sender = from;
			try
			{
				Network.Call(this, name, args, BindingFlags.Public);
			}
			finally
			{
				sender = null;
			}
		}

		void Reply(string name, params object[] args)
		{
			if (sender != null)
			{
				Network.Reply(sender, name, args);
			}
		}

		Player FindPlayer(string nickname)
		{
			return players.Find(p => p.nick == nickname);
		}

		Player Ensure(string nickname)
		{
			Player p = FindPlayer(nickname);
			if (p == null)
			{
				p = new Player();
				p.nick = nickname;
				players.Add(p);
			}
			return p;
		}

		List<Player> Ranking()
		{
			List<Player> list = players.FindAll(p => p.ranked);
			list.Sort((a, b) => a.weekcs != b.weekcs ? b.weekcs.CompareTo(a.weekcs) : a.rankedOrder.CompareTo(b.rankedOrder));
			return list;
		}

		public void Connected_LastHitServer(string nickname)
		{
			if (!string.IsNullOrEmpty(nickname))
			{
				Ensure(nickname);
			}
		}

		public void Rec_CompareVer(string ver)
		{
			if (ver != version)
			{
				Reply("Res_CompareVer", version);
			}
		}

		public void Check_DuplicateNickName(string nickname)
		{
			if (string.IsNullOrEmpty(nickname) || FindPlayer(nickname) != null)
			{
				Reply("Check_DuplicateNickName_No", nickname);
				return;
			}
			Ensure(nickname);
			Reply("Check_DuplicateNickName_Fine", nickname);
		}

		public void MY_PlayerInfobyNickname(string nickname)
		{
			Player p = FindPlayer(nickname) ?? new Player();
			int weekrank = Ranking().IndexOf(p) + 1;
			Reply("Rec_PlayerInfobyNickname", weekrank, p.weekhero, p.weekcs, p.weektime, p.topcs, p.totalcs, p.playcount);
		}

		public void _PlayerInfobyRank(int idx, int rank)
		{
			List<Player> ranking = Ranking();
			if (rank < 1 || rank > ranking.Count)
			{
				Reply("NoRes_PlayerInfobyRank", idx);
				return;
			}
			Player p = ranking[rank - 1];
			Reply("Res_PlayerInfobyRank", idx, p.nick, p.weekhero, p.weekcs, p.weektime);
		}

		public void CompareWeekCS(string nickname, int heroid, int cs, int time)
		{
			if (string.IsNullOrEmpty(nickname))
			{
				Reply("Res_NotWeekRankChange");
				return;
			}
			Player p = Ensure(nickname);
			if (cs > p.topcs)
			{
				p.topcs = cs;
			}
			p.totalcs += cs;
			List<Player> before = Ranking();
			int oldRank = p.ranked ? before.IndexOf(p) + 1 : before.Count + 1;
			if (!p.ranked || cs > p.weekcs)
			{
				p.ranked = true;
				p.rankedOrder = ++rankedCount;
				p.weekhero = heroid;
				p.weekcs = cs;
				p.weektime = time;
			}
			List<Player> after = Ranking();
			int newRank = after.IndexOf(p) + 1;
			if (newRank < oldRank)
			{
				Player other = after[newRank];
				Reply("Res_WeekRankChange", oldRank - newRank, other.weekhero, other.nick, newRank + 1, other.weekcs);
			}
			else
			{
				Reply("Res_NotWeekRankChange");
			}
		}

		public void _PlayerUpDateCash(string nickname, int totalcash, int addbuycash)
		{
			if (!string.IsNullOrEmpty(nickname))
			{
				Ensure(nickname).cash = totalcash;
			}
		}

		public void _PlayerPlayCountUp(string nickname)
		{
			if (!string.IsNullOrEmpty(nickname))
			{
				Ensure(nickname).playcount++;
			}
		}
	}
}
