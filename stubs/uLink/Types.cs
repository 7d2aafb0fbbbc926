// Stand-in for uLink's small types (not uLink's code): the base behaviour, player handle and the enums the callers name.
namespace uLink
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}

	public struct NetworkPlayer
	{
		public static readonly NetworkPlayer unassigned = new NetworkPlayer();
	}

	/// <summary>
	/// Only Server is defined here, unlike uLink's RPCMode, which also has modes such as All and
	/// Others.
	/// </summary>
	public enum RPCMode
	{
		Server
	}

	public enum NetworkStatus
	{
		Disconnected,
		Connecting,
		Connected
	}

	public enum NetworkDisconnection
	{
		Disconnected,
		LostConnection,
		Redirected
	}

	public enum NetworkStartEvent
	{
	}

	public enum NetworkConnectionError
	{
		NoError,
		AlreadyConnectedToAnotherServer,
		ApprovalDenied,
		ConnectionBanned,
		ConnectionFailed,
		ConnectionTimeout,
		CreateSocketOrThreadFailure,
		DetectedDuplicatePlayerID,
		EmptyConnectTarget,
		IncompatibleVersions,
		IncorrectParameters,
		InternalDirectConnectFailed,
		InvalidPassword,
		IsAuthoritativeServer,
		LimitedPlayers,
		NATPunchthroughFailed,
		NATTargetConnectionLost,
		NATTargetNotConnected,
		ProxyServerNotEnabled,
		ProxyServerOutOfPorts,
		ProxyTargetNotConnected,
		ProxyTargetNotRegistered,
		RSAPublicKeyMismatch,
		TooManyConnectedPlayers
	}
}
