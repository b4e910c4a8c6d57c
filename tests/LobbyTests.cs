/*
 * Tests the multiplayer lobby UI and the other network front ends: sign-in and naming, quick play,
 * browsing, creating a match, quick match, rooms, the LAN panel, the raw transport, spawning and
 * leaving through the network manager, and host migration. Matchmaking replies arrive on later
 * frames, so each test runs the engine a few hundredths of a second after a request before it
 * checks the outcome. Matches made by others are planted with Scenes.OtherMatch, and their names
 * follow the "<name>xx@<theme>" form that the lobby takes apart.
 */
using System.Collections.Generic;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Builds the arena scenes so that hosting or joining has a mission scene to load, then opens
    /// the multiplayer panel in multiplayer mode.
    /// </summary>
    static MenuScene OpenLobby()
    {
        MenuScene s = MenuScene.Open();
        MissionScene.BuildArenas();
        ModeSelect.selectedmode = "multiplayer";
        s.ui.ShowMultiPlayer();
        return s;
    }

    [Fact]
    public void SignInThenNameEntryThenQuickPlayHostsANewMatch()
    {
        MenuScene s = OpenLobby();
        MultiplayerUI l = s.lobby;
        Assert.True(l.LoginPage.activeSelf && l.gsigninbutton.activeSelf);
        l.GoogleSignInClick();
        // The sign-in result is handled on the next frame, and only then is the name-entry panel
        // shown.
        Engine.Step();
        Assert.True(l.namechangetext.activeSelf);
        l.namefield.text = "Rex";
        l.SubmitNameClick();
        Assert.True(l.MultiPlayer.activeSelf && l.quickplayobj.activeSelf);
        Assert.Equal("Rex", UIManager.UserName);
        // The seed fixes the random choices made during quick play, so the run repeats exactly.
        Random.InitState(3);
        l.AutoJoinMatch();
        Assert.True(l.SearchingScreen.activeSelf);
        // With no match listed, quick play creates one and hosts it, and the loaded scene is one
        // of the first four themes.
        Engine.Run(0.06f);
        Assert.Equal("host", MyNetworkManager.joinedas);
        Assert.Contains(SceneManager.GetActiveScene().name, Scenes.Themes.Take(4));
        // The name entered earlier appears on the TextMesh under the spawned player's first child.
        Assert.Equal("Rex", PlayerController.mainplayer.transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.True(Clean());
    }

    [Fact]
    public void SignedInWithASavedNameGoesStraightToTheTabs()
    {
        // With this saved pref and a player name already set, the lobby skips the login page and
        // shows the stored name.
        PlayerPrefs.SetString("GloryPlayerName", "DONEOK");
        GameManager.PlayerName = "Ada";
        Scenes.Managers();
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
        Engine.Step();
        MenuScene s = MenuScene.Load();
        s.ui.ShowMultiPlayer();
        Assert.False(s.lobby.LoginPage.activeSelf);
        Assert.Equal("Ada", s.lobby.DISPLAYPLAYERNAME.text);
        s.lobby.PlayAsGuestClick();
        // A guest name is GUEST followed by three digits, each from 0 to 8.
        Assert.Matches("^GUEST[0-8]{3}$", UIManager.UserName);
    }

    [Fact]
    public void BrowseListsRowsAndJoinsTheHighlightedOne()
    {
        Scenes.OtherMatch("Alphaxx@Old City", 4);
        MatchInfo second = Scenes.OtherMatch("Bravoxx@Snow World", 6);
        MenuScene s = OpenLobby();
        MultiplayerUI l = s.lobby;
        l.PlayAsGuestClick();
        l.SelectJoinMatch();
        Engine.Step();
        Assert.Equal(2, l.allnodes.Count);
        Transform row = l.allnodes[1].transform;
        // The row for "Bravoxx@Snow World" with room for 6 shows the name cut before "xx@", the
        // occupancy "1/6" and the theme after the "@".
        Assert.Equal(new[] { "Bravo", "1/6", "Snow World" }, Enumerable.Range(0, 3).Select(i => row.GetChild(i).GetComponent<Text>().text));
        // The first row starts highlighted. Clicking the second row's trigger resets the first to
        // the normal colour, so JoinSelectedMatch then joins the second match.
        Assert.Equal(l.HighLightColor, l.allnodes[0].GetComponent<Image>().color);
        row.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
        Assert.Equal(l.NormalColor, l.allnodes[0].GetComponent<Image>().color);
        l.JoinSelectedMatch();
        Engine.Step();
        Assert.Equal("client", MyNetworkManager.joinedas);
        Assert.Equal(second.networkId, MultiplayerUI.networkid);
        Assert.True(Clean());
    }

    [Fact]
    public void QuickPlayJoinsTheFirstMatchWithRoom()
    {
        // A match of size 1 is already full with its creator, so quick play passes it over and
        // joins the open one.
        Scenes.OtherMatch("Fullxx@Old City", 1);
        MatchInfo open = Scenes.OtherMatch("Openxx@Old City", 4);
        MenuScene s = OpenLobby();
        s.lobby.PlayAsGuestClick();
        s.lobby.AutoJoinMatch();
        Engine.Run(0.04f);
        Assert.Equal("client", MyNetworkManager.joinedas);
        Assert.Equal(open.networkId, MultiplayerUI.networkid);
    }

    [Fact]
    public void QuickPlayCreatesAMatchWhenTheOpenOneFillsBeforeTheJoin()
    {
        Scenes.OtherMatch("Fullxx@Old City", 1);
        MatchInfo open = Scenes.OtherMatch("Openxx@Old City", 2);
        MenuScene s = OpenLobby();
        s.lobby.PlayAsGuestClick();
        s.lobby.AutoJoinMatch();
        // A rival joins the open match of size 2 while quick play is still waiting, filling it.
        // The join therefore fails and the lobby hosts a match of its own instead.
        Scenes.Obj("Rival").AddComponent<NetworkMatch>().JoinMatch(open.networkId, "", "", "", 0, 0, (ok, e, mi) => { });
        Engine.Run(0.06f);
        Assert.Equal("host", MyNetworkManager.joinedas);
    }

    [Fact]
    public void CreateUsesTheTypedNameChosenThemeAndSliderSize()
    {
        MenuScene s = OpenLobby();
        MultiplayerUI l = s.lobby;
        l.PlayAsGuestClick();
        l.SelectCreateMatch();
        l.SelectTheme("Night Village");
        Assert.True(l.hi4.activeSelf);
        l.matchinputname.text = "Den";
        // Setting the value fires onValueChanged, which writes the size into the display text.
        l.PlayerCountSlider.value = 8;
        Assert.Equal("8", l.PlayerCountDisplay.text);
        l.CreateMatchClick();
        List<MatchInfoSnapshot> listed = null;
        // The list is requested at once, and its callback only fills listed during the following
        // run.
        NetworkManager.singleton.matchMaker.ListMatches(0, 20, "", false, 0, 0, (ok, info, m) => listed = m);
        Engine.Run(0.06f);
        // The typed name "Den" and the theme "Night Village" make the match name "Denxx@Night
        // Village". The scene loaded is the theme without its space.
        Assert.Equal("Denxx@Night Village", listed.Single().name);
        Assert.Equal(8, listed.Single().maxSize);
        Assert.Equal("NightVillage", SceneManager.GetActiveScene().name);
        Assert.Equal("host", MyNetworkManager.joinedas);
    }
}

