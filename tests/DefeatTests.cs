/*
 * Tests the defeat flow of a mission: respawning through a video, extending the time limit, the
 * exit paths, the kill and rank rewards on the stats page, the practise pages and the interstitial
 * ad timing. Each test runs on a reset engine with the game's statics restored by GameTest, and
 * drives time with Engine.Run or Engine.Step. Scene changes only show up after a step because
 * loads take effect at the end of a frame.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class DefeatTests : GameTest
{
    /// <summary>
    /// Kills the player at (3, 0, 3) and runs 3.1 seconds so the defeat handling has played out
    /// before the caller checks the popups.
    /// </summary>
    static MissionScene DeadIn(string mode, string scene = "Mission1")
    {
        MissionScene m = MissionScene.Host(mode, scene);
        m.Player.transform.position = new Vector3(3, 0, 3);
        m.Player.GetComponent<CharacterHealth>().NetworkHealth = 0;
        Engine.Run(3.1f);
        return m;
    }

    [Fact]
    public void AVideoRespawnsTheDeadPlayerWhereHeFell()
    {
        MissionScene m = DeadIn("singleplayer");
        GameObject old = m.Player.gameObject;
        Assert.True(m.failPopup.gameObject.activeSelf);
        m.failPopup.OnSpawnClick();
        // The respawn's replacement and destruction only become visible after a frame. A destroyed
        // object converts to false, which is what the next assertion checks.
        Engine.Step();
        Assert.False(old);
        Assert.NotSame(old, PlayerController.mainplayer);
        // The new player stands where the old one fell, at the position DeadIn set.
        Assert.Equal(new Vector3(3, 0, 3), m.Player.transform.position);
        Assert.Same(m.Player.gameObject, m.cam.Target);
        Assert.Equal(1, FailPopup.respawncount);
        Assert.False(m.failPopup.gameObject.activeSelf);
        Assert.True(m.ui.MiniMap.activeSelf);
        // Each trigger list still holds exactly one entry, so respawning must not add a second
        // pointer handler to the shoot button or the joystick.
        Assert.Single(m.shoot.triggers);
        Assert.Single(m.joystick.triggers);
        Assert.True(Clean());
    }

    [Fact]
    public void AVideoAfterTimeUpAddsSixtySeconds()
    {
        // The setup callback cuts the level time to 1 second, so 2.5 seconds later the time has
        // run out and the popup offers the 60-second video.
        MissionScene m = MissionScene.Host("singleplayer", "Mission1", s => s.checker.LevelTimeInSec = 1);
        Engine.Run(2.5f);
        Assert.Equal("Watch Video To Get More 60 sec", m.failPopup.videobtntext.text);
        m.failPopup.OnWatchVideoToResumeClick();
        Assert.True(m.Player.gameObject.activeSelf);
        Assert.Equal(60, m.checker.LevelTimeInSec);
        Engine.Run(1f);
        Assert.Equal("01:00", m.timer.text);
    }

    [Fact]
    public void ExitShowsTheMissionFailPopupOfflineAndTheStatsOnline()
    {
        MissionScene m = DeadIn("singleplayer");
        m.failPopup.OnExitGameClick();
        Assert.True(m.missionFail.gameObject.activeSelf);
        // The same exit click opens a different page once the static mode reads multiplayer.
        ModeSelect.selectedmode = "multiplayer";
        m.failPopup.OnExitGameClick();
        Assert.True(m.stats.gameObject.activeSelf);
    }

    [Fact]
    public void StatsCreditKillsAndBonusesAndRankUp()
    {
        MissionScene m = DeadIn("multiplayer", "ForestDen");
        // Coins start at zero so the grand total can be compared with them directly.
        GameManager.Coins = 0;
        m.main.MyPlayer.GetComponent<CharacterHealth>().NetworkIKilledCount = 2;
        m.ui.ShowPlayerStats();
        Fail f = m.stats;
        // Two kills give a kill bonus of 400. The grand total is that plus the displayed time
        // bonus and bonus earned, and exactly that amount is added to the coins.
        Assert.Equal("400", f.killbonus.text);
        int total = 400 + int.Parse(f.timebonus.text) + int.Parse(f.bonusearned.text);
        Assert.Equal(total.ToString(), f.grandtotal.text);
        Assert.Equal(total, GameManager.Coins);
        // With these kills the test expects rank 9, icon 1 as the current rank, icon 2 as the next
        // one, and an empty progress bar.
        Assert.Equal(9, GameManager.PlayerRank);
        Assert.Same(f.achievementicons[1], f.CurrentRank.sprite);
        Assert.Same(f.achievementicons[2], f.UpcomingRank.sprite);
        Assert.Equal(0, f.rankprogress.fillAmount);
        // Two seconds later the rank-up popup shows the medal name and the home button appears.
        Engine.Run(2f);
        Assert.True(m.rankUp.gameObject.activeSelf);
        Assert.Equal("Bravo Award", m.rankUp.MedalName.text);
        Assert.True(f.HomeButton.activeSelf);
    }

    [Fact]
    public void RankProgressCountsKillsTowardTheNextRank()
    {
        // Ranks count down toward 1. At rank 4, 50 kills make 0.25 progress. After 160 more (210
        // in all) the rank is 3 and the kill count is back at 0, so the surplus is not carried
        // over. Rank 1 is the top, and even 10001 kills leave it there.
        GameManager.PlayerRank = 4;
        GameManager.PlayersKilled(50);
        Assert.Equal(0.25f, GameManager.GetRankProgress());
        GameManager.PlayersKilled(160);
        Assert.Equal(3, GameManager.PlayerRank);
        Assert.Equal(0, GameManager.KillCount);
        Assert.True(GameManager.rankup);
        GameManager.PlayerRank = 1;
        GameManager.PlayersKilled(10001);
        GameManager.PlayersKilled(1);
        Assert.Equal(1, GameManager.PlayerRank);
    }

    [Fact]
    public void PractisePlaysAgainInPlaceOrGoesHome()
    {
        MissionScene m = DeadIn("practise", "PractiseMode");
        GameObject old = m.Player.gameObject;
        m.practiseFail.PlayAgain();
        Engine.Step();
        Assert.False(old);
        Assert.True(PlayerController.mainplayer);
        Assert.False(m.practiseFail.gameObject.activeSelf);
        // The menu build is registered so the Menu scene has its objects when HomeClick loads it,
        // which happens after the step.
        MenuScene.BuildOnLoad();
        m.practiseFail.HomeClick();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(NetworkServer.active);
    }

    [Fact]
    public void PractiseFailInSinglePlayerGoesBackToLevelSelection()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        MenuScene.BuildOnLoad();
        m.ui.ShowPractiseFailPage();
        m.practiseFail.PlayAgain();
        Engine.Step();
        // In singleplayer, PlayAgain on the practise page leads to the menu's level selection
        // rather than a replay.
        Assert.True(MenuScene.Current.levels.gameObject.activeSelf);
    }

    [Fact]
    public void InterstitialFollowsDefeatAfterTheDelayUnlessAdsWereRemoved()
    {
        MissionScene m = DeadIn("multiplayer", "ForestDen");
        m.ui.ShowPlayerStats();
        // The ad is absent at 1.4 seconds and present at 1.6, so it follows the stats page after a
        // delay between the two.
        Engine.Run(1.4f);
        Assert.DoesNotContain("Ad shown: video", Debug.log);
        Engine.Run(0.2f);
        Assert.Contains("Ad shown: video", Debug.log);
        // The log is cleared so the last check sees only entries written after AdsRemoved is set.
        Debug.log.Clear();
        AdsManager.AdsRemoved = true;
        m.ui.ShowPractiseFailPage();
        Engine.Run(2f);
        Assert.DoesNotContain("Ad shown: video", Debug.log);
    }
}
