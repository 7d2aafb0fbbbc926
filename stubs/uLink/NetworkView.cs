// Stand-in for uLink's NetworkView (not uLink's code): sends a behaviour's RPCs; RPCMode.Server calls the connected
// LobbyServer's method of that name, whose replies come back to that behaviour a frame later.
namespace uLink
{
	public class NetworkView
	{
		readonly UnityEngine.MonoBehaviour owner;

		NetworkView(UnityEngine.MonoBehaviour owner)
		{
			this.owner = owner;
		}

		public static NetworkView Get(UnityEngine.MonoBehaviour behaviour)
		{
			return new NetworkView(behaviour);
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Network.SendToServer(owner, name, args);
		}
	}
}