public class NetworkTests : GameTest
{
    /// <summary>
    /// Steps one frame after adding the master so its start-up has run before the test clicks.
    /// </summary>
    static RNetworkMaster Master()
    {
        Scenes.Managers();
        MissionScene.BuildArenas();
        RNetworkMaster r = Scenes.Add<RNetworkMaster>("Master", null);
        Engine.Step();
        return r;
    }

    [Fact]
    public void QuickMatchHostsWhenNoMatchIsOpen()
    {
        RNetworkMaster r = Master();
        r.OnFindMatchClick();
        Assert.True(r.searching.activeSelf);
        Engine.Run(0.06f);
        Assert.Equal("Starting as Host..", r.statustext.text);
        Assert.StartsWith("CaltaVo", NetworkManager.singleton.matchName);
        Assert.True(PlayerController.mainplayer);
    }

    [Fact]
    public void QuickMatchJoinsTheFirstOpenMatchAndSkipsFullOnes()
    {
        Scenes.OtherMatch("Full", 1);
        MatchInfo open = Scenes.OtherMatch("Open", 2);
        RNetworkMaster r = Master();
        r.OnFindMatchClick();
        Engine.Run(0.04f);
        // Joining shows this status, while hosting shows "Starting as Host..".
        Assert.Equal("Starting Scene.", r.statustext.text);
        Assert.Equal(open.networkId, RNetworkMaster.networkid);
    }

