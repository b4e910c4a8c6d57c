/*
 * Drives menu pages and small UI components built through Scenes or MenuScene. It checks sprites,
 * texts, positions, scales and loaded scenes after stepping or running the engine. Some tests
 * first set static state the components read when they start, such as Screen.width,
 * GameManager.Coins or GameManager.PlayerRank. Private audio sources are read through reflection.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void SettingsToggleAudioAndAutoShootThenGoBack()
    {
        MenuScene s = MenuScene.Open();
        s.ui.ShowSettings();
        // Settings open with both audio and auto-shoot showing their on sprites.
        Assert.Same(s.settings.audio_on, s.settings.audio_icon.sprite);
        Assert.Same(s.settings.auto_on, s.settings.autoshoticon.sprite);
        // The first audio click mutes and the second restores volume 1. The auto-shoot click sets
        // automode true and shows the off sprite.
        s.settings.OnAudioClick();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(s.settings.audio_off, s.settings.audio_icon.sprite);
        s.settings.OnAutoShootClick();
        Assert.True(Settings.automode);
        Assert.Same(s.settings.auto_off, s.settings.autoshoticon.sprite);
        s.settings.OnAudioClick();
        Assert.Equal(1, AudioListener.volume);
        s.settings.OnHomeClick();
        Assert.Equal(Pages.Menu, s.ui.ShowingPage);
    }

    [Fact]
    public void ThemeCarouselStaysWithinFiveAndHostsTheChosenTheme()
    {
        MenuScene s = MenuScene.Open();
        // Every theme is registered as a mission scene so that selecting one can load it.
        MissionScene.BuildOn(Scenes.Themes);
        s.ui.ShowSinglePlayer();
        Engine.Step();
        SinglePlayer c = s.themes;
        // Prev on the first image stays on image 0, and six Next clicks stop at image 4, so the
        // carousel is clamped to its five images.
        c.OnPrevImgClick();
        Assert.True(c.imgs[0].activeSelf);
        for (int i = 0; i < 6; i++) c.OnNextImgClick();
        Assert.True(c.imgs[4].activeSelf);
        Assert.False(c.imgs[3].activeSelf);
        c.OnPrevImgClick();
        c.OnPrevImgClick();
        // Two Prev clicks from image 4 show image 2, which grows from scale 0 to 1 within half a
        // second.
        Assert.Equal(0, c.imgs[2].transform.localScale.x);
        Engine.Run(0.5f);
        Assert.Equal(1, c.imgs[2].transform.localScale.x);
        // Selecting index 0 shows the loading page at once. One step later the active scene is
        // SnowWorld and singleplayermode is set.
        c.OnSinglePlayerThemeSelect(0);
        Assert.True(s.loading.gameObject.activeInHierarchy);
        Engine.Step();
        Assert.Equal("SnowWorld", SceneManager.GetActiveScene().name);
        Assert.True(SinglePlayer.singleplayermode);
    }

    static IntroAnim Intro()
    {
        // The intro gets its own RPlayer and starts with the start button and third slide hidden.
        GameObject g = Scenes.Obj("Intro", null, false);
        SceneFile.Fill(g.AddComponent<RPlayer>());
        IntroAnim intro = SceneFile.Fill(g.AddComponent<IntroAnim>());
        intro.startbtn.SetActive(false);
        intro.slide3.SetActive(false);
        g.SetActive(true);
        return intro;
    }

    [Fact]
    public void IntroTypesItsSlidesThenStartOpensLevelSelection()
    {
        Scenes.Managers();
        IntroAnim intro = Intro();
        // By 3.5 seconds the first slide's text is being typed and clip 1 plays. By 48.5 seconds
        // the third slide's text is complete, start has replaced skip, and image1 is shown.
        Engine.Run(3.5f);
        Assert.StartsWith("A MASSIVE", intro.showingtext.text);
        Assert.True(Sound.Clip1(intro.GetComponent<RPlayer>()).isPlaying);
        Engine.Run(45f);
        Assert.EndsWith("GOOD LUCK!", intro.slide3text.text);
        Assert.True(intro.startbtn.activeSelf);
        Assert.False(intro.skipbtn.activeSelf);
        Assert.Same(intro.image1, intro.showingimage1.sprite);
        // The Menu build is registered first so that the scene loaded by the start click sets
        // MenuScene.Current, whose level page must then be open. The intro is also recorded in
        // PlayerPrefs.
        MenuScene.BuildOnLoad();
        intro.OnStartMissionClick();
        Engine.Step();
        Assert.True(MenuScene.Current.levels.gameObject.activeInHierarchy);
        Assert.True(PlayerPrefs.HasKey("LineOfGloryIntro"));
        Assert.True(Clean());
    }

    [Fact]
    public void SkippingTheIntroSavesItAndOpensLevelSelection()
    {
        Scenes.Managers();
        IntroAnim intro = Intro();
        Engine.Run(1f);
        MenuScene.BuildOnLoad();
        intro.OnSkipBtn();
        Engine.Step();
        Assert.True(MenuScene.Current.levels.gameObject.activeInHierarchy);
        Assert.True(PlayerPrefs.HasKey("LineOfGloryIntro"));
    }

    [Fact]
    public void HelpTipsSlideInAndTheHelpCloses()
    {
        // With a width of 1000 the tip starts 1.5 widths to the right, at 1500. It slides to 0 by
        // 1.5 seconds, slides back out by 5.5, and the help closes itself by 15.
        Screen.width = 1000;
        Help help = Scenes.Add<Help>("Help", null);
        Assert.Equal(1500, help.helptxt1.transform.position.x);
        Engine.Run(1.5f);
        Assert.Equal(0, help.helptxt1.transform.position.x);
        Engine.Run(4f);
        Assert.Equal(1500, help.helptxt1.transform.position.x);
        Assert.True(help.gameObject.activeSelf);
        Engine.Run(9.5f);
        Assert.False(help.gameObject.activeSelf);
    }

    [Fact]
    public void LoadingBarFillsOnePercentEveryTenthOfASecond()
    {
        Loading loading = Scenes.Add<Loading>("Loading", null);
        Engine.Run(1f);
        // One second gives a fill of 0.1, which is 0.01 per tenth of a second, and after 11
        // seconds the bar is full. Re-enabling the page resets the fill to 0.
        Assert.Equal(0.1f, loading.loadingimg.fillAmount, 3);
        Engine.Run(10f);
        Assert.Equal(1f, loading.loadingimg.fillAmount, 3);
        loading.gameObject.SetActive(false);
        loading.gameObject.SetActive(true);
        Assert.Equal(0f, loading.loadingimg.fillAmount);
    }

    [Fact]
    public void BackgroundsScrollRightAndWrapBehindTheirNeighbour()
    {
        // Three backgrounds, each 1000 wide, with the third starting at -1980. They move 10 units
        // every 0.2 seconds, so image 0 is at 10 after 0.2 seconds. After 20 seconds in total it
        // has wrapped to -1970, behind its neighbour.
        Screen.width = 1000;
        GameObject g = Scenes.Obj("Background", null, false);
        BgAnimator bg = SceneFile.Fill(g.AddComponent<BgAnimator>(), ("spr", 3));
        foreach (GameObject s in bg.spr) ((RectTransform)s.transform).sizeDelta = new Vector2(1000, 500);
        g.SetActive(true);
        Assert.Equal(-1980, bg.spr[2].transform.localPosition.x);
        Engine.Run(0.2f);
        Assert.Equal(10, bg.spr[0].transform.localPosition.x);
        Engine.Run(19.8f);
        Assert.Equal(-1970, bg.spr[0].transform.localPosition.x);
    }

    [Fact]
    public void RankUpShowsTheMedalOfTheRankAndUnlocksItsAchievement()
    {
        Scenes.Managers();
        // The play services button is clicked and a step is run before the rank-up is built. The
        // achievement unlock is then checked in the log.
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
        Engine.Step();
        GameManager.PlayerRank = 9;
        RankUp r = Scenes.Add<RankUp>("RankUp", null, ("medals", 10));
        // Rank 9 shows medals[8], the index one below the rank, named Bravo Award. The banner
        // scales from 0 to 1 in 0.3 seconds.
        Assert.Same(r.medals[8], r.showingmedal.sprite);
        Assert.Equal("Bravo Award", r.MedalName.text);
        Assert.Contains("Achievement achievement_bravo_award at 100%", Debug.log);
        Assert.Equal(0, r.banner.transform.localScale.x);
        Engine.Run(0.3f);
        Assert.Equal(1, r.banner.transform.localScale.x);
    }

    [Fact]
    public void SmallPanelsShowWhatTheyAreGiven()
    {
        GameManager.Coins = 70;
        MultiPlayerPage page = Scenes.Add<MultiPlayerPage>("MultiPlayerPage", null);
        Assert.Equal("70", page.coinsavailable.text);
        LoginPage login = Scenes.Add<LoginPage>("Login", Scenes.Obj("Panel", null).transform);
        login.transform.parent.gameObject.SetActive(false);
        // The Google sign-in button is moved under an inactive object while the panel is off. Once
        // the panel is enabled again, the button must be active in the hierarchy.
        login.GoogleSignButton.transform.SetParent(Scenes.Obj("SignIn", null, false).transform);
        login.transform.parent.gameObject.SetActive(true);
        Assert.True(login.GoogleSignButton.activeInHierarchy);
        DisconnectHandler d = Scenes.Add<DisconnectHandler>("Disconnect", null);
        d.ShowDisplayText("Host left");
        Assert.Equal("Host left", d.disconnectxt.text);
        CharAvataar a = Scenes.Add<CharAvataar>("Avatar", null);
        // TopClick(1) gives a red top. After BotClick(3) and then BotClick(4), the pants are
        // green.
        a.TopClick(1);
        a.BotClick(3);
        a.BotClick(4);
        Assert.Equal(Color.red, a.topmaterial.color);
        Assert.Equal(Color.green, a.pantmaterial.color);
        a.NextClick();
        // Next loads Offlinescene within one step.
        Engine.Step();
        Assert.Equal("Offlinescene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayerStartsTheMusicAndPlaysAndStopsClips()
    {
        RPlayer p = Scenes.Add<RPlayer>("Audio", null);
        // The music source plays after the first frame. Clip 2, read from the private clip2source
        // field, is stopped but keeps ParallelClip2 as its clip, and StopMusic stops the music
        // source.
        Engine.Step();
        Assert.True(p.GetComponent<AudioSource>().isPlaying);
        p.PlayClip2();
        p.PlayClip4();
        p.StopClip2();
        var clip2 = (AudioSource)typeof(RPlayer).GetField("clip2source", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p);
        Assert.False(clip2.isPlaying);
        Assert.Same(p.ParallelClip2, clip2.clip);
        p.StopMusic();
        Assert.False(p.GetComponent<AudioSource>().isPlaying);
    }
}
