/*
 * Drives the multiplayer menu: sign-in or guest login, then three tabs for quick play, joining a
 * listed match and creating one. All matchmaking goes through the UNET matchmaker on
 * NetworkManager.singleton. The pending request's mode is kept in clickedbutton, and
 * OnListMatchCallBack branches on it: "listonly" rebuilds the clickable match rows from refnode,
 * while "autojoin" joins the first match with room or creates one. Match names carry the theme
 * after an "xx@" separator. The chosen theme sets MyNetworkManager.SharingSceneIndex, which picks
 * the online scene before a match is created. Successful create or join callbacks start the host
 * or client and keep the match's node and network IDs in static fields that MyNetworkManager reads
 * when leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;
using System.Text.RegularExpressions;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using CoverShooter;
public class MultiplayerUI : MonoBehaviour
{
    public GameObject LoginPage;
    public GameObject MultiPlayer;
    public InputField namefield;
    /// <summary>
    /// Latest listing from the matchmaker; _highlightindex indexes into it when joining, and
    /// JoinFirstOpenMatch removes entries as it tries them.
    /// </summary>
    private List<MatchInfoSnapshot> totalmatches = new List<MatchInfoSnapshot>();
    private string playername;
    private string create_selecttheme;
    public Text DISPLAYPLAYERNAME;
    public GameObject gsigninbutton;
    public GameObject namechangetext;
    public Slider PlayerCountSlider;
    public Text PlayerCountDisplay;
    public Text StatusDisp;
    public InputField matchinputname;

    public GameObject SideStrip;
    [Header("Images")]
    public Sprite quickplay_bw;
    [Header("Images")]
    public Sprite quickplay_color;
    public Sprite join_bw;
    public Sprite join_color;
    public Sprite create_bw;
    public Sprite create_color;
    public GameObject hi1;
    public GameObject hi2;
    public GameObject hi3;
    public GameObject hi4;
    public GameObject hi5;
    public GameObject quickplay;
    public GameObject joinmatch;
    public GameObject creatematch;
    public GameObject quickplayobj;
    public GameObject creatematchobj;
    public GameObject joinmatchobj;
    /// <summary>
    /// Set from the MatchInfo of a successful create or join; MyNetworkManager passes them to
    /// DropConnection or DestroyMatch when the match is left.
    /// </summary>
    public static NodeID nodeid;
    public static NetworkID networkid;
    public static NetworkMatch mymatchmaker;

    public GameObject refnode;
    /// <summary>
    /// Row objects for the current listing, in the same order as totalmatches, so row i shows match
    /// i.
    /// </summary>
    public List<GameObject> allnodes = new List<GameObject>();
    /// <summary>
    /// Selected row; reset to 0 after each listing and set from the clicked row's name.
    /// </summary>
    private int _highlightindex;
    public GameObject SearchingScreen;
    public Text availablecoins;

    public Color NormalColor;
    public Color HighLightColor;
    private bool _fromauto;


    void Awake()
    {
        // Subscribed once here and removed only in OnDestroy, so coin updates still reach the
        // label while this object is disabled.
        AdsManager.CoinsAddedEvent += UpdateCoinsText;
    }

    void OnDestroy()
    {
        AdsManager.CoinsAddedEvent -= UpdateCoinsText;
        PlayGameServicesHandler.PlayGamesSignInEvent -= SetGplusStatus;
    }

    public void UpdateCoinsText(int totalCoins)
    {
        availablecoins.text = totalCoins.ToString();
    }

    /// <summary>
    /// Chooses the first screen. A signed-in player who has already submitted a name (the
    /// GloryPlayerName key exists) goes straight to the quick-play tab. A signed-in player without
    /// that key sees the name field, filled with GameManager.PlayerName. Anyone not signed in sees
    /// the sign-in button on the login page.
    /// </summary>
    void CheckSignIn()
    {
        if (PlayGameServicesHandler.Instance.IsSignedIn())
        {


            if (PlayerPrefs.HasKey("GloryPlayerName"))
            {
                this.LoginPage.SetActive(false);
                MultiPlayer.SetActive(true);
                DISPLAYPLAYERNAME.text = GameManager.PlayerName;
                UIManager.UserName = DISPLAYPLAYERNAME.text;
                ShowQuickPlay();
            }
            else
            {
                namechangetext.SetActive(true);
                gsigninbutton.SetActive(false);
                namefield.text = GameManager.PlayerName;
                ShowLoginPage();
            }
        }
        else
        {
            namechangetext.SetActive(false);
            gsigninbutton.SetActive(true);
            ShowLoginPage();
        }
    }
    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so each of the three digits is
        // 0 to 8, e.g. "Match407".
        matchinputname.text = "Match" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "" + Random.Range(0, 9);
        namefield.text = GameManager.PlayerName;
        // The default theme, which HighLightTheme maps to scene index 0.
        create_selecttheme = "Forest Den";
        HighLightTheme();
        UIManager.UserName = DISPLAYPLAYERNAME.text;
    }


    /// <summary>
    /// Runs each time the menu opens: refreshes the coin count, clears the status line, re-runs the
    /// sign-in routing and hides the searching overlay. It also clears _isexited so a peer can take
    /// over as host in the next match.
    /// </summary>
    void OnEnable()
    {
        availablecoins.text = GameManager.Coins.ToString();
        StatusDisp.text = string.Empty;
        CheckSignIn();
        HideSearchScreen();
        MyNetworkMigrationManager._isexited = false;
    }

    void ShowSearchScreen(string val)
    {
        // The overlay and status line are shared by every matchmaker request; the callbacks
        // overwrite StatusDisp as a request progresses.
        StatusDisp.text = val;
        SearchingScreen.SetActive(true);
    }
    void HideSearchScreen()
    {
        SearchingScreen.SetActive(false);
    }


    public void OnBackPress()
    {
        UIManager.obj.HideAll();
        UIManager.obj.ShowModes();
    }

    public void ShowLoginPage()
    {
        this.LoginPage.SetActive(true);
        MultiPlayer.SetActive(false);
    }

    public void ShowQuickPlay()
    {
        quickplay.GetComponent<Image>().sprite = quickplay_color;
        joinmatch.GetComponent<Image>().sprite = join_bw;
        creatematch.GetComponent<Image>().sprite = create_bw;
        quickplayobj.SetActive(true);
        creatematchobj.SetActive(false);
        joinmatchobj.SetActive(false);
    }
    public void ShowJoinMatch()
    {
        quickplay.GetComponent<Image>().sprite = quickplay_bw;
        joinmatch.GetComponent<Image>().sprite = join_color;
        creatematch.GetComponent<Image>().sprite = create_bw;
        quickplayobj.SetActive(false);
        creatematchobj.SetActive(false);
        joinmatchobj.SetActive(true);
    }
    public void ShowCreateMatch()
    {
        quickplay.GetComponent<Image>().sprite = quickplay_bw;
        joinmatch.GetComponent<Image>().sprite = join_bw;
        creatematch.GetComponent<Image>().sprite = create_color;
        quickplayobj.SetActive(false);
        creatematchobj.SetActive(true);
        joinmatchobj.SetActive(false);
        PlayerCountSlider.onValueChanged.AddListener(ValueChange);
        // Shows the slider's value at once, since ValueChange only runs when the slider moves.
        PlayerCountDisplay.text = PlayerCountSlider.value.ToString();
    }

    void ValueChange(float val)
    {
        PlayerCountDisplay.text = val.ToString();


    }


    /// <summary>
    /// Highlights the clicked row and takes the selection from the row's name, not from indx: a row
    /// named "Row_3" yields 3 from the part after the underscore. OnListMatchCallBack names rows by
    /// their position, so the number matches the row's index in totalmatches.
    /// </summary>
    public void OnPointerClick(int indx, Image curr)
    {
        foreach (var item in allnodes)
        {
            item.GetComponent<Image>().color = NormalColor;
        }

        curr.GetComponent<Image>().color = HighLightColor;

        string objname = curr.gameObject.name;
        string[] parts = objname.Split('_');
        int no = int.Parse(parts[1]);
        _highlightindex = no;
        print("Got Clcik Index:" + _highlightindex);

    }
    public void LoginSubmit()
    {

    }
    public void PlayAsGuestClick()
    {
        // Guest names are "GUEST" plus three digits from 0 to 8. Nothing is saved to PlayerPrefs,
        // so the next time the menu opens, CheckSignIn shows the login page again.
        DISPLAYPLAYERNAME.text = "GUEST" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "" + Random.Range(0, 9);
        UIManager.UserName = DISPLAYPLAYERNAME.text;
        this.LoginPage.SetActive(false);
        MultiPlayer.SetActive(true);
        ShowQuickPlay();
    }

    public void GoogleSignInClick()
    {
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
        // Subscribed after the click starts sign-in; removed first so repeated attempts keep one
        // handler, and removed on success and in OnDestroy.
        PlayGameServicesHandler.PlayGamesSignInEvent -= SetGplusStatus;
        PlayGameServicesHandler.PlayGamesSignInEvent += SetGplusStatus;
    }
    public void SubmitNameClick()
    {
        // Stores the typed name and sets the GloryPlayerName key that CheckSignIn tests, so a
        // signed-in player skips the login page on later visits; the name is also saved under
        // PGSPlayerName.
        GameManager.PlayerName = namefield.text;
        DISPLAYPLAYERNAME.text = UIManager.UserName = GameManager.PlayerName;
        PlayerPrefs.SetString("GloryPlayerName", "DONEOK");
        PlayerPrefs.SetString("PGSPlayerName", UIManager.UserName);
        this.LoginPage.SetActive(false);
        MultiPlayer.SetActive(true);
        ShowQuickPlay();

    }

    public void SetGplusStatus(bool isSignedIn)
    {
        // A false result leaves the handler subscribed, so the next sign-in attempt still reports
        // back here.
        if (isSignedIn)
        {
            PlayGameServicesHandler.PlayGamesSignInEvent -= SetGplusStatus;
            CheckSignIn();
        }
    }

    public void OnCashClick()
    {
    }
    public void SelectQuickPlay()
    {
        ShowQuickPlay();
    }
    /// <summary>
    /// Mode of the pending request, read by OnListMatchCallBack: "listonly", "autojoin" or
    /// "createonly". Each new request overwrites it, so a late callback follows whichever mode was
    /// set last.
    /// </summary>
    string clickedbutton = string.Empty;
    public void SelectJoinMatch()
    {
        clickedbutton = "listonly";
        if (NetworkManager.singleton)
        {
            // Asks for page 0 with up to 20 matches; the fourth argument true filters private
            // matches out, while RefreshList and AutoJoinMatch pass false.
            NetworkManager.singleton.matchMaker.ListMatches(0, 20, "", true, 0, 0, OnListMatchCallBack);
        }

        ShowJoinMatch();
        ShowSearchScreen("Refreshing Matches.. Please wait.");

    }
    public void SelectCreateMatch()
    {
        clickedbutton = "createonly";
        ShowCreateMatch();
    }

    public void JoinSelectedMatch()
    {
        // Joins the highlighted match by its network ID; with an empty list nothing is sent.
        if (totalmatches.Count > 0)
        {
            NetworkManager.singleton.matchMaker.JoinMatch(totalmatches[_highlightindex].networkId, "", "", "", 0, 0, MatchJoinCallBack);
            ShowSearchScreen("Joining Match..");
        }
        else
        {

        }
    }

    public void RefreshList()
    {
        clickedbutton = "listonly";

        NetworkManager.singleton.matchMaker.ListMatches(0, 20, "", false, 0, 0, OnListMatchCallBack);
        ShowSearchScreen("Refreshing Matches..");
    }


    public void SelectTheme(string theme)
    {
        create_selecttheme = theme;
        HighLightTheme();
    }
    /// <summary>
    /// Maps the theme name to MyNetworkManager.SharingSceneIndex and shows only that theme's
    /// marker. Scene indices do not follow the marker order: Old City is 2, Snow World 3 and Night
    /// Village 1. An unknown name changes nothing.
    /// </summary>
    void HighLightTheme()
    {
        if (create_selecttheme == "Forest Den")
        {
            MyNetworkManager.SharingSceneIndex = 0;
            hi1.SetActive(true);
            hi2.SetActive(false);
            hi3.SetActive(false);
            hi4.SetActive(false);
            hi5.SetActive(false);

        }
        else if (create_selecttheme == "Old City")
        {
            MyNetworkManager.SharingSceneIndex = 2;
            hi1.SetActive(false);
            hi2.SetActive(true);
            hi3.SetActive(false);
            hi4.SetActive(false);
            hi5.SetActive(false);
        }
        else if (create_selecttheme == "Snow World")
        {
            MyNetworkManager.SharingSceneIndex = 3;
            hi1.SetActive(false);
            hi2.SetActive(false);
            hi3.SetActive(true);
            hi4.SetActive(false);
            hi5.SetActive(false);

        }
        else if (create_selecttheme == "Night Village")
        {
            MyNetworkManager.SharingSceneIndex = 1;
            hi1.SetActive(false);
            hi2.SetActive(false);
            hi3.SetActive(false);
            hi4.SetActive(true);
            hi5.SetActive(false);
        }
        else if (create_selecttheme == "Ghost Town")
        {
            MyNetworkManager.SharingSceneIndex = 4;
            hi1.SetActive(false);
            hi2.SetActive(false);
            hi3.SetActive(false);
            hi4.SetActive(false);
            hi5.SetActive(true);
        }
    }

    /// <summary>
    /// Inverse of HighLightTheme's mapping, used to append the theme to match names; e.g. 1 gives
    /// "Night Village", and any index outside 0 to 4 gives an empty string.
    /// </summary>
    string GetThemeNameFromIndex(int no)
    {
        string themename = string.Empty;
        if (no == 0)
        {
            themename = "Forest Den";
        }
        else if (no == 1)
        {
            themename = "Night Village";
        }
        else if (no == 2)
        {
            themename = "Old City";
        }
        else if (no == 3)
        {
            themename = "Snow World";
        }
        else if (no == 4)
        {
            themename = "Ghost Town";
        }

        return themename;
    }

    int GetIndexFromTheme(string theme)
    {
        // Names not listed below give -1.
        int themeindex = -1;

        if (theme == "Forest Den")
        {
            themeindex = 0;
        }
        else if (theme == "Night Village")
        {
            themeindex = 1;
        }
        else if (theme == "Old City")
        {
            themeindex = 2;
        }
        else if (theme == "Snow World")
        {
            themeindex = 3;
        }
        else if (theme == "Ghost Town")
        {
            themeindex = 4;
        }

        return themeindex;
    }


    public void CreateMatchClick()
    {
        clickedbutton = "createonly";
        // The match size is read from the label text, not the slider, so the label must hold a
        // whole number such as "4".
        uint sizes = uint.Parse(PlayerCountDisplay.text);
        // The scene is picked from OnLineScenes by the theme index before the request, because
        // StartHost in MatchCreateCallBack loads onlineScene.
        MyNetworkManager.obj.onlineScene = NetworkManager.networkSceneName = MyNetworkManager.obj.OnLineScenes[MyNetworkManager.SharingSceneIndex];
        // Example: "Match407" with Old City selected becomes "Match407xx@Old City"; the list
        // screen splits on "xx@" to show the name and theme in separate columns.
        string matchname = matchinputname.text + "xx@" + GetThemeNameFromIndex(MyNetworkManager.SharingSceneIndex);
        NetworkManager.singleton.matchMaker.CreateMatch(matchname, sizes, true, "", "", "", 0, 0, MatchCreateCallBack);
        ShowSearchScreen("Creating New Match..please wait");
    }

    public void AutoJoinMatch()
    {
        clickedbutton = "autojoin";
        NetworkManager.singleton.matchMaker.ListMatches(0, 20, "", false, 0, 0, OnListMatchCallBack);
        ShowSearchScreen("Searching for Players..");
    }

    void OnListMatchCallBack(bool success, string ext, List<MatchInfoSnapshot> mts)
    {
        // On a failed request only this step runs, so totalmatches and the rows keep the previous
        // listing.
        if (clickedbutton == "listonly")
        {
            HideSearchScreen();
        }

        if (success)
        {
            StatusDisp.text = "Got Match Results";
            // The list is replaced, not merged, so indices always refer to the latest response.
            totalmatches.Clear();
            for (int i = 0; i < mts.Count; i++)
            {
                totalmatches.Add(mts[i]);
            }

            if (clickedbutton == "autojoin")
            {
                if (totalmatches.Count <= 0)
                {
                    print("No Match Found");
                    StatusDisp.text = "No Matches Found.";
                    CreateNewMatch();
                    // CreateNewMatch has already set its own overlay text; this overwrites it.
                    StatusDisp.text = "Creating a new match.";
                }
                else
                {
                    JoinFirstOpenMatch();
                    StatusDisp.text = "Joining a Match..Please wait.";
                }
            }
            else if (clickedbutton == "listonly")
            {
                StatusDisp.text = "Found:" + totalmatches.Count;
                // Old rows are destroyed first, so the row count always equals the number of
                // matches returned.
                for (int i = 0; i < allnodes.Count; i++)
                {
                    Destroy(allnodes[i]);
                }
                allnodes.Clear();
                for (int i = 0; i < totalmatches.Count; i++)
                {
                    // Each row is a copy of the template refnode, placed under the same parent
                    // with the same position and scale. Its children are expected in the order
                    // name, player count, theme.
                    GameObject nd = Instantiate(refnode);
                    nd.SetActive(true);
                    nd.transform.parent = refnode.transform.parent;
                    nd.transform.localPosition = refnode.transform.localPosition;
                    nd.transform.localScale = refnode.transform.localScale;

                    nd.name = "Row_" + i;
                    MatchInfoSnapshot item = totalmatches[i];
                    string whole = item.name;
                    // Names without "xx@" give a one-element array, so nameparts[1] throws for rows
                    // created outside this menu.
                    string[] nameparts = Regex.Split(whole, "xx@");
                    nd.transform.GetChild(0).GetComponent<Text>().text = nameparts[0];
                    // Example: a match with 3 of 10 slots filled shows "3/10".
                    nd.transform.GetChild(1).GetComponent<Text>().text = item.currentSize.ToString() + "/" + item.maxSize.ToString();
                    nd.transform.GetChild(2).GetComponent<Text>().text = nameparts[1];
                    allnodes.Add(nd);

                    EventTrigger trigger = nd.GetComponent<EventTrigger>();
                    EventTrigger.Entry pointerDown = new EventTrigger.Entry();
                    pointerDown.eventID = EventTriggerType.PointerClick;
                    // tempno holds this iteration's index so each listener keeps its own value
                    // instead of sharing i.
                    int tempno = i;
                    pointerDown.callback.AddListener((eventData) => { OnPointerClick(tempno, nd.GetComponent<Image>()); });
                    trigger.triggers.Add(pointerDown);
                }

                // The first row starts highlighted, matching _highlightindex 0.
                _highlightindex = 0;
                if (allnodes.Count > 0)
                {
                    allnodes[0].GetComponent<Image>().color = HighLightColor;
                }

            }


        }
    }
    /// <summary>
    /// Joins the first match that still has a free slot and drops it from the list, so a failed join
    /// tries the next one; when none is left a new match is created.
    /// </summary>
    void JoinFirstOpenMatch()
    {
        for (int i = 0; i < totalmatches.Count; i++)
        {
            MatchInfoSnapshot item = totalmatches[i];
            // Example: with sizes 10/10 and then 3/10, the first is skipped and the second is
            // joined.
            if (item.currentSize < item.maxSize)
            {
                totalmatches.RemoveAt(i);
                NetworkManager.singleton.matchMaker.JoinMatch(item.networkId, "", "", "", 0, 0, MatchJoinCallBack);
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
            StatusDisp.text = "Joined Success.";

            // joinedas "client" later makes MyNetworkManager drop this connection instead of
            // destroying the match.
            NetworkManager.singleton.StartClient(info);
            StatusDisp.text = "Starting Game.";
            MyNetworkManager.joinedas = "client";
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
        // The int Random.Range excludes 4, so auto-created matches get scene index 0 to 3.
        MyNetworkManager.SharingSceneIndex = Random.Range(0, 4);
        MyNetworkManager.obj.onlineScene = NetworkManager.networkSceneName = MyNetworkManager.obj.OnLineScenes[MyNetworkManager.SharingSceneIndex];
        // Two random digits around a "B", e.g. "Match3B7xx@Snow World" for index 3.
        string matchname = "Match" + Random.Range(0, 9) + "B" + Random.Range(0, 9) + "xx@" + GetThemeNameFromIndex(MyNetworkManager.SharingSceneIndex);
        NetworkManager.singleton.matchName = matchname;
        // Auto-created matches are advertised with room for 10 players.
        NetworkManager.singleton.matchMaker.CreateMatch(matchname, 10, true, "", "", "", 0, 0, MatchCreateCallBack);
        ShowSearchScreen("Connecting..");
    }
    void MatchCreateCallBack(bool success, string ext, MatchInfo info)
    {
        if (success)
        {
            print("MatchCreateSuccess");
            print("Got Match Name:" + NetworkManager.singleton.matchName);
            // Set before StartHost so teardown in MyNetworkManager treats this peer as the match
            // owner.
            MyNetworkManager.joinedas = "host";
            NetworkManager.singleton.StartHost(info);
            StatusDisp.text = "Loading..";
            nodeid = info.nodeId;
            networkid = info.networkId;

        }
        else
        {
            // On failure the overlay is hidden and the player stays on the menu.
            HideSearchScreen();
            StatusDisp.text = "Could not create a match.";
        }
    }
}
