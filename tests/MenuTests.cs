/*
 * Drives the splash, main menu, page navigation and mode-selection screens on a simulated clock.
 * Each test sets global state first, such as GameManager fields, PlayerPrefs and static page or
 * mode strings, so the loaded Menu scene shows it. It then calls button handlers directly and
 * advances time with Engine.Run or Engine.Step. Results are read from the showing page, which
 * objects are active, text fields, Application.openedURLs and the Debug log. Several tests end by
 * asserting Clean().
 */
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Stores the last-save time under the menu's time key as the DateTime.ToBinary text of now
    /// minus minutesAgo. For example, LastSaved(12) records a save twelve minutes ago, which lets
    /// energy-refill tests control how much time has passed.
    /// </summary>
    static void LastSaved(double minutesAgo)
    {
        PlayerPrefs.SetString("LineOfGloryLastTime", DateTime.Now.AddMinutes(-minutesAgo).ToBinary().ToString());
    }

    [Fact]
    public void SplashLoadsTheMenuAfterFiveSeconds()
    {
        // SceneLoader switches to Menu after five seconds. At 4.9 s the active scene still has no
        // name, and after 5.1 s in total it is Menu.
        Scenes.Obj("Splash").AddComponent<SceneLoader>();
        Engine.Run(4.9f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainMenuShowsCoinsRefilledEnergyAndSignIn()
    {
        // Managers are created before coins and prefs are set, so the values exist when
        // MenuScene.Load builds the menu.
        Scenes.Managers();
        GameManager.Coins = 250;
        PlayerPrefs.SetInt("LineOfGloryEnergies", 3);
        LastSaved(12);
        MenuScene s = MenuScene.Load();
        Assert.Equal(Pages.Menu, s.ui.ShowingPage);
        Assert.Equal("250", s.menu.coinsavailable.text);
        // With 3 energies stored and a save twelve minutes old, the menu reads 5/10, meaning two
        // units came back over those twelve minutes and the limit shown is 10.
        Assert.Equal("5/10", s.menu.energy.text);
        Assert.Equal("Sign In", s.menu.gplusText.text);
        // The title image in spr[4] fades in: after 1 s its alpha is partly there, and after 2 s
        // it is fully opaque.
        UnityEngine.UI.Image title = s.menu.spr[4].GetComponent<UnityEngine.UI.Image>();
        Engine.Run(1f);
        Assert.InRange(title.color.a, 0.1f, 0.9f);
        Engine.Run(1f);
        Assert.Equal(1, title.color.a);
        // The first click needs a frame step before the label reads Sign Out; the second click
        // turns it back to Sign In at once.
        s.menu.OnGPlusClick();
        Engine.Step();
        Assert.Equal("Sign Out", s.menu.gplusText.text);
        s.menu.OnGPlusClick();
        Assert.Equal("Sign In", s.menu.gplusText.text);
        // Music is stopped first so that the later isPlaying check proves the start click
        // restarted it.
        RPlayer.Instance.StopMusic();
        s.menu.OnStartClick();
        Assert.Equal(Pages.Modes, s.ui.ShowingPage);
        Assert.True(s.modes.gameObject.activeInHierarchy);
        Assert.True(RPlayer.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(Clean());
    }

    [Fact]
    public void MainMenuButtonsOpenTheirPagesAndServices()
    {
        MenuScene s = MenuScene.Open();
        // A recognisable URL is set so the more-games click can be identified among the opened
        // URLs.
        AdsManager.Instance.moreGamesURL = "market://more";
        s.menu.OnStoreClick();
        Assert.Equal(Pages.Store, s.ui.ShowingPage);
        // Each return to the menu resets the page, so every button is tested from the Menu page.
        s.ui.ShowMenu();
        s.menu.OnSettingClick();
        Assert.Equal(Pages.Settings, s.ui.ShowingPage);
        s.ui.ShowMenu();
        s.menu.OnCashClick();
        Assert.Equal(Pages.CoinPurchase, s.ui.ShowingPage);
        s.ui.ShowMenu();
        s.menu.OnEnergyClick();
        Assert.True(s.energy.gameObject.activeInHierarchy);
        s.menu.OnMoreGamesClick();
        // Leaderboards and achievements are only observable here through their log lines.
        s.menu.OnLeaderBoardsClick();
        s.menu.OnAchievementsClick();
        Assert.Equal("market://more", Application.openedURLs.Last());
        Assert.Contains("Leaderboards shown", Debug.log);
        Assert.Contains("Achievements shown", Debug.log);
        Assert.True(Clean());
    }
}

public class PageTests : GameTest
{
    [Fact]
    public void DefaultPageOpensLevelSelectionOnce()
    {
        // With defaultpage set to levels, the first menu load opens level selection. Loading Menu
        // again shows the main menu, so the default page is applied once.
        UIManager.defaultpage = "levels";
        MenuScene s = MenuScene.Open();
        Assert.True(s.levels.gameObject.activeInHierarchy);
        Assert.False(s.menu.gameObject.activeInHierarchy);
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Assert.True(MenuScene.Current.menu.gameObject.activeInHierarchy);
    }

    [Fact]
    public void BackReturnsToTheLastPushedPageOfAHistoryOfFive()
    {
        // Each Show call logs the text Addeed Page: followed by the page name. The test strips
        // that prefix and checks the last five log entries in push order.
        MenuScene s = MenuScene.Open();
        s.ui.ShowModes();
        s.ui.ShowAvatarSelection();
        s.ui.ShowUpgrade();
        s.ui.ShowMultiPlayer();
        s.ui.ShowLevelSelection();
        Assert.Equal(new[] { "modes", "avatarselection", "upgrade", "multiplayer", "levelselection" },
                     Debug.log.Skip(Debug.log.Count - 5).Select(l => l.Replace("Addeed Page:", "")));
        // Home from settings goes back to level selection, the last page pushed, and hides
        // settings.
        s.ui.ShowSettings();
        s.settings.OnHomeClick();
        Assert.True(s.levels.gameObject.activeInHierarchy);
        Assert.False(s.settings.gameObject.activeInHierarchy);
    }

    [Fact]
    public void RateAndSharePopupsShowTheirMessageAndClose()
    {
        MenuScene s = MenuScene.Open();
        FacebookHandler.Instance.gameLink = "game link";
        AdsManager.Instance.rateURL = "market://rate";
        // In the share variant, child 1 of the popup is hidden and child 2 holds the message.
        s.ui.ShowShareGamePopup("Tell friends");
        Transform popup = s.ui.SharenRate.transform;
        Assert.False(popup.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Tell friends", popup.GetChild(2).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        // The share URL carries the game link escaped, so its space becomes %20, and the popup
        // closes within half a second.
        s.ui.OnShareClick();
        Assert.Equal("https://www.facebook.com/sharer/sharer.php?u=game%20link", Application.openedURLs.Last());
        Engine.Run(0.5f);
        Assert.False(s.ui.SharenRate.activeSelf);
        // The rate variant reverses the layout: child 1 shows the message and child 2 is hidden.
        // The rate click closes the popup at once, sets IsRated and opens rateURL.
        s.ui.ShowRateGamePopup("Rate us");
        Assert.Equal("Rate us", popup.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(popup.GetChild(2).gameObject.activeSelf);
        s.ui.OnRateClick();
        Assert.False(s.ui.SharenRate.activeSelf);
        Assert.True(AdsManager.Instance.IsRated);
        Assert.Equal("market://rate", Application.openedURLs.Last());
    }

    [Fact]
    public void MissileCounterShowsPlusWhenOutAndTwoDigitsOtherwise()
    {
        MenuScene s = MenuScene.Open();
        // The counter pads to two digits, so three missiles read 03; with zero missiles it shows a
        // plus sign instead of a number.
        Assert.Equal("03", s.ui.Ingamemissilecount.text);
        GameManager.Missiles = 0;
        s.ui.UpdateMissileText();
        Assert.Equal("+", s.ui.Ingamemissilecount.text);
    }
}

public class ModeTests : GameTest
{
    /// <summary>
    /// Opens the menu and clicks Start, so the test begins on the Modes page.
    /// </summary>
    static MenuScene OpenModes()
    {
        MenuScene s = MenuScene.Open();
        s.menu.OnStartClick();
        return s;
    }

    [Fact]
    public void SinglePlayerOpensAvatarSelectionOnceTheButtonsAreIn()
    {
        MenuScene s = OpenModes();
        // A click right after the page opens is ignored while the buttons come in. After 0.5 s the
        // same click opens avatar selection and records singleplayer as the mode.
        s.modes.OnSinglePlayerClick();
        Assert.Equal(Pages.Modes, s.ui.ShowingPage);
        Engine.Run(0.5f);
        s.modes.OnSinglePlayerClick();
        Assert.Equal(Pages.SelectAvatar, s.ui.ShowingPage);
        Assert.Equal("singleplayer", ModeSelect.selectedmode);
        Assert.True(Clean());
    }

    [Fact]
    public void NoEnergyOpensTheEnergyPopupInstead()
    {
        // With zero energies, the single-player click opens the energy popup and the page stays on
        // Modes.
        PlayerPrefs.SetInt("LineOfGloryEnergies", 0);
        MenuScene s = OpenModes();
        Engine.Run(0.5f);
        s.modes.OnSinglePlayerClick();
        Assert.True(s.energy.gameObject.activeInHierarchy);
        Assert.Equal(Pages.Modes, s.ui.ShowingPage);
    }

    [Fact]
    public void MultiplayerNeedsTheNetworkAndStartsTheMatchmaker()
    {
        MenuScene s = OpenModes();
        Engine.Run(0.5f);
        // With no network, the multiplayer click only shows netstatusdisp. With network, a
        // single-player click leaves matchMaker off, and a multiplayer click turns it on and moves
        // to avatar selection.
        Application.internetReachability = NetworkReachability.NotReachable;
        s.modes.OnMultiPlayerClick();
        Assert.True(s.modes.netstatusdisp.activeSelf);
        Assert.Equal(Pages.Modes, s.ui.ShowingPage);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        s.modes.OnSinglePlayerClick();
        Engine.Step();
        Assert.False(UnityEngine.Networking.NetworkManager.singleton.matchMaker);
        s.modes.OnMultiPlayerClick();
        Assert.True(UnityEngine.Networking.NetworkManager.singleton.matchMaker);
        Assert.Equal(Pages.SelectAvatar, s.ui.ShowingPage);
    }

    [Fact]
    public void PractiseHostsThePractiseScene()
    {
        MenuScene s = OpenModes();
        // The practise scene is registered before the click. The loading page shows at once, and
        // within 0.04 s PractiseMode is active with a local player.
        MissionScene.BuildOn("PractiseMode");
        Engine.Run(0.5f);
        s.modes.OnPractiseClick();
        Assert.True(s.loading.gameObject.activeInHierarchy);
        Engine.Run(0.04f);
        Assert.Equal("PractiseMode", SceneManager.GetActiveScene().name);
        Assert.True(PlayerController.mainplayer.GetComponent<PlayerController>().isLocalPlayer);
        Assert.True(Clean());
    }

    [Fact]
    public void ModeButtonsOpenStoreCashEnergyAndBack()
    {
        MenuScene s = OpenModes();
        // Each button is tested after returning to Modes and waiting 0.5 s, because clicks made
        // before the buttons are in are ignored.
        Engine.Run(0.5f);
        s.modes.OnStoreClick();
        Assert.Equal(Pages.Store, s.ui.ShowingPage);
        s.ui.ShowModes();
        Engine.Run(0.5f);
        s.modes.OnCashClick();
        Assert.Equal(Pages.CoinPurchase, s.ui.ShowingPage);
        s.ui.ShowModes();
        Engine.Run(0.5f);
        s.modes.OnEnergyClick();
        Assert.True(s.energy.gameObject.activeInHierarchy);
        s.ui.ShowModes();
        Engine.Run(0.5f);
        s.modes.OnBackClick();
        Assert.Equal(Pages.Menu, s.ui.ShowingPage);
    }
}
