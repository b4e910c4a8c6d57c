/*
 * Exercises enemy AI and scene props by building each object inactive, wiring its fields,
 * switching it on, and then advancing time with Engine.Step and Engine.Run before checking
 * positions, animator triggers, states and health. EnemyTests covers the patrolling soldier, the
 * waypoint patrol and the generator that refills lost enemies. PropTests covers the escape
 * helicopter, the intro flight, rotators, target boards and hit effects. Time adds up across the
 * Run calls within a test, so each expected value depends on every run before it.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Creates an active marker at (x, 0, z). The soldier's patrol and crouch points are made this
    /// way.
    /// </summary>
    static Transform Point(float x, float z)
    {
        Transform t = Scenes.Obj("Point").transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// Builds the soldier inactive so that all four components and the three points are in place
    /// before any of them is enabled. Activating last lets their startup code see the points. Every
    /// point shares the soldier's x: point1 is at z = 3, point2 at z = -3 and crouchpoint at z =
    /// -6.
    /// </summary>
    static RAIController Soldier(Vector3 at)
    {
        GameObject g = Scenes.Obj("Soldier", null, false);
        g.transform.position = at;
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        g.AddComponent<AIController>();
        RAIController ai = g.AddComponent<RAIController>();
        ai.point1 = Point(at.x, 3);
        ai.point2 = Point(at.x, -3);
        ai.crouchpoint = Point(at.x, -6);
        SceneFile.Fill(ai);
        g.SetActive(true);
        return ai;
    }

    [Fact]
    public void SoldierPatrolsWithWaitsAndOnSeeingAnEnemyCrouchesAndFires()
    {
        RAIController ai = Soldier(Vector3.zero);
        Animator anim = ai.GetComponent<Animator>();
        // A single step starts the patrol with a wait, so the first trigger is Idle.
        Engine.Step();
        Assert.Equal("Idle", anim.lastTrigger);
        Engine.Run(2f);
        Assert.Equal("WalkWithRifle", anim.lastTrigger);
        // After 4.5 seconds in total the soldier stands on point1, (0, 0, 3), and waits there
        // again.
        Engine.Run(2.5f);
        Assert.Equal(new Vector3(0, 0, 3), ai.transform.position);
        Assert.Equal("Idle", anim.lastTrigger);
        // After that second wait its agent is heading for point2.
        Engine.Run(2f);
        Assert.Equal(ai.point2.position, ai.GetComponent<NavMeshAgent>().destination);
        GameObject target = Scenes.Obj("Target");
        target.transform.position = new Vector3(5, 0, -6);
        ai.SetEnemy(target);
        // Giving it an enemy switches the animation at once, without any step.
        Assert.Equal("RunAndFire", anim.lastTrigger);
        Engine.Run(3f);
        Assert.Equal(ai.crouchpoint.position, ai.transform.position);
        Engine.Run(3f);
        // Either of the two crouched triggers passes at this moment.
        Assert.Contains(anim.lastTrigger, new[] { "FireRifle", "CrouchIdle" });
        // From the crouch point (0, 0, -6) the target at (5, 0, -6) lies straight along +x, which
        // is a yaw of 90 degrees, checked to two places.
        Assert.Equal(90, ai.transform.eulerAngles.y, 2);
        Assert.True(Clean());
    }

    [Fact]
    public void SoldierGivenAnEnemyDuringItsFirstWaitRunsToCrouchAndFires()
    {
        RAIController ai = Soldier(Vector3.zero);
        // The enemy is set half a second in, while the soldier is still in its first wait at the
        // start.
        Engine.Run(0.5f);
        ai.SetEnemy(Scenes.Obj("Target"));
        Engine.Run(6f);
        Assert.Equal(ai.crouchpoint.position, ai.transform.position);
        Assert.Contains(ai.GetComponent<Animator>().lastTrigger, new[] { "FireRifle", "CrouchIdle" });
    }

    [Fact]
    public void SoldiersShotHitsThePlayerInItsLine()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        // The soldier stands 10 units along +x. One step lets its startup run before the player is
        // set as its enemy.
        RAIController ai = Soldier(new Vector3(10, 0, 0));
        Engine.Step();
        ai.SetEnemy(m.Player.gameObject);
        // Eff is sent directly to fire one shot. The expected hit point is 0.5 along +x, on the
        // side toward the soldier at x = 10, and the shot leaves health at 80.
        ai.SendMessage("Eff");
        Assert.Equal(80, m.Player.GetComponent<CharacterHealth>().Health);
        Assert.Equal(new Vector3(0.5f, 0, 0), m.Player.GetComponent<CharacterMotor>().LastHit.Position);
        Assert.True(GameObject.Find("FireEff(Clone)"));
    }

    [Fact]
    public void PatrolVisitsItsPointsInTurnAndStandsToFireBetweenRuns()
    {
        GameObject g = Scenes.Obj("Guard", null, false);
        NavMeshAgent agent = g.AddComponent<NavMeshAgent>();
        EnemyStatus status = g.AddComponent<EnemyStatus>();
        EnemyPatrol p = g.AddComponent<EnemyPatrol>();
        // The three points lie on the z axis at 1, 2 and 3, so each destination can be logged by
        // its z alone.
        p.PatrolBetweenPoints = new[] { Point(0, 1), Point(0, 2), Point(0, 3) };
        // Equal minimum and maximum walk speeds fix the walk speed at 2.
        p.MinWalkSpeed = p.MaxWalkSpeed = 2;
        p.MinRunSpeed = 4;
        p.EnemyWaitTime = 1;
        g.SetActive(true);
        // Starts with the destination before the first step and appends only when z changes. The
        // list therefore records the order of the points visited, not how long each one lasted.
        var order = new System.Collections.Generic.List<float> { agent.destination.z };
        for (int i = 0; i < 400; i++)
        {
            Engine.Step();
            if (agent.destination.z != order.Last()) order.Add(agent.destination.z);
        }
        // The first six changes must run 1, 2, 3 and then wrap back to 1, so the patrol loops
        // instead of reversing.
        Assert.Equal(new float[] { 1, 2, 3, 1, 2, 3 }, order.Take(6));
        // Forcing RunandFire by hand starts the run-and-fire cycle. Each while loop steps until
        // the cycle reaches the named state.
        status.CurrentEnemyState = EnemyStatus.EnemyState.RunandFire;
        while (status.CurrentEnemyState != EnemyStatus.EnemyState.StandFireforFR) Engine.Step();
        // While standing to fire, the agent keeps MinRunSpeed, 4, but is stopped. It moves again
        // once FiretoRun is reached.
        Assert.Equal(4, agent.speed);
        Assert.True(agent.isStopped);
        while (status.CurrentEnemyState != EnemyStatus.EnemyState.FiretoRun) Engine.Step();
        Assert.False(agent.isStopped);
        // From Chase the patrol falls back to IdleWalk within 2.5 seconds.
        status.CurrentEnemyState = EnemyStatus.EnemyState.Chase;
        Engine.Run(2.5f);
        Assert.Equal(EnemyStatus.EnemyState.IdleWalk, status.CurrentEnemyState);
    }

    [Fact]
    public void GeneratorRefillsALostEnemyFirstAtFortySecondsThenEveryThirty()
    {
        GameObject g = Scenes.Obj("Generator", null, false);
        // One spawn position and two enemies. The second enemy is destroyed before activation, so
        // the generator starts with a gap.
        EnemyGenerator gen = SceneFile.Fill(g.AddComponent<EnemyGenerator>(), ("spawnposition", 1), ("allenemies", 2));
        gen.spawnposition[0].transform.position = new Vector3(7, 0, 7);
        Object.Destroy(gen.allenemies[1]);
        g.SetActive(true);
        // Unity's bool conversion treats a destroyed object as false, so this checks that the slot
        // is still empty at 39.9 seconds.
        Engine.Run(39.9f);
        Assert.False(gen.allenemies[1]);
        // By 40.1 seconds the slot has been refilled at the spawn position (7, 0, 7).
        Engine.Run(0.2f);
        Assert.Equal(new Vector3(7, 0, 7), gen.allenemies[1].transform.position);
        Object.Destroy(gen.allenemies[0]);
        // The next refill comes 30 seconds after the first: 40.1 + 29.8 = 69.9 is still empty, and
        // 70.1 is filled.
        Engine.Run(29.8f);
        Assert.False(gen.allenemies[0]);
        Engine.Run(0.2f);
        Assert.True(gen.allenemies[0]);
    }
}

public class PropTests : GameTest
{
    [Fact]
    public void EscapeHelicopterStartsWhenThePlayerArrivesAndItsDepartureFailsTheMission()
    {
        MissionScene m = MissionScene.Host("singleplayer");
        MovingPath heli = SceneFile.Fill(Scenes.Obj("Heli", null, false).AddComponent<MovingPath>(), ("Points", 2));
        // Both path points are detached from the helicopter so they stay put while it moves. One
        // is a hover point 20 units up; the other is 500 units further along z.
        heli.Points[0].SetParent(null);
        heli.Points[1].SetParent(null);
        heli.Points[0].position = new Vector3(0, 20, 0);
        heli.Points[1].position = new Vector3(0, 20, 500);
        heli.gameObject.SetActive(true);
        GameObject pad = Scenes.Obj("Pad", null, false);
        // The pad is a trigger sphere linked to the helicopter's path through LevelTrigger.
        pad.AddComponent<SphereCollider>().isTrigger = true;
        pad.AddComponent<LevelTrigger>().path = heli;
        pad.transform.position = new Vector3(0, 0, -30);
        pad.SetActive(true);
        Engine.Step();
        Assert.False(heli.isstarted);
        // Moving the player onto the pad starts things off, and the helicopter is started only
        // after 40 seconds, with its rotor turned.
        m.Player.transform.position = new Vector3(0, 0, -30);
        Engine.Run(40.1f);
        Assert.True(heli.isstarted);
        Assert.NotEqual(Quaternion.identity.eulerAngles, heli.rotor1.transform.eulerAngles);
        // 25 seconds later the helicopter is within 0.01 of the hover point. 20 seconds after
        // that, the mission fail page shows and the game is paused.
        Engine.Run(25f);
        Assert.True(Vector3.Distance(new Vector3(0, 20, 0), heli.transform.position) < 0.01f);
        Engine.Run(20f);
        Assert.True(m.missionFail.gameObject.activeSelf);
        Assert.True(GameManager.Paused);
    }

    [Fact]
    public void IntroFlightsLandTheirCrewAndClearAway()
    {
        // The intro controller gets two crew members. Its end point is detached and placed 50
        // units up.
        StartupControls s = SceneFile.Fill(Scenes.Obj("Intro", null, false).AddComponent<StartupControls>(), ("CHARS", 2));
        s.HeliEndPoint.SetParent(null);
        s.HeliEndPoint.position = new Vector3(0, 50, 0);
        s.gameObject.SetActive(true);
        HeliStartGame h = SceneFile.Fill(Scenes.Obj("Heli", null, false).AddComponent<HeliStartGame>());
        h.gameObject.SetActive(true);
        Assert.False(s.CHARS[0].activeSelf);
        Engine.Step();
        // After one step the helicopter sits at the end point, (0, 50, 0), and no crew member is
        // shown yet.
        Assert.Equal(new Vector3(0, 50, 0), s.Helicoptor.transform.position);
        Engine.Run(2.1f);
        Assert.False(h.startcamera.gameObject.activeSelf);
        Engine.Run(2f);
        // The HeliStartGame component is gone about 4 seconds in; Unity reports a destroyed
        // component as false.
        Assert.False(h);
        Engine.Run(7f);
        // By 11.1 seconds the helicopter has landed at the origin and the second crew member is
        // shown.
        Assert.True(s.CHARS[1].activeSelf);
        Assert.Equal(Vector3.zero, s.Helicoptor.transform.position);
        Engine.Run(2f);
        // Two seconds later the whole intro controller has been destroyed.
        Assert.False(s);
    }

    [Fact]
    public void RotatorsTurnAboutTheirAxisAndUvsScroll()
    {
        RotatorScript r = Scenes.Obj("Fan").AddComponent<RotatorScript>();
        r.RotatingAxis = Axis.Z;
        r.speed = 2;
        GameObject water = Scenes.Obj("Water", null, false);
        water.AddComponent<MeshRenderer>();
        UVMapping uv = water.AddComponent<UVMapping>();
        uv.speedOfMapping = 0.5f;
        water.SetActive(true);
        Engine.Run(1f);
        // At speed 2 the fan turns 100 degrees about Z in one second. At speed 0.5 the water's
        // main texture offset scrolls 0.5 in y over the same second.
        Assert.Equal(100, r.transform.eulerAngles.z, 2);
        Assert.Equal(0.5f, water.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").y, 3);
    }

    [Fact]
    public void TargetBoardFallsOnceWhenHitAndStandsUpAfterTenSeconds()
    {
        GameObject g = Scenes.Obj("Board", null, false);
        // The board starts upright at 90 degrees about x, and falling means rotating it to 0.
        g.transform.localEulerAngles = new Vector3(90, 0, 0);
        TargetBoard b = SceneFile.Fill(g.AddComponent<TargetBoard>());
        g.SetActive(true);
        Engine.Step();
        g.SendMessage("OnHit", new Hit(new Vector3(0, 1, 0), Vector3.up, 10, null));
        g.SendMessage("OnHit", new Hit(new Vector3(0, 1, 0), Vector3.up, 10, null));
        // Two hits in a row log the entry only once, so a board that is already down ignores
        // further hits. The effect appears at the point of the first hit.
        Assert.Single(Debug.log, l => l == "Got in to targetboard hitt..");
        Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("eff(Clone)").transform.position);
        Engine.Run(1f);
        Assert.Equal(0, g.transform.localEulerAngles.x, 2);
        // About 11 seconds after the hit, the board is back at 90 and the hit effect has been
        // removed.
        Engine.Run(10.1f);
        Assert.False(GameObject.Find("eff(Clone)"));
        Assert.Equal(90, g.transform.localEulerAngles.x, 2);
    }

    [Fact]
    public void BlasterAndHitEffectsLeaveAnEffectThatFades()
    {
        Blaster b = SceneFile.Fill(Scenes.Obj("Crate", null, false).AddComponent<Blaster>());
        b.gameObject.SetActive(true);
        b.gameObject.SendMessage("OnHit", new Hit(new Vector3(2, 0, 0), Vector3.up, 10, null));
        Engine.Step();
        // The hit at (2, 0, 0) has destroyed the crate by the next step. It leaves an effect 0.1
        // above the hit point, which is gone within 4 seconds.
        Assert.False(b);
        GameObject fx = GameObject.Find("Effect(Clone)");
        Assert.Equal(new Vector3(2, 0.1f, 0), fx.transform.position);
        Engine.Run(4f);
        Assert.False(fx);
        GameObject soldier = Scenes.Enemy("Soldier", Vector3.zero);
        // HeadShot sits two levels below the soldier, under Neck. Its 90-damage hit still lands on
        // the soldier's CharacterHealth, leaving 10.
        GameObject head = Scenes.Obj("Head", Scenes.Obj("Neck", soldier.transform).transform);
        head.AddComponent<HeadShot>();
        Engine.Step();
        head.SendMessage("OnHit", new Hit(Vector3.up, Vector3.up, 90, Scenes.Obj("Shooter")));
        Assert.Contains("Got in Head Shot..", Debug.log);
        Assert.Equal(10, soldier.GetComponent<CharacterHealth>().Health);
    }
}