    [Fact]
    public void QuickMatchHostsWhenTheOpenMatchFillsBeforeTheJoin()
    {
        Scenes.OtherMatch("Full", 1);
        MatchInfo open = Scenes.OtherMatch("Open", 2);
        RNetworkMaster r = Master();
        r.OnFindMatchClick();
        // The rival fills the size-2 match before quick match's join arrives, so quick match falls
        // back to hosting.
        Scenes.Obj("Rival").AddComponent<NetworkMatch>().JoinMatch(open.networkId, "", "", "", 0, 0, (ok, e, mi) => { });
        Engine.Run(0.06f);
        Assert.Equal("Starting as Host..", r.statustext.text);
    }

    [Fact]
    public void RoomsAreCreatedListedJoinedAndConnected()
    {
        // Room A creates and hosts the match, so its own JoinARoom finds the match already made
        // and stops. Room B then lists the one match and connects to it.
        HostGame a = Scenes.Add<HostGame>("RoomA", null), b = Scenes.Add<HostGame>("RoomB", null);
        a.OnCreateRoomClick();
        Engine.Step();
        Assert.True(NetworkServer.active);
        a.JoinARoom();
        Engine.Run(0.04f);
        Assert.Contains("MatchAlready created.. exiting", Debug.log);
        b.ListRooms();
        Engine.Run(0.06f);
        Assert.Contains("Total Matches found: 1", Debug.log);
        Assert.Contains("Name: MyMatch", Debug.log);
        Assert.Contains("CONNECTED CLIENT >>>>", Debug.log);
    }

    [Fact]
    public void LanLobbyPanelsFollowTheListAndHostOrJoinAtTheAddress()
    {
        MyNetworkManager m = Scenes.Managers();
        MissionScene.BuildOn("Lan");
        m.onlineScene = "Lan";
        UserInput u = Scenes.Add<UserInput>("Lan", null);
        u.defaultAddress = "127.0.0.1";
        // Before any match list exists, the panel shows its initial setup. An empty list shows "no
        // rooms", and a list with one entry shows the found rooms instead.
        Engine.Step();
        Assert.True(u.initsetup.activeSelf);
        m.matches = new List<MatchInfoSnapshot>();
        Engine.Step();
        Assert.True(u.norooms.activeSelf);
        m.matches.Add(new MatchInfoSnapshot());
        Engine.Step();
        Assert.True(u.foundrooms.activeSelf && !u.norooms.activeSelf);
        // Hosting takes its address from defaultAddress.
        u.OnHostClick();
        Assert.Equal("127.0.0.1", m.networkAddress);
        Engine.Run(0.04f);
        u.ipadress.text = "127.0.0.1";
        u.OnStartClientClick();
        Assert.True(m.client.isConnected && m.client.connection.isReady);
        Assert.Equal(1, m.client.connection.connectionId);
        Assert.True(Clean());
    }

    /// <summary>
    /// The object starts inactive so peerAddress is in place before the component starts up on
    /// activation.
    /// </summary>
    static void Transport(string peer)
    {
        GameObject g = Scenes.Obj("Transport", null, false);
        g.AddComponent<NTransport>().peerAddress = peer;
        g.SetActive(true);
        Engine.Run(0.1f);
    }

    [Fact]
    public void TransportConnectsToItselfAndReceivesTheGreeting()
    {
        Transport("127.0.0.1");
        Assert.Contains("Got connection event..", Debug.log);
        Assert.Single(Debug.log, l => l == "Received Data is:HELLO WORLD");
        Assert.Contains("Nothing Received..", Debug.log);
        // The greeting arrives once by 1.9 seconds and a second time by 2.1, so it is repeated
        // roughly every two seconds.
        Engine.Run(1.8f);
        Assert.Single(Debug.log, l => l == "Received Data is:HELLO WORLD");
        Engine.Run(0.2f);
        Assert.Equal(2, Debug.log.Count(l => l == "Received Data is:HELLO WORLD"));
    }

    [Fact]
    public void TransportToAnUnreachableAddressDisconnects()
    {
        // The address cannot be reached, so the transport reports a disconnect and never receives
        // data.
        Transport("unreachable.invalid");
        Assert.Contains("Disconnected Event", Debug.log);
        Assert.DoesNotContain("Data Received..", Debug.log);
    }

