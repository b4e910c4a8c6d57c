/*
 * Exercises the local player in a hosted mission: touch joystick direction, firing and the missile
 * launcher, name tag and look, camera aim and auto-shoot, hits, kills, blood and the health bar,
 * death, pause and replay, and the minimap. Touch input is faked by replacing Input.touches before
 * each pointer event or frame step. Hits arrive through SendMessage with OnHit or through the hit
 * RPC call. Assertions read CharacterMotor and CharacterHealth state, UI sprites and text, camera
 * and map transforms, the active scene and NetworkServer.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Replaces the whole touch list with one touch of the given phase and position, using the
    /// default finger id of 0.
    /// </summary>
    static void Touch(TouchPhase phase, float x = 0, float y = 0)
    {
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
    }

    /// <summary>
    /// Builds a hit at a fixed point with an upward normal, the given damage and the attacker.
    /// </summary>
    static Hit HitBy(GameObject attacker, float damage) { return new Hit(new Vector3(1, 2, 3), Vector3.up, damage, attacker); }

    [Fact]
    public void JoystickDragGivesTheMotorOneOfEightDirections()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        CharacterMotor motor = m.Player.GetComponent<CharacterMotor>();
        // A Began touch followed by OnPointerDown ties the joystick to that finger.
        Touch(TouchPhase.Began);
        m.joystick.OnPointerDown(new PointerEventData());
        float[] angles = { 10, 45, 90, 135, 180, 225, 270, 315 };
        Vector3[] directions = { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1), new Vector3(-1, 0, 1),
                                 new Vector3(-1, 0, 0), new Vector3(-1, 0, -1), new Vector3(0, 0, -1), new Vector3(1, 0, -1) };
        // Each 50-pixel drag snaps to one of eight directions. The 10° drag still gives straight
        // +x, and 45° gives the normalised diagonal. The first frame moves the player 0.1 along x.
        for (int i = 0; i < 8; i++)
        {
            Touch(TouchPhase.Moved, 50 * Mathf.Cos(angles[i] * Mathf.Deg2Rad), 50 * Mathf.Sin(angles[i] * Mathf.Deg2Rad));
            Engine.Step();
            Assert.Equal(directions[i].normalized, motor.Movement.Direction);
            if (i == 0) Assert.Equal(new Vector3(0.1f, 0, 0), m.Player.transform.position);
        }
        // Two steps after the touch ends, the direction is back to zero.
        Touch(TouchPhase.Ended);
        Engine.Step();
        Engine.Step();
        Assert.Equal(Vector3.zero, motor.Movement.Direction);
        // Finger 0 is already moving when finger 1 begins, and the joystick follows finger 1, so
        // dragging it to (0, 50) gives +z.
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved }, new Touch { fingerId = 1, phase = TouchPhase.Began } };
        m.joystick.OnPointerDown(new PointerEventData());
        Input.touches = new[] { new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(0, 50) } };
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, 1), motor.Movement.Direction);
    }

    [Fact]
    public void FireUsesTheSelectedGunAndTheLauncherSwitchesInSinglePlayer()
    {
        // Selected gun 2 puts weapon 4 on the motor and fires 2 shots per press. Each launcher
        // call toggles between 7 and 4.
        GameManager.currentweapon = 2;
        MissionScene m = MissionScene.Host("singleplayer");
        CharacterMotor motor = m.Player.GetComponent<CharacterMotor>();
        Touch(TouchPhase.Began);
        m.shoot.OnPointerDown(new PointerEventData());
        Assert.Equal(4, motor.Weapon);
        Assert.Equal(2, motor.Shots);
        m.ui.ActivateMissileLauncher();
        Assert.Equal(7, motor.Weapon);
        m.ui.ActivateMissileLauncher();
        Assert.Equal(4, motor.Weapon);
        // With no missiles and 1001 coins, the launcher call brings the counter back to 03.
        GameManager.Missiles = 0;
        GameManager.Coins = 1001;
        m.ui.ActivateMissileLauncher();
        Assert.Equal("03", m.ui.Ingamemissilecount.text);
    }

    [Fact]
    public void LauncherStaysOffOutsideSinglePlayer()
    {
        // In practise mode the launcher call leaves the weapon at 0.
        MissionScene m = MissionScene.Host("practise", "PractiseMode");
        m.ui.ActivateMissileLauncher();
        Assert.Equal(0, m.Player.GetComponent<CharacterMotor>().Weapon);
    }

    [Fact]
    public void PlayerWearsItsNameAndLookAndTheMapIcon()
    {
        // The user name goes on the child 0 text, which stays hidden for the local player. The
        // character number reaches CharSelector, the minimap icon uses the local-player sprite,
        // and the object is renamed.
        UIManager.UserName = "Rex";
        GameManager.currentchar = 4;
        MissionScene m = MissionScene.Host("singleplayer");
        Transform p = m.Player.transform;
        Assert.Equal("Rex", p.GetChild(0).GetComponent<TextMesh>().text);
        Assert.False(p.GetChild(0).gameObject.activeSelf);
        Assert.Equal(4, p.GetComponent<CharSelector>().currentcharno);
        Assert.Same(m.map.LocalPlayer, p.Find("MiniMapIcon").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("LocalCommando", p.name);
    }

    [Fact]
    public void CameraAimsAtWhatIsAheadAndAutoShootFiresAtEnemies()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        CharacterMotor motor = m.Player.GetComponent<CharacterMotor>();
        // After one frame the look point is 9.5 ahead and the camera sits at (0, 2, -4). Auto mode
        // then fires 2 shots at the enemy ahead. After a 90° turn it fires no more, and the look
        // point moves to x 100.
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, 9.5f), m.Player.CharNetworkLookPos);
        Assert.Equal(new Vector3(0, 2, -4), m.cam.transform.position);
        Assert.Equal(0, motor.Shots);
        Settings.automode = true;
        Engine.Step();
        Assert.Equal(2, motor.Shots);
        m.Player.transform.Rotate(0, 90, 0);
        Engine.Step();
        Assert.Equal(2, motor.Shots);
        Assert.Equal(100, m.Player.CharNetworkLookPos.x, 3);
    }

    [Fact]
    public void PlayerHitsLowerEnemyHealthAndAKillCountsForThePlayer()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        GameObject enemy = m.enemies[0];
        CharacterHealth health = enemy.GetComponent<CharacterHealth>();
        // A 60-damage hit leaves 40 health and shrinks the health bar to 0.4, which is 40 over
        // 100. A second hit kills the enemy, hides its bar and counts one kill for the game and
        // the player.
        enemy.SendMessage("OnHit", HitBy(m.Player.gameObject, 60));
        Engine.Step();
        Assert.Equal(40, health.Health);
        Assert.Equal(0.4f, health.EnemyScaleHealthNew.transform.localScale.x, 3);
        enemy.SendMessage("OnHit", HitBy(m.Player.gameObject, 60));
        Engine.Step();
        Assert.True(enemy.GetComponent<CharacterMotor>().IsDead);
        Assert.False(health.EnemyScaleHealthNew.transform.parent.gameObject.activeSelf);
        Assert.Equal(1, GameManager.enemieskilled);
        Assert.Equal(1, m.Player.GetComponent<CharacterHealth>().IKilledCount);
        Assert.Equal("Targets : 1", m.checker.targetdisplay.text);
        // Hitting the dead enemy again counts no further kill. The body is removed between 6.9 s
        // and 7.1 s.
        enemy.SendMessage("OnHit", HitBy(m.Player.gameObject, 60));
        Engine.Step();
        Assert.Equal(1, GameManager.enemieskilled);
        Assert.Equal(1, m.Player.GetComponent<CharacterHealth>().IKilledCount);
        Engine.Run(6.9f);
        Assert.True(enemy);
        Engine.Run(0.2f);
        Assert.False(enemy);
        Assert.True(Clean());
    }

    [Fact]
    public void AiHitsReachThePlayerThroughTheServerAndShowBlood()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        CharacterHealth health = m.Player.GetComponent<CharacterHealth>();
        // An 85-damage hit from the AI takes effect without a frame step, leaving 15 health. It
        // records the attacker and turns on the camera's blood overlay. After one frame with
        // Regeneration 10 the red bar's fill is 0.152, just above 15 over 100.
        health.Regeneration = 10;
        m.Player.gameObject.SendMessage("OnHit", HitBy(m.enemies[0], 85));
        Assert.Equal(15, health.Health);
        Assert.Equal(m.enemies[0], m.Player.GetComponent<CharacterMotor>().LastHit.Attacker);
        Assert.True(m.cam.transform.GetChild(0).gameObject.activeSelf);
        Engine.Step();
        Assert.Same(health.RedBar, health.healthBar.sprite);
        Assert.Equal(0.152f, health.healthBar.fillAmount, 3);
        // The blood sprite fades to zero alpha within 0.5 s, and the bar is grey again after a
        // second.
        Engine.Run(0.5f);
        Assert.Equal(0, m.cam.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().color.a);
        Engine.Run(0.5f);
        Assert.Same(health.GreyBar, health.healthBar.sprite);
        // A hit between enemies still lowers the target's health from 100 to 70.
        m.enemies[1].SendMessage("OnHit", HitBy(m.enemies[0], 30));
        Assert.Equal(70, m.enemies[1].GetComponent<CharacterHealth>().Health);
    }

    [Fact]
    public void HitRpcCarriesTheHitThroughTheWire()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        CharacterHealth health = m.Player.GetComponent<CharacterHealth>();
        // Position, normal and damage survive the RPC unchanged and the attacker stays the same
        // object. The hit effect is placed 0.1 along the normal, at (1.5, -1.94, 300.08).
        var hit = new Hit(new Vector3(1.5f, -2, 300), new Vector3(0, 0.6f, 0.8f), 12.25f, m.enemies[1]);
        health.CallRpcUpdateHitOnServer(m.Player.gameObject, hit);
        Hit got = m.Player.GetComponent<CharacterMotor>().LastHit;
        Assert.Equal(hit.Position, got.Position);
        Assert.Equal(hit.Normal, got.Normal);
        Assert.Equal(hit.Damage, got.Damage);
        Assert.Same(hit.Attacker, got.Attacker);
        Assert.Equal(hit.Position + hit.Normal * 0.1f, GameObject.Find("Effect(Clone)").transform.position);
    }

    [Fact]
    public void DeathOpensTheFailPopupOrThePractiseFailPage()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // After death the fail popup opens between 2.9 s and 3.1 s, and the minimap icon's sprite
        // is cleared. In practise mode, death opens the practise fail page and pauses the game.
        m.Player.GetComponent<CharacterHealth>().NetworkHealth = 0;
        Engine.Run(2.9f);
        Assert.False(m.failPopup.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal("You Are Dead!", m.failPopup.headertext.text);
        Assert.Null(m.Player.transform.Find("MiniMapIcon").GetComponent<SpriteRenderer>().sprite);
        m = MissionScene.Host("practise", "PractiseMode");
        m.Player.GetComponent<CharacterHealth>().NetworkHealth = 0;
        Engine.Run(3.1f);
        Assert.True(m.practiseFail.gameObject.activeSelf);
        Assert.True(GameManager.Paused);
    }

    [Fact]
    public void PausingHidesThePlayerAndClosingResumes()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // Pausing scales the player to zero and makes its body kinematic. The audio button mutes
        // the listener and shows the off sprite, and closing restores scale and the minimap.
        m.ui.ShowPause();
        Assert.True(GameManager.Paused);
        Assert.Equal(Vector3.zero, m.Player.transform.localScale);
        Assert.True(m.Player.GetComponent<Rigidbody>().isKinematic);
        m.pause.OnAudClick();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(m.pause.audio_off, m.pause.audio_image.sprite);
        m.pause.OnCloseClick();
        Assert.False(GameManager.Paused);
        Assert.Equal(Vector3.one, m.Player.transform.localScale);
        Assert.True(m.ui.MiniMap.activeSelf);
        // Replay from pause returns to Menu a frame later and stops the server.
        MenuScene.BuildOnLoad();
        m.ui.ShowPause();
        m.pause.OnReplayClick();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(NetworkServer.active);
    }

    [Fact]
    public void ReplayInMultiplayerLeavesTheMatch()
    {
        // Starts a multiplayer host by hand on OldCity. The level timer is hidden, and Replay sets
        // the exit flag at once. The player object is destroyed and Menu is active a frame later.
        Scenes.Managers();
        MissionScene.BuildArenas();
        ModeSelect.selectedmode = "multiplayer";
        NetworkManager.singleton.onlineScene = "OldCity";
        NetworkManager.singleton.StartHost();
        Engine.Run(0.04f);
        MissionScene m = MissionScene.Current;
        Assert.False(m.timer.transform.parent.gameObject.activeSelf);
        GameObject player = m.Player.gameObject;
        MenuScene.BuildOnLoad();
        m.ui.ShowPause();
        m.pause.OnReplayClick();
        Assert.True(MyNetworkMigrationManager._isexited);
        Engine.Step();
        Assert.False(player);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MinimapFollowsThePlayerAtItsOwnHeight()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // The map keeps its own height of 30 while taking the player's x, z and 80° yaw.
        m.map.transform.position = new Vector3(0, 30, 0);
        m.Player.transform.position = new Vector3(4, 1, 7);
        m.Player.transform.eulerAngles = new Vector3(0, 80, 0);
        Engine.Step();
        Assert.Equal(new Vector3(4, 30, 7), m.map.transform.position);
        Assert.Equal(80, m.map.transform.eulerAngles.y, 3);
    }
}
