// Unity engine stand-in: the legacy networking and master server (filled by the multiplayer issue).
namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum ConnectionTesterStatus { Error = -2, Undetermined = -1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, LimitedNATPunchthroughPortRestricted = 5 }
	public struct NetworkPlayer { public string ipAddress { get { return "127.0.0.1"; } } }
	public struct NetworkMessageInfo { }
	public class HostData { public string gameName, comment; public int connectedPlayers; }

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args) { }
		public void RPC(string name, NetworkPlayer target, params object[] args) { }
	}

	public static class Network
	{
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
		public static bool isMessageQueueRunning = true;
		public static void InitializeServer(int connections, int listenPort, bool useNat) { }
		public static void InitializeServer(int connections, int listenPort) { }
		public static bool HavePublicAddress() { return false; }
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Undetermined; }
		public static void Connect(string IP, int remotePort) { }
		public static void Connect(HostData hostData) { }
		public static void Disconnect() { }
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static void SetLevelPrefix(int prefix) { }
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return null; }
		public static void RemoveRPCs(NetworkPlayer player) { }
		public static void DestroyPlayerObjects(NetworkPlayer player) { }
		internal static void Receber() { }
	}

	public static class MasterServer
	{
		public static void RegisterHost(string gameTypeName, string gameName, string comment) { }
		public static void UnregisterHost() { }
		public static void RequestHostList(string gameTypeName) { }
		public static HostData[] PollHostList() { return new HostData[0]; }
		public static void ClearHostList() { }
	}
}