    [Fact]
    public void ManagerSpawnsEachConnectionAtTheNextStartAndLeavesThroughTheMatchmaker()
    {
        MyNetworkManager m = Scenes.Managers();
        Assert.True(m.matchMaker);
        MissionScene.BuildArenas();
        // When ForestDen loads, a second start position at (9, 0, 0) is added. The host's player
        // then spawns at the origin and the second connection's player at that new start.
        Scenes.OnLoad("ForestDen", () => Scenes.Obj("Start2").AddComponent<NetworkStartPosition>().transform.position = new Vector3(9, 0, 0));
        MatchInfo made = null;
        m.matchMaker.CreateMatch("Dxx@Forest Den", 4, true, "", "", "", 0, 0, (ok, info, mi) => made = mi);
        Engine.Step();
        // The manager reads the match id and role from these statics when the match is destroyed.
        MultiplayerUI.networkid = made.networkId;
        MyNetworkManager.joinedas = "host";
        m.onlineScene = "ForestDen";
        m.StartHost(made);
        Engine.Step();
        NetworkClient second = m.StartClient(made);
        Engine.Step();
        Assert.Equal(Vector3.zero, PlayerController.mainplayer.transform.position);
        Assert.Equal(new Vector3(9, 0, 0), GameObject.Find("Commando(Clone)").transform.position);
        Assert.True(second.connection.isReady);
        MenuScene.BuildOnLoad();
        m.DestroyExistingMatch();
        // Destroying the match only queues the Menu load, so the scene stays the same until the
        // next step.
        Assert.Equal("ForestDen", SceneManager.GetActiveScene().name);
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        List<MatchInfoSnapshot> left = null;
        m.matchMaker.ListMatches(0, 20, "", false, 0, 0, (ok, info, l) => left = l);
        Engine.Step();
        // A host leaving removes its match from the matchmaker, so the list comes back empty.
        Assert.Empty(left);
    }

    [Fact]
    public void ClientLeavingDropsItsConnectionAndAHostWithoutMatchmakerStops()
    {
        MyNetworkManager m = Scenes.Managers();
        MatchInfo joined = null;
        MatchInfo made = Scenes.OtherMatch("Hxx@Old City", 4);
        m.matchMaker.JoinMatch(made.networkId, "", "", "", 0, 0, (ok, info, mi) => joined = mi);
        Engine.Step();
        MultiplayerUI.networkid = joined.networkId;
        MultiplayerUI.nodeid = joined.nodeId;
        MyNetworkManager.joinedas = "client";
        m.DestroyExistingMatch();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        List<MatchInfoSnapshot> rooms = null;
        m.matchMaker.ListMatches(0, 20, "", false, 0, 0, (ok, info, l) => rooms = l);
        Engine.Step();
        // A client leaving only drops its own connection, so the match stays listed with its
        // creator alone.
        Assert.Equal(1, rooms.Single().currentSize);
        m.StopMatchMaker();
        MyNetworkManager.joinedas = "host";
        MissionScene.BuildArenas();
        m.onlineScene = "OldCity";
        m.StartHost();
        Engine.Run(0.04f);
        // With the matchmaker stopped, leaving as host stops the server and the manager directly.
        m.DestroyExistingMatch();
        Assert.False(NetworkServer.active || m.isNetworkActive);
        m.StartMatchMaker();
        Assert.True(m.matchMaker);
    }

    [Fact]
    public void ChosenPeerBecomesHostUnlessItLeftAndOthersGoToTheMenu()
    {
        MissionScene scene = MissionScene.Host("multiplayer", "OldCity");
        NetworkManager m = NetworkManager.singleton;
        // The server started by hosting the mission is shut down first, so the migration is seen
        // to start a new server.
        NetworkServer.Shutdown();
        MyNetworkMigrationManager mig = m.gameObject.AddComponent<MyNetworkMigrationManager>();
        // Peer 1 is the lost host and this client is peer 2. With this list, this client is the
        // one chosen and starts a server.
        mig.peers = new[] { new PeerInfoMessage { connectionId = 1, isHost = true }, new PeerInfoMessage { connectionId = 3 }, new PeerInfoMessage { connectionId = 2, isYou = true } };
        mig.LostHostOnClient(new NetworkConnection { connectionId = 1 });
        Assert.True(NetworkServer.active);
        Assert.False(scene.ui.DisconnectPopup.activeSelf);
        NetworkServer.Shutdown();
        // Once the exit flag is set, losing the host shows the disconnect popup instead of taking
        // over.
        MyNetworkMigrationManager._isexited = true;
        mig.LostHostOnClient(new NetworkConnection { connectionId = 1 });
        Assert.False(NetworkServer.active);
        Assert.True(scene.ui.DisconnectPopup.activeSelf);
        // When this client is no longer the chosen peer, it goes to the menu, and the load appears
        // after the step.
        mig.peers[2].isYou = false;
        mig.LostHostOnClient(new NetworkConnection { connectionId = 1 });
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
