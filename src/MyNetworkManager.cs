/*
 * Extends the UNET NetworkManager with the hero and scene lists the menu uses, a static obj
 * handle, and match teardown. Start points the matchmaker at a fixed matchmaking host over HTTPS
 * on port 443. The server spawns each player from playerPrefab at a start position, while clients
 * mark themselves ready and request player 0 after each scene change. Leaving depends on joinedas,
 * which MultiplayerUI's callbacks set: a client drops its own connection and a host destroys the
 * match, both with the IDs stored in MultiplayerUI. A successful reply loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Analytics;
public class MyNetworkManager : NetworkManager
{  public static int SharingSceneIndex;
    public GameObject[] AllHeros;
    public string[] OnLineScenes;
    public static int selectedHeroIndex;
    public static MatchInfo currentmatchinfo;
    /// <summary>
    /// "client" or "host" after a successful join or create; while it is empty, both teardown
    /// methods do nothing.
    /// </summary>
    public static string joinedas = string.Empty;
        
    public static MyNetworkManager obj;

    void Start()
    {
       
        obj = this;
        NetworkManager.singleton.StartMatchMaker();
        NetworkManager.singleton.SetMatchHost("eu1-mm.unet.unity3d.com", 443, true);
    }


    public void StartMatchMaker()
    {
        // Guarded so that a second call neither restarts nor stops the matchmaker again.
        if (!NetworkManager.singleton.matchMaker)
        {
            NetworkManager.singleton.StartMatchMaker();
        }
    }

    public void StopMatchMaker()
    {
        if (NetworkManager.singleton.matchMaker)
        {
            NetworkManager.singleton.StopMatchMaker();
        }
    }


    void OnApplicationFocus(bool focus)
    {
    }


    public override void OnStartHost()
    {
        base.OnStartHost();
        print("Host Started from callback");
    }
     public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);
        conn.ResetStats();
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        base.OnServerDisconnect(conn);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        CreatePlayer(conn, playerControllerId);



    }

    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        // On every scene change the client sends Ready and then requests player controller 0.
        ClientScene.Ready(conn);
        ClientScene.AddPlayer(0);
    }

    public void CreatePlayer(NetworkConnection conn, short pcid)
    {


        // The player prefab is placed at GetStartPosition's position and bound to the connection
        // with the given controller id.
        GameObject player = GameObject.Instantiate(playerPrefab, GetStartPosition().position, Quaternion.identity);
        NetworkServer.AddPlayerForConnection(conn, player, pcid);

    }

    /// <summary>
    /// With a matchmaker, only the drop or destroy request is sent, and the scene change waits for
    /// HandleBasicResponseDelegate. Without one, the local server or host is shut down directly and
    /// no scene is loaded here.
    /// </summary>
    public void DestroyExistingMatch()
    {
        if (joinedas == "client")
        {
            if (matchMaker)
            {

                matchMaker.DropConnection(MultiplayerUI.networkid, MultiplayerUI.nodeid, 0, HandleBasicResponseDelegate);
            }
            else if (NetworkServer.active)
            {
                NetworkServer.Shutdown();
            }

            print("Connection Dropping from client");

        }


        else if (joinedas == "host")
        {
            if (matchMaker)
            {
                matchMaker.DestroyMatch(MultiplayerUI.networkid, 0, HandleBasicResponseDelegate);

            }
            else
            {
                StopHost();
                if (NetworkServer.active)
                {
                    NetworkServer.Shutdown();
                }
            }


            print("Connection Destroying from host");
        }


    }

    /// <summary>
    /// Unlike DestroyExistingMatch, this also disconnects the client or shuts the server down right
    /// away instead of waiting for the reply. A client without a matchmaker only logs.
    /// </summary>
    public void DestroyAndQuit()
    {
        if (joinedas == "client")
        {
            if (matchMaker)
            {



                matchMaker.DropConnection(MultiplayerUI.networkid, MultiplayerUI.nodeid, 0, HandleBasicResponseDelegate);
                client.Disconnect();

            }

            print("Connection Dropping from client");

        }


        else if (joinedas == "host")
        {
            if (matchMaker)
            {
                matchMaker.DestroyMatch(MultiplayerUI.networkid, 0, HandleBasicResponseDelegate);
                NetworkServer.Shutdown();
            }
            else
            {
                StopHost();
                NetworkServer.Shutdown();
            }

            print("Connection Destroying from host");


        }


    }

    void HandleBasicResponseDelegate(bool success, string extendedInfo)
    {
        // Menu is loaded only on success; a failed reply leaves the current scene in place.
        if (success)
        {
            print("Cleard Drop Connection.Success.");

            Application.LoadLevel("Menu");
        }
    }



}
