// Stand-in for the Unity engine's networking (UNet; not Unity's code), in one process with no
// sockets. The server, the host's own client and any client that joins it all live here: hosting
// loads the online scene and spawns the player through OnServerAddPlayer; StopHost loads the
// offline scene. The manager is kept across scene loads, as UNet keeps it.
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class SyncVarAttribute : System.Attribute { }

    public class CommandAttribute : System.Attribute { }

    public class ClientRpcAttribute : System.Attribute { }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";
        static readonly List<Transform> startPositions = new List<Transform>();
        static int startIndex;
        static NetworkConnection arriving;

        public string onlineScene = "";
        public string offlineScene = "";
        public GameObject playerPrefab;
        public string matchName = "default";
        public int matchPort = 7777;
        public string networkAddress = "localhost";
        public NetworkMatch matchMaker;
        public List<MatchInfoSnapshot> matches;
        public NetworkClient client;
        public bool isNetworkActive;

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartMatchMaker()
        {
            if (!matchMaker) matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker) Destroy(matchMaker);
            matchMaker = null;
        }

        /// <summary>Names the matchmaking server; the in-process matchmaker needs none.</summary>
        public void SetMatchHost(string newHost, int port, bool https) { }

        public NetworkClient StartHost(MatchInfo info)
        {
            NetworkServer.Listen(info, matchPort);
            return StartHost();
        }

        public NetworkClient StartHost()
        {
            NetworkServer.active = true;
            isNetworkActive = true;
            client = new NetworkClient { connection = new NetworkConnection(), isConnected = true };
            OnStartHost();
            Arrive(client.connection);
            return client;
        }

        /// <summary>Connects to the host of this process when one runs, through the match or at a loopback address.</summary>
        public NetworkClient StartClient(MatchInfo info = null)
        {
            isNetworkActive = true;
            client = new NetworkClient();
            if (NetworkServer.active && (info != null || NetworkTransport.Loopback(networkAddress)))
            {
                client.connection = NetworkServer.Connect();
                client.isConnected = true;
                Arrive(client.connection);
            }
            else
            {
                var lost = new NetworkConnection();
                Engine.Post(() => OnClientDisconnect(lost));
            }
            return client;
        }

        void Arrive(NetworkConnection conn)
        {
            if (!string.IsNullOrEmpty(onlineScene) && onlineScene != SceneManager.GetActiveScene().name)
            {
                networkSceneName = onlineScene;
                arriving = conn;
                SceneManager.LoadScene(onlineScene);
            }
            else OnClientSceneChanged(conn);
        }

        internal static void SceneLoaded()
        {
            if (arriving == null || SceneManager.GetActiveScene().name != networkSceneName) return;
            NetworkConnection conn = arriving;
            arriving = null;
            if (singleton && NetworkServer.active) singleton.OnClientSceneChanged(conn);
        }

        public void StopHost()
        {
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
            NetworkServer.Shutdown();
            isNetworkActive = false;
            if (!string.IsNullOrEmpty(offlineScene)) SceneManager.LoadScene(offlineScene);
        }

        public void StopClient()
        {
            if (client != null) client.Disconnect();
            client = null;
            arriving = null;
            NetworkClient.active = false;
            isNetworkActive = false;
            if (!string.IsNullOrEmpty(offlineScene)) SceneManager.LoadScene(offlineScene);
        }

        /// <summary>The registered start positions, taken in turn; null when the scene has none.</summary>
        public Transform GetStartPosition()
        {
            startPositions.RemoveAll(t => !t);
            return startPositions.Count == 0 ? null : startPositions[startIndex++ % startPositions.Count];
        }

        public static void RegisterStartPosition(Transform start) { startPositions.Add(start); }

        public virtual void OnStartHost() { }

        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

        public virtual void OnServerDisconnect(NetworkConnection conn) { }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

        public virtual void OnClientSceneChanged(NetworkConnection conn) { }

        internal static void Reset()
        {
            singleton = null;
            networkSceneName = "";
            startPositions.Clear();
            startIndex = 0;
            arriving = null;
            NetworkServer.Shutdown();
            NetworkClient.active = false;
            ClientScene.ready = null;
            NetworkIdentity.spawned.Clear();
        }
    }

    public class NetworkStartPosition : MonoBehaviour
    {
        void Awake() { NetworkManager.RegisterStartPosition(transform); }
    }

    public class NetworkConnection
    {
        public int connectionId;
        public bool isReady;
        internal readonly Dictionary<short, GameObject> players = new Dictionary<short, GameObject>();

        /// <summary>
        /// Does nothing in this stub; UNet resets the connection's message statistics here.
        /// </summary>
        public void ResetStats() { }
    }

    public static class NetworkServer
    {
        static int lastConnection;

        public static bool active { get; internal set; }

        /// <summary>
        /// Only marks the server active. The match and port are ignored and no socket is bound,
        /// whereas UNet opens the port to listen on.
        /// </summary>
        public static bool Listen(MatchInfo matchInfo, int listenPort)
        {
            active = true;
            return true;
        }

        internal static NetworkConnection Connect() { return new NetworkConnection { connectionId = ++lastConnection }; }

        public static void Shutdown()
        {
            active = false;
            lastConnection = 0;
        }

        /// <summary>
        /// A player without a NetworkIdentity is given one here, whereas UNet refuses such a player
        /// and returns false. The player is also not spawned on other clients, which UNet does.
        /// </summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            if (!active) return false;
            conn.players[playerControllerId] = player;
            if (!player.GetComponent<NetworkIdentity>()) player.AddComponent<NetworkIdentity>();
            bool local = conn.connectionId == 0;
            var behaviours = player.components.FindAll(c => c is NetworkBehaviour).ConvertAll(c => (NetworkBehaviour)c);
            foreach (NetworkBehaviour b in behaviours)
            {
                b.isLocalPlayer = local;
                b.connectionToClient = conn;
                b.playerControllerId = playerControllerId;
            }
            if (local)
                foreach (NetworkBehaviour b in behaviours) b.OnStartLocalPlayer();
            return true;
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            return AddPlayerForConnection(conn, player, playerControllerId);
        }
    }

    public class NetworkClient
    {
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        public static bool active { get; internal set; }

        public NetworkConnection connection { get; internal set; }
        public bool isConnected { get; internal set; }

        public NetworkClient() { active = true; }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }

        /// <summary>Reaches the server of this process on a later frame, when one listens.</summary>
        public void Connect(MatchInfo matchInfo)
        {
            Engine.Post(() =>
            {
                if (!NetworkServer.active) return;
                connection = NetworkServer.Connect();
                isConnected = true;
                NetworkMessageDelegate h;
                if (handlers.TryGetValue(MsgType.Connect, out h)) h(new NetworkMessage { msgType = MsgType.Connect, conn = connection });
            });
        }

        /// <summary>
        /// The address and port are ignored, so this succeeds only when a server runs in this
        /// process; UNet connects to the given host.
        /// </summary>
        public bool ReconnectToNewHost(string serverIp, int serverPort)
        {
            isConnected = NetworkServer.active;
            return isConnected;
        }

        public void Disconnect() { isConnected = false; }
    }

    public static class ClientScene
    {
        internal static NetworkConnection ready;

        public static bool Ready(NetworkConnection conn)
        {
            ready = conn;
            conn.isReady = true;
            return true;
        }

        /// <summary>
        /// Calls OnServerAddPlayer on the singleton at once instead of sending the request to the
        /// server as UNet does, so the override has run before this returns.
        /// </summary>
        public static bool AddPlayer(short playerControllerId)
        {
            if (ready == null || !NetworkServer.active) return false;
            NetworkManager.singleton.OnServerAddPlayer(ready, playerControllerId);
            return true;
        }

        /// <summary>Destroys the local player with that id.</summary>
        public static bool RemovePlayer(short playerControllerId)
        {
            GameObject player;
            if (ready == null || !ready.players.TryGetValue(playerControllerId, out player)) return false;
            ready.players.Remove(playerControllerId);
            if (player)
                foreach (Component c in player.components.ToArray())
                    if (c is NetworkBehaviour b) b.OnNetworkDestroy();
            Object.Destroy(player);
            return true;
        }
    }

    public class MsgType
    {
        public const short Connect = 32;
    }

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class Utility
    {
        /// <summary>Hands the relay its token; the in-process relay checks none.</summary>
        public static void SetAccessTokenForNetwork(Types.NetworkID netId, Types.NetworkAccessToken accessToken) { }
    }

    public class NetworkCRC
    {
        /// <summary>
        /// Records nothing in this stub; UNet keeps the name and channel for its script CRC check.
        /// </summary>
        public static void RegisterBehaviour(string name, int channel) { }
    }
}
