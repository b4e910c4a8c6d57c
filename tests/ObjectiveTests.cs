/*
 * Checks how a hosted mission is won or lost: the target counter, the level timer, an ordered
 * final trigger, walk-in and blast targets, and the level-complete payout. MissionScene.Host loads
 * a mission as host and can take a callback that edits its objects while hosting. Tests then
 * remove targets by zeroing health, moving the player or calling a blast, and advance the clock.
 * Outcomes are read from the checker's target text, the timer, the complete and fail pages,
 * GameManager statics and PlayerPrefs.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class ObjectiveTests : GameTest
{
    /// <summary>
    /// Zeroes the synced health field. Callers step at least one frame before the death shows up in
    /// the counters.
    /// </summary>
    static void Kill(GameObject e) { e.GetComponent<CharacterHealth>().NetworkHealth = 0; }

    [Fact]
    public void KillingEveryTargetShowsTheCompletePageASecondLater()
    {
        // The default mission starts with two targets and hides the timer. Removing an object that
        // is not a target leaves the count at 2.
        MissionScene m = MissionScene.Host("singleplayer");
        Assert.Equal("Targets : 2", m.checker.targetdisplay.text);
        Assert.False(m.timer.transform.parent.gameObject.activeSelf);
        m.checker.RemoveCurrentDest(Scenes.Obj("Stray"));
        Assert.Equal("Targets : 2", m.checker.targetdisplay.text);
        m.enemies.ToList().ForEach(Kill);
        Engine.Step();
        Assert.Equal("Targets : 0", m.checker.targetdisplay.text);
        // The complete page appears between 0.9 s and 1.1 s after the last target goes.
        Engine.Run(0.9f);
        Assert.False(m.complete.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(m.complete.gameObject.activeSelf);
    }

    [Fact]
    public void TimeRunningOutWithTargetsLeftFailsTheLevel()
    {
        // The callback shortens the level to three seconds.
        MissionScene m = MissionScene.Host("singleplayer", "Mission1", s => s.checker.LevelTimeInSec = 3);
        Engine.Run(1.5f);
        Assert.Equal("00:03", m.timer.text);
        // Time does not run while paused: two paused seconds leave 00:03, two unpaused seconds
        // bring it to 00:01, and one more reaches 00:00. At that point the fail popup reads Time
        // Up! and the player is hidden.
        GameManager.Paused = true;
        Engine.Run(2f);
        Assert.Equal("00:03", m.timer.text);
        GameManager.Paused = false;
        Engine.Run(2f);
        Assert.Equal("00:01", m.timer.text);
        Assert.False(m.failPopup.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.Equal("00:00", m.timer.text);
        Assert.Equal("Time Up!", m.failPopup.headertext.text);
        Assert.False(m.Player.gameObject.activeSelf);
    }

    [Fact]
    public void OrderedLevelOpensItsFinalTriggerForTheLastTarget()
    {
        // CheckOrder is set and the exit trigger is added as the last destroyable, so it stays
        // inactive until the enemies before it are gone. Walking onto its spot at z -20 then
        // completes the level about a second later.
        LCTrigger exit = null;
        MissionScene m = MissionScene.Host("singleplayer", "Mission1", s =>
        {
            s.checker.CheckOrder = true;
            exit = Scenes.Obj("Exit", s.checker.transform).AddComponent<LCTrigger>();
            exit.transform.position = new Vector3(0, 0, -20);
            exit.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            s.checker.Destroyables.Add(exit.gameObject);
        });
        Assert.False(exit.gameObject.activeSelf);
        m.enemies.ToList().ForEach(Kill);
        Engine.Step();
        Assert.True(exit.gameObject.activeSelf);
        m.Player.transform.position = new Vector3(0, 0, -20);
        Engine.Run(1.1f);
        Assert.True(m.complete.gameObject.activeSelf);
    }

    [Fact]
    public void WalkInTargetCountsOnceAndGoesAway()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // The trigger is set up while inactive and only activated after its trigger collider is
        // added.
        LCTrigger spot = SceneFile.Fill(Scenes.Obj("Spot", null, false).AddComponent<LCTrigger>());
        spot.destroytime = 0.5f;
        spot.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        spot.gameObject.SetActive(true);
        m.checker.Destroyables.Add(spot.gameObject);
        Engine.Step();
        Assert.Equal("Targets : 2", m.checker.targetdisplay.text);
        Assert.True(GameObject.Find("Effect(Clone)"));
        // The player first moves up out of the spot and then back to the origin to enter it. After
        // destroytime the spot is destroyed and the list is back to the two enemies.
        m.Player.transform.position = Vector3.up * 5;
        Engine.Step();
        m.Player.transform.position = Vector3.zero;
        Engine.Run(0.5f);
        Assert.False(spot);
        Assert.Equal(2, m.checker.Destroyables.Count);
    }

    [Fact]
    public void BlastKillsEnemiesInReachAndEmptiesThePlayersHealth()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // The drum sits at z 9. BlastThis hides its mesh at once. Within 0.04 s the enemy in reach
        // is dead and the other survives, one kill is counted, the player's health is 0 and the
        // ragdoll hips are moving toward positive z. The drum is gone a second later.
        GameObject drum = Scenes.Obj("Drum", null, false);
        drum.transform.position = new Vector3(0, 0, 9);
        drum.AddComponent<MeshRenderer>();
        Exploid blast = SceneFile.Fill(drum.AddComponent<Exploid>());
        drum.SetActive(true);
        blast.BlastThis();
        Assert.False(drum.GetComponent<MeshRenderer>().enabled);
        Engine.Run(0.04f);
        Assert.False(m.enemies[0]);
        Assert.True(m.enemies[1]);
        Assert.Equal(1, GameManager.enemieskilled);
        Assert.Equal("Targets : 1", m.checker.targetdisplay.text);
        Assert.Equal(0, m.Player.GetComponent<CharacterHealth>().Health);
        Assert.True(GameObject.Find("RagDollPrefab(Clone)").transform.Find("mixamorig:Hips").GetComponent<Rigidbody>().velocity.z > 0);
        Engine.Run(1f);
        Assert.False(drum);
    }

    [Fact]
    public void VehicleBlastThrowsItsPartsAndCountsAsATarget()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        GameObject car = Scenes.Obj("Car", null, false);
        car.transform.localScale = new Vector3(2, 3, 4);
        car.AddComponent<MeshRenderer>();
        // After the blast the replacer body is shown and unparented, part 0 is hidden, and part 1
        // is detached with a mass of 3. The destroyable count stays at 2 because the car is
        // counted and then removed.
        VehicleBlaster v = SceneFile.Fill(car.AddComponent<VehicleBlaster>(), ("ExploidParts", 3));
        car.SetActive(true);
        m.checker.Destroyables.Add(car);
        Engine.Step();
        Assert.False(v.MainBodyReplacer.activeSelf);
        v.BlastThis();
        Assert.True(v.MainBodyReplacer.activeSelf && v.MainBodyReplacer.transform.parent == null);
        Assert.False(v.ExploidParts[0].activeSelf);
        Rigidbody door = v.ExploidParts[1].GetComponent<Rigidbody>();
        Assert.Null(door.transform.parent);
        Assert.Equal(3, door.mass);
        Assert.Equal(2, m.checker.Destroyables.Count);
        // The car is destroyed after about four seconds, the detached door about a second after
        // that, and the hidden part 0 is kept.
        Engine.Run(4.1f);
        Assert.False(car);
        Assert.True(door);
        Engine.Run(1f);
        Assert.False(door);
        Assert.True(v.ExploidParts[0]);
    }

    [Fact]
    public void GameManagerCompletesTheLevelWhenNoTargetIsLeft()
    {
        // The enemies are destroyed outright, so CheckTarget is called by hand. About two seconds
        // later the camera stops and the player is hidden. The remaining health of 70 becomes
        // healthbonus, and the complete page shows.
        MissionScene m = MissionScene.Host("singleplayer");
        m.Player.GetComponent<CharacterHealth>().NetworkHealth = 70;
        m.enemies.ToList().ForEach(e => Object.Destroy(e));
        m.game.CheckTarget();
        Engine.Run(1.9f);
        Assert.False(m.cam.stopped);
        Engine.Run(0.2f);
        Assert.True(m.cam.stopped);
        Assert.False(m.Player.gameObject.activeSelf);
        Assert.Equal(70, GameManager.healthbonus);
        Assert.True(m.complete.gameObject.activeSelf);
    }

    [Fact]
    public void FirstMissionShowsHelpAndHeroDeadStopsTheCamera()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // The help panel appears on Mission1 but not on Mission2. After HeroDead the camera stays
        // put even when the player moves.
        Assert.True(m.ui.Help.activeSelf);
        m.game.HeroDead();
        Vector3 at = m.cam.transform.position;
        m.Player.transform.position = new Vector3(5, 0, 5);
        Engine.Step();
        Assert.Equal(at, m.cam.transform.position);
        m = MissionScene.Host("singleplayer", "Mission2");
        Assert.False(m.ui.Help.activeSelf);
    }

    [Fact]
    public void LevelCompletePaysForKillsHealthAndRewardAndUnlocksTheNextLevel()
    {
        // Worked payout: 2 kills pay 300 and 80 health shows as 80 % with an 800 bonus. The 500
        // reward brings the sum to 1600, and with the 100 coins already held the total shown and
        // stored is 1700. Two of three stars light, rank icon 0 is shown and lock 3 is cleared.
        GameManager.currentlevel = 3;
        GameManager.rewardamt = 500;
        GameManager.Coins = 100;
        MissionScene m = MissionScene.Host("singleplayer");
        // The Play Games button is clicked first, after which the score report line is expected in
        // the log.
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
        m.Player.GetComponent<CharacterHealth>().NetworkHealth = 80;
        m.enemies.ToList().ForEach(Kill);
        Engine.Run(1.1f);
        LevelComplete c = m.complete;
        Assert.Equal(new[] { "2", "300", "80 %", "800", "500", "1700" },
                     new[] { c.enemieskilled, c.enemycash, c.playerhealth, c.playerhealthbonus, c.reward, c.totalearned }.Select(t => t.text));
        Assert.Equal(1700, GameManager.Coins);
        Assert.True(c.star1.activeSelf && c.star2.activeSelf && !c.star3.activeSelf);
        Assert.Same(c.achievementicons[0], c.CurrentRank.sprite);
        Assert.False(PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10)[3]);
        Assert.Contains("Score 400 reported to leaderboard_kills", Debug.log);
        // Next level returns to the Menu scene's level selection with the rate popup open.
        MenuScene.BuildOnLoad();
        c.OnNextLevelClick();
        Engine.Run(1.1f);
        Assert.True(MenuScene.Current.levels.gameObject.activeSelf);
        Assert.True(MenuScene.Current.ui.SharenRate.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Clean());
    }
}
