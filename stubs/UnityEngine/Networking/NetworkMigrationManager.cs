// Stand-in for the Unity engine's host migration (UNet; not Unity's code). The host sets the
// peers; LostHostOnClient tells the manager its host is gone; FindNewHost picks the peer with the
// lowest connection id other than the lost host and says if it is this one; BecomeNewHost starts
// the server here.
namespace UnityEngine.Networking.NetworkSystem
{
    public class PeerInfoMessage
    {
        public int connectionId;
        public string address;
        public int port;
        public bool isHost;
        public bool isYou;
    }
}

namespace UnityEngine.Networking
{
    using NetworkSystem;

    public class NetworkMigrationManager : MonoBehaviour
    {
        public enum SceneChangeOption { StayInOnlineScene, SwitchToOfflineScene }

        int lostHost = -1;
        public PeerInfoMessage[] peers = new PeerInfoMessage[0];
        public NetworkClient client;
        public string newHostAddress;

        public bool LostHostOnClient(NetworkConnection conn)
        {
            lostHost = conn.connectionId;
            SceneChangeOption sceneChange;
            OnClientDisconnectedFromHost(conn, out sceneChange);
            return true;
        }

        protected virtual void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
        {
            sceneChange = SceneChangeOption.StayInOnlineScene;
        }

        protected virtual void OnServerHostShutdown() { }

        public virtual bool FindNewHost(out PeerInfoMessage newHostInfo, out bool youAreNewHost)
        {
            newHostInfo = null;
            foreach (PeerInfoMessage p in peers)
                if (p.connectionId != lostHost && (newHostInfo == null || p.connectionId < newHostInfo.connectionId)) newHostInfo = p;
            youAreNewHost = newHostInfo != null && newHostInfo.isYou;
            if (newHostInfo != null) newHostAddress = newHostInfo.address;
            return newHostInfo != null;
        }

        public bool BecomeNewHost(int port)
        {
            NetworkServer.active = true;
            if (NetworkManager.singleton) NetworkManager.singleton.isNetworkActive = true;
            return true;
        }

        public void Reset(int reconnectId) { lostHost = reconnectId; }
    }
}
