// Stand-in for uLink's Network (not uLink's code): a client connection to a LobbyServer started in this process at the
// same host and port; no socket is opened. Connecting, failing and disconnecting are told a frame later by broadcasting
// uLink_OnConnectedToServer(IPEndPoint), uLink_OnFailedToConnect(error) or uLink_OnDisconnectedFromServer(mode).
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace uLink
{
	public static class Network
	{
		public static bool isAuthoritativeServer;

		static NetworkStatus mStatus = NetworkStatus.Disconnected;
		static LobbyServer server;
		// Lives as long as the connection; Engine.Reset destroys it, which ends the connection with the old scene.
		static GameObject marker;
		// Counts connections, so that what was in flight for an ended one is dropped.
		static int connection;

		public static NetworkStatus status
		{
			get
			{
				if (mStatus != NetworkStatus.Disconnected && marker == null)
				{
					Close();
				}
				return mStatus;
			}
		}

		public static NetworkConnectionError Connect(string host, int port, string password, params object[] loginData)
		{
			if (status != NetworkStatus.Disconnected)
			{
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			mStatus = NetworkStatus.Connecting;
			int id = ++connection;
			marker = new GameObject("uLink connection");
			marker.active = false;
			Object.DontDestroyOnLoad(marker);
			Engine.Post(() =>
			{
				if (id != connection)
				{
					return;
				}
				LobbyServer found = LobbyServer.Find(host, port);
				if (found == null)
				{
					Close();
					Engine.Broadcast("uLink_OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
					return;
				}
				server = found;
				mStatus = NetworkStatus.Connected;
				IPAddress address;
				if (!IPAddress.TryParse(host, out address))
				{
					address = IPAddress.Loopback;
				}
				Engine.Broadcast("uLink_OnConnectedToServer", new IPEndPoint(address, port));
			});
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			End(NetworkDisconnection.Disconnected);
		}

		internal static void ServerStopped(LobbyServer stopped)
		{
			if (server == stopped)
			{
				End(NetworkDisconnection.LostConnection);
			}
		}

		static void End(NetworkDisconnection mode)
		{
			if (status == NetworkStatus.Disconnected)
			{
				return;
			}
			Close();
			Engine.Post(() => Engine.Broadcast("uLink_OnDisconnectedFromServer", mode));
		}

		static void Close()
		{
			mStatus = NetworkStatus.Disconnected;
			server = null;
			connection++;
			if (marker != null)
			{
				Object.Destroy(marker);
			}
			marker = null;
		}

		internal static void SendToServer(UnityEngine.MonoBehaviour sender, string name, object[] args)
		{
			if (status != NetworkStatus.Connected)
			{
				Debug.Log("uLink: not connected, RPC " + name + " dropped");
				return;
			}
			server.Receive(sender, name, args);
		}

		// Called by LobbyServer: the reply reaches the sender's method a frame later, unless the sender was destroyed
		// or its connection ended meanwhile.
		internal static void Reply(UnityEngine.MonoBehaviour sender, string name, object[] args)
		{
			int id = connection;
			Engine.Post(() =>
			{
				if (id != connection || sender == null || mStatus != NetworkStatus.Connected)
				{
					return;
				}
				Call(sender, name, args, BindingFlags.Public | BindingFlags.NonPublic);
			});
		}

		internal static void Call(object target, string name, object[] args, BindingFlags visibility)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.DeclaredOnly | visibility))
				{
					if (m.Name == name && m.GetParameters().Length == args.Length)
					{
						try
						{
							m.Invoke(target, args);
						}
						catch (TargetInvocationException e)
						{
							ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
						return;
					}
				}
			}
			Debug.Log("uLink: no RPC " + name + " with " + args.Length + " arguments on " + target.GetType().Name);
		}
	}
}
