/*
 * Handles UNET host migration when a client loses its host. The disconnect popup is shown first,
 * then FindNewHost decides whether this peer takes over. A new host restarts hosting on the match
 * port and hides the popup, unless _isexited is set. Every other peer leaves for the Menu scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public class MyNetworkMigrationManager : NetworkMigrationManager
{

    protected override void OnServerHostShutdown()
    {
        base.OnServerHostShutdown();
    }

    PeerInfoMessage mypeerinfo;
    PeerInfoMessage nexthost;
    /// <summary>
    /// Cleared in MultiplayerUI.OnEnable; while it is true, a peer picked as the new host does not
    /// take over.
    /// </summary>
    public static bool _isexited = false;
    protected override void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
    {
        base.OnClientDisconnectedFromHost(conn, out sceneChange);
        UIManager.obj.ShowDisconnectPopup();

        bool isnewhost;
        // FindNewHost picks the next host from known peers and says, through isnewhost, whether
        // that is this peer.
        base.FindNewHost(out mypeerinfo, out isnewhost);
        // nexthost refers to the same peer info that FindNewHost returned.
        nexthost = mypeerinfo;

        if (isnewhost)
        {
            if (!_isexited)
            {
                BecomeNewHost(NetworkManager.singleton.matchPort);
                print("becoming new host now..HUH>>>>>>>>>>>>>>>>>.. ");
                Reset(mypeerinfo.connectionId);
                UIManager.obj.HideDisconnectPopup();
            }
        }
        else
        {
            print("is clinet.. disconnecting code here..");
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }


    }

    void ReconnectClient()
    {
        // Reconnects this client to the migrated host's address on the match port.
        base.client.ReconnectToNewHost(base.newHostAddress, NetworkManager.singleton.matchPort);
    }



}
