using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;
using UnityEngine.UI;

/// <summary>
/// Menu flow for online play: list public matches, join the first one with a free slot, or host a
/// new match when the list comes back empty.
/// </summary>
public class RNetworkMaster : MonoBehaviour
{
    public GameObject init;
    public GameObject searching;
    public Text statustext;

    private NetworkManager mymanager;

    private List<MatchInfoSnapshot> totalmatches = new List<MatchInfoSnapshot>();

    /// <summary>
    /// Set by whichever of join or create succeeds last, so other code can read the node and
    /// network ids of the current match.
    /// </summary>
    public static NodeID nodeid;
    public static NetworkID networkid;

    public static NetworkMatch mymatchmaker;

    void Start()
    {
        mymanager = NetworkManager.singleton;

        init.SetActive(true);
        searching.SetActive(false);
    }

    public void OnBackClick()
    {
        UIManager.obj.ShowAvatarSelection();
    }

    public void OnFindMatchClick()
    {
        // Asks for page 0 with up to 20 results and no name filter; only those 20 are ever
        // considered when picking a match.
        mymanager.matchMaker.ListMatches(0, 20, string.Empty, false, 0, 0, OnListMatchCallBack);

        init.SetActive(false);
        searching.SetActive(true);
    }

    public void OnPlayWithFriendsClick()
    {
    }

    /// <summary>
    /// On failure nothing happens, so the status text stays as it was and the searching panel stays
    /// shown.
    /// </summary>
    void OnListMatchCallBack(bool success, string ext, List<MatchInfoSnapshot> mts)
    {
        if (success)
        {
            statustext.text = "Got Match Results";
            totalmatches.Clear();

            for (int count = 0; count < mts.Count; count++)
            {
                totalmatches.Add(mts[count]);
            }

            // An empty list hosts at once; a list with no free slot hosts from the join path.
            if (totalmatches.Count <= 0)
            {
                print("No Match Found");
                statustext.text = "No Matches Found.";
                CreateNewMatch();
                // This overwrites the "No Matches Found." text in the same frame, so only this
                // message is ever seen.
                statustext.text = "Creating a new match.";
            }
            else
            {
                JoinFirstOpenMatch();
                statustext.text = "Joining a Match..Please wait.";
            }
        }
    }

    /// <summary>
    /// Walks the list in order and joins the first match whose current size is below its max
    /// size, dropping it from the list; with none left it hosts a new match.
    /// </summary>
    void JoinFirstOpenMatch()
    {
        for (int count = 0; count < totalmatches.Count; count++)
        {
            MatchInfoSnapshot mt = totalmatches[count];

            if (mt.currentSize < mt.maxSize)
            {
                totalmatches.RemoveAt(count);
                mymanager.matchMaker.JoinMatch(mt.networkId, string.Empty, string.Empty, string.Empty, 0, 0, MatchJoinCallBack);
                return;
            }
        }
        CreateNewMatch();
    }

    void MatchJoinCallBack(bool success, string ext, MatchInfo info)
    {
        if (success)
        {
            print("Match Joined Success..");
            statustext.text = "Joined Success.";
            mymanager.StartClient(info);
            statustext.text = "Starting Scene.";

            nodeid = info.nodeId;
            networkid = info.networkId;
        }
        else
        {
            // The failed match was dropped from the list, so this tries the next one.
            JoinFirstOpenMatch();
        }
    }

    void CreateNewMatch()
    {
        // Random.Range with ints excludes the upper bound, so the index is 0 to 3 and OnLineScenes
        // needs at least four entries.
        MyNetworkManager.SharingSceneIndex = Random.Range(0,4);
        MyNetworkManager.obj.onlineScene = NetworkManager.networkSceneName = MyNetworkManager.obj.OnLineScenes[MyNetworkManager.SharingSceneIndex];
        // Each int range gives 0 to 8, so for example 3 and 7 give "CaltaVo3B7"; different hosts
        // can end up with the same name.
        string name = "CaltaVo" + Random.Range(0, 9) + "B" + Random.Range(0, 9);
        mymanager.matchName = name;
        // Creates an advertised match with room for 10 players and no password.
        mymanager.matchMaker.CreateMatch(name, 10, true, string.Empty, string.Empty, string.Empty, 0, 0, MatchCreateCallBack);
    }

    void MatchCreateCallBack(bool success, string ext, MatchInfo info)
    {
        if (success)
        {
            print("MatchCreateSuccess");
            print("Got Match Name:" + mymanager.matchName);
            mymanager.StartHost(info);
            statustext.text = "Starting as Host..";

            nodeid = info.nodeId;
            networkid = info.networkId;
        }
    }
}
