/*
 * Drives the menu's character and level selection screens through their click handlers, then
 * checks labels, GameManager statics, prefs-backed locks and scene changes. Each test opens a
 * MenuScene on the needed page through a small helper and calls handlers in the order a player
 * would click them. Engine.Run or Engine.Step advance time wherever the screen animates, loads a
 * scene or hides a toast. Character tests cover buying, the browsing limits, video and share
 * unlocks, and where SELECT leads in each mode. Level tests cover locks, the mission brief popup,
 * billing, the popups after a level, and retry.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class CharacterTests : GameTest
{
    /// <summary>
    /// Opens the menu in the given mode with the avatar page already shown, so each test starts on
    /// the first character.
    /// </summary>
    static MenuScene OpenAvatars(string mode) { return MenuScene.Open(mode, ui => ui.ShowAvatarSelection()); }

    [Fact]
    public void BuyingACharacterThenSelectingItOpensLevelSelection()
    {
        // With this intro key set, SELECT lands on level selection, while the intro test below,
        // which sets no key, lands in the Intro scene.
        PlayerPrefs.SetString("LineOfGloryIntro", "introplaysuccess");
        GameManager.Coins = 20000;
        MenuScene s = OpenAvatars("singleplayer");
        Assert.Equal("Simon", s.avatar.Title.text);
        Assert.Equal("SELECT", s.avatar.buyrselecetText.text);
        s.avatar.OnNextCharClick();
        s.avatar.OnNextCharClick();
        Assert.Equal("Jason", s.avatar.Title.text);
        Assert.Equal("BUY", s.avatar.buyrselecetText.text);
        // Buying Jason takes 20000 - 15000 = 5000 coins, which the assertion after the first
        // OnNextClick checks.
        Assert.Equal("15000", s.avatar.characterCost.text);
        Assert.Equal(3, s.avatar.charr.currentcharno);
        // With BUY showing, the first OnNextClick buys the character and the second selects it.
        s.avatar.OnNextClick();
        Assert.Equal("SELECT", s.avatar.buyrselecetText.text);
        Assert.Equal("5000", s.avatar.coinsavailable.text);
        s.avatar.OnNextClick();
        Assert.True(s.levels.gameObject.activeInHierarchy);
        Assert.Equal(3, GameManager.currentchar);
        Assert.True(Clean());
    }

    [Fact]
    public void BrowsingStopsAtTheFirstAndLastCharacter()
    {
        MenuScene s = OpenAvatars("singleplayer");
        s.avatar.OnPrevCharClick();
        Assert.Equal("Simon", s.avatar.Title.text);
        // Six clicks from Simon go past the end, so the title and index staying at Jake and 5 show
        // browsing stops rather than wraps.
        for (int i = 0; i < 6; i++) s.avatar.OnNextCharClick();
        Assert.Equal("Jake", s.avatar.Title.text);
        Assert.Equal(5, GameManager.currentchar);
        Assert.True(s.avatar.charr.cowboycap.activeSelf);
    }

    [Fact]
    public void TooFewCoinsShowsAToastAndKeepsTheLock()
    {
        MenuScene s = OpenAvatars("singleplayer");
        s.avatar.OnNextCharClick();
        s.avatar.OnNextCharClick();
        s.avatar.OnNextClick();
        Assert.Equal("You don't have enough coins", AdsManager.Instance.toast.text);
        Assert.Equal("BUY", s.avatar.buyrselecetText.text);
        // Two seconds are enough for the toast to hide itself again.
        Engine.Run(2f);
        Assert.False(AdsManager.Instance.toast.gameObject.activeSelf);
    }

    [Fact]
    public void SelectingPlaysTheIntroFirstInSinglePlayerAndOpensTheArmoryInMultiplayer()
    {
        MenuScene s = OpenAvatars("singleplayer");
        s.avatar.OnNextClick();
        // One step lets the Intro scene load before the active scene is read.
        Engine.Step();
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        ModeSelect.selectedmode = "multiplayer";
        // The menu is reloaded so that the multiplayer mode set just above takes effect before the
        // avatar page is shown.
        s = MenuScene.Load();
        s.ui.ShowAvatarSelection();
        Engine.Run(1f);
        s.avatar.OnNextClick();
        Assert.Equal(Pages.Upgrade, s.ui.ShowingPage);
    }

    [Fact]
    public void FiftyVideosUnlockTheThirdCharacter()
    {
        MenuScene s = OpenAvatars("singleplayer");
        s.avatar.OnNextCharClick();
        s.avatar.OnNextCharClick();
        Assert.Equal("Watch 50 videos to unlock", s.avatar.watchVideosText.text);
        // Each watched video lowers the count in the label by one, here from 50 to 49; 49 more
        // clicks reach zero and turn the button to SELECT.
        s.avatar.OnWatchVideoClick();
        Assert.Equal("Watch 49 videos to unlock", s.avatar.watchVideosText.text);
        for (int i = 0; i < 49; i++) s.avatar.OnWatchVideoClick();
        Assert.Equal("SELECT", s.avatar.buyrselecetText.text);
    }

    [Fact]
    public void SharingUnlocksTheSecondCharacterOnTheBoard()
    {
        MenuScene s = OpenAvatars("singleplayer");
        s.avatar.OnNextCharClick();
        Assert.True(s.avatar.fshre.activeSelf);
        // The share button stands in for the buy/select button, whose parent stays hidden until
        // the character is unlocked.
        Assert.False(s.avatar.buyrselecetText.transform.parent.gameObject.activeSelf);
        s.avatar.OnFShareToUnlock();
        // The unlock only shows after three seconds have passed.
        Engine.Run(3f);
        Assert.Equal("Alex", s.avatar.Title.text);
        Assert.Equal("SELECT", s.avatar.buyrselecetText.text);
        Assert.False(s.avatar.fshre.activeSelf);
        Assert.True(s.avatar.buyrselecetText.transform.parent.gameObject.activeSelf);
    }
}

public class LevelTests : GameTest
{
    /// <summary>
    /// Level selection is shown on a menu opened with MenuScene.Open's default mode.
    /// </summary>
    static MenuScene OpenLevels()
    {
        MenuScene s = MenuScene.Open();
        s.ui.ShowLevelSelection();
        return s;
    }

    /// <summary>
    /// Level n's icon sits at index n - 1, and a level counts as open when its Button component is
    /// enabled.
    /// </summary>
    static bool Open(SelectLevel levels, int n) { return levels.icons[n - 1].GetComponent<UnityEngine.UI.Button>().enabled; }

    [Fact]
    public void MissionPopupTypesItsBriefThenPlayOpensTheArmory()
    {
        // Unlocking level 3 does not open level 2, as the assertions below check.
        SelectLevel.UnlockLevel(3);
        MenuScene s = OpenLevels();
        Assert.True(Open(s.levels, 1) && Open(s.levels, 3));
        Assert.False(Open(s.levels, 2));
        Assert.Equal("3", s.levels.icons[2].transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        s.levels.OnIconClick(3);
        Assert.Equal("MISSION 3", s.levels.missionno.text);
        Assert.Equal("300", s.levels.rewardamtt.text);
        Assert.Equal(300, GameManager.rewardamt);
        // After 1.1 s only part of the brief has been typed, so only its first six characters are
        // compared and the start button is still hidden.
        Engine.Run(1.1f);
        Assert.Equal("Hold b", s.levels.description.text.Substring(0, 6));
        Assert.False(s.levels.startbtn.activeSelf);
        Engine.Run(1f);
        Assert.Equal("Hold bridge 3", s.levels.description.text);
        Assert.True(s.levels.startbtn.activeSelf && s.levels.rewardtxt.activeSelf);
        Assert.True(Sound.Clip1(s.levels.GetComponent<RPlayer>()).isPlaying);
        s.levels.OnPopupPlayClick();
        Assert.Equal(Pages.Upgrade, s.ui.ShowingPage);
        Assert.Equal(3, GameManager.currentlevel);
    }

    [Fact]
    public void UnlockAllGoesToBillingWhichAnswersUnpaid()
    {
        MenuScene s = OpenLevels();
        s.levels.UnlockAllMissions();
        Assert.StartsWith("Purchase failed", AdsManager.Instance.toast.text);
        // Index 9 of the ten level locks stays true, because the declined purchase unlocks
        // nothing.
        Assert.True(PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10)[9]);
    }

    [Fact]
    public void ShareAndRatePopupsFollowACompletedListedLevel()
    {
        // A level just completed, with this flag set, makes the share/rate popup appear once the
        // level page has had a second to run; showing it clears the flag.
        LevelComplete.pagedisplayed = true;
        GameManager.currentlevel = 3;
        MenuScene s = OpenLevels();
        Engine.Run(1f);
        Assert.True(s.ui.SharenRate.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(LevelComplete.pagedisplayed);
    }

    [Fact]
    public void MissionFailRetryRestartsTheMission()
    {
        MissionScene m = MissionScene.Host("singleplayer", "Mission4");
        // The menu is built to load later, so a retry has a scene to fall back on while the
        // mission reloads.
        MenuScene.BuildOnLoad();
        GameManager.currentlevel = 4;
        m.missionFail.OnRetryClick();
        Engine.Run(0.1f);
        Assert.Equal("Mission4", SceneManager.GetActiveScene().name);
        Assert.True(NetworkServer.active);
        Assert.False(MFail._reloadlevel);
    }
}
