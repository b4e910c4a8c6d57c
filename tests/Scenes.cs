/*
 * Builds in code the game objects the tests need: single objects, the persistent managers with a
 * network manager and player prefab, enemy soldiers, and whole Menu and mission scenes. Each
 * builder creates its objects inactive, adds components and passes them through SceneFile.Fill,
 * then activates them so that component startup sees finished fields. MenuScene and MissionScene
 * register sceneLoaded handlers keyed by scene name and store the built scene in a static Current.
 * Load and Host return that Current after stepping the engine. Host picks objective missions or
 * objective-free arenas from the mode, then starts a network host, which loads the scene.
 */
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Sound
{
    /// <summary>
    /// Reads RPlayer's private clip1source field by reflection. If the name does not match,
    /// GetField returns null and GetValue throws.
    /// </summary>
    public static AudioSource Clip1(RPlayer player)
    {
        return (AudioSource)typeof(RPlayer).GetField("clip1source", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player);
    }
}

/// <summary>
/// Builds what the game's scene files hold, as the engine would load them: a scene is built under
/// an inactive root that is then switched on.
/// </summary>
static class Scenes
{
    /// <summary>
    /// The five theme scene names. They serve as the network manager's online scenes and as the
    /// arena scenes that BuildArenas registers.
    /// </summary>
    public static readonly string[] Themes = { "ForestDen", "NightVillage", "OldCity", "SnowWorld", "GhostTown" };

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // The active state is set before parenting. SetParent with false keeps the local position
        // at zero under the parent instead of keeping the world position.
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// Creates the object inactive so that the component's Awake waits until SceneFile.Fill has
    /// run. Each array is given as a field name and a length, such as ("spr", 18).
    /// </summary>
    public static T Add<T>(string name, Transform parent, params (string, int)[] arrays) where T : Component
    {
        GameObject g = Obj(name, parent, false);
        T script = SceneFile.Fill(g.AddComponent<T>(), arrays);
        g.SetActive(true);
        return script;
    }

    public static void OnLoad(string scene, Action build)
    {
        // The handler is never removed, so the build runs on every later load of that scene name.
        // Each call adds one more handler.
        SceneManager.sceneLoaded += (s, mode) => { if (s.name == scene) build(); };
    }

    /// <summary>The objects that live across scenes, as the splash scene holds them, after their first frame.</summary>
    public static MyNetworkManager Managers()
    {
        // Kept inactive until its online scenes, the offline scene "Menu" and the player prefab
        // are set.
        GameObject net = Obj("NetworkManager", null, false);
        MyNetworkManager m = net.AddComponent<MyNetworkManager>();
        m.OnLineScenes = Themes;
        m.offlineScene = "Menu";
        m.playerPrefab = PlayerPrefab();
        net.SetActive(true);
        // The ads, purchase, play-services, Facebook and audio components share one Managers
        // object.
        GameObject g = Obj("Managers", null, false);
        SceneFile.Fill(g.AddComponent<AdsManager>());
        g.AddComponent<Purchaser>();
        g.AddComponent<PlayGameServicesHandler>();
        g.AddComponent<FacebookHandler>();
        SceneFile.Fill(g.AddComponent<RPlayer>());
        g.SetActive(true);
        // One step gives these objects their first frame before the caller uses them.
        Engine.Step();
        return m;
    }

    public static CharSelector Look(CharSelector look)
    {
        // The four texture arrays are sized 5, 4, 2 and 2. Each of the six body parts must be set
        // by Fill, since AddComponent is called on it next.
        SceneFile.Fill(look, ("FaceTextures", 5), ("PantTextures", 4), ("jacket2texture", 2), ("jacket3texture", 2));
        foreach (GameObject part in new[] { look.FaceSkin, look.Jacket2, look.Jacket3, look.FullGloves, look.ShortGloves, look.PantObject })
            part.AddComponent<SkinnedMeshRenderer>();
        return look;
    }

    public static GameObject PlayerPrefab()
    {
        // The player is built and activated like any scene object, then passed to
        // SceneFile.Prefab. The network manager uses the result as its playerPrefab.
        GameObject p = Obj("Commando", null, false);
        Add<TextMesh>("NameLabel", p.transform);
        Add<SpriteRenderer>("MiniMapIcon", p.transform);
        p.AddComponent<NetworkIdentity>();
        p.AddComponent<Rigidbody>();
        p.AddComponent<SphereCollider>();
        p.AddComponent<PlayerController>();
        CharacterHealth health = p.AddComponent<CharacterHealth>();
        health.RedBar = new Sprite();
        health.GreyBar = new Sprite();
        SceneFile.Fill(p.AddComponent<HitEffect>());
        Look(p.AddComponent<CharSelector>());
        p.SetActive(true);
        return SceneFile.Prefab(p);
    }

    /// <summary>A match made by another player's lobby, on its own matchmaker.</summary>
    public static MatchInfo OtherMatch(string name, uint size)
    {
        MatchInfo made = null;
        // made is set only inside the callback. If the matchmaker has not answered within the one
        // step, null is returned.
        Obj("OtherLobby").AddComponent<NetworkMatch>().CreateMatch(name, size, true, "", "", "", 0, 0, (ok, info, m) => made = m);
        Engine.Step();
        return made;
    }

    /// <summary>An enemy soldier: AI marker, health with its bar, motor and hit effect with a ragdoll.</summary>
    public static GameObject Enemy(string name, Vector3 at, Transform parent = null)
    {
        GameObject e = Obj(name, parent, false);
        e.transform.position = at;
        Add<SpriteRenderer>("MiniMapIcon", e.transform);
        e.AddComponent<NetworkIdentity>();
        e.AddComponent<SphereCollider>();
        e.AddComponent<AIController>();
        e.AddComponent<CharacterMotor>();
        CharacterHealth health = e.AddComponent<CharacterHealth>();
        // The health bar fill is a grandchild, HealthBar then Fill, held in EnemyScaleHealthNew.
        health.EnemyScaleHealthNew = Obj("Fill", Obj("HealthBar", e.transform).transform);
        HitEffect effect = SceneFile.Fill(e.AddComponent<HitEffect>());
        // A Rigidbody named mixamorig:Hips is added under the hit effect's ragdoll, so Fill must
        // have set RagDollPrefab.
        Add<Rigidbody>("mixamorig:Hips", effect.RagDollPrefab.transform);
        e.SetActive(true);
        return e;
    }
}

/// <summary>The Menu scene: UIManager and its pages, each with its script wired.</summary>
class MenuScene
{
    public UIManager ui;
    public Menu menu;
    public ModeSelect modes;
    public SelectAvatar avatar;
    public Upgrade armory;
    public Settings settings;
    public CoinPurchases coinStore;
    public Store store;
    public EnergyPurchase energy;
    public SinglePlayer themes;
    public SelectLevel levels;
    public Loading loading;
    public MultiplayerUI lobby;

    public MenuScene()
    {
        // Every page is built under this inactive root, so no page starts until root.SetActive at
        // the end, after UIManager holds all its references.
        GameObject root = Scenes.Obj("MenuScene", null, false);
        Transform t = root.transform;
        ui = root.AddComponent<UIManager>();
        // The menu gets 18 sprite slots, and entries 4 and 5 receive Images.
        menu = Scenes.Add<Menu>("Menu", t, ("spr", 18));
        menu.spr[4].AddComponent<Image>();
        menu.spr[5].AddComponent<Image>();
        modes = Scenes.Add<ModeSelect>("Modes", t, ("ModeButtons", 4));
        avatar = Avatar(t);
        armory = Armory(t);
        settings = Scenes.Add<Settings>("Settings", t);
        coinStore = Scenes.Add<CoinPurchases>("CoinPurchases", t, ("allcosts", 6));
        store = Scenes.Add<Store>("Store", t, ("buttons", 3));
        energy = Scenes.Add<EnergyPurchase>("EnergyPopup", t);
        themes = Scenes.Add<SinglePlayer>("SinglePlayer", t, ("imgs", 5));
        levels = Levels(t);
        loading = Scenes.Add<Loading>("Loading", t);
        lobby = Lobby(t);
        ui.Menu = menu.gameObject;
        ui.Modes = modes.gameObject;
        ui.SelectAvatar = avatar.gameObject;
        ui.Upgrade = armory.gameObject;
        ui.Settings = settings.gameObject;
        ui.CoinPurchases = coinStore.gameObject;
        ui.Store = store.gameObject;
        ui.EnergyPopup = energy.gameObject;
        ui.SinglePlayer = themes.gameObject;
        ui.SelectLevel = levels.gameObject;
        ui.Loading = loading.gameObject;
        ui.MultiPlayer = lobby.gameObject;
        // SharenRate holds a Shade plus Rate and Share panels, each with a Button and a Message
        // text.
        ui.SharenRate = Scenes.Obj("SharenRate", t);
        Scenes.Obj("Shade", ui.SharenRate.transform);
        foreach (string panel in new[] { "Rate", "Share" })
        {
            GameObject p = Scenes.Obj(panel, ui.SharenRate.transform);
            Scenes.Obj("Button", p.transform);
            Scenes.Add<Text>("Message", p.transform);
        }
        // UIManager is filled only after every page field above has been assigned.
        SceneFile.Fill(ui);
        root.SetActive(true);
    }

    /// <summary>
    /// Set by the handler from BuildOnLoad. It holds the most recently built Menu and keeps it
    /// after other scenes load.
    /// </summary>
    public static MenuScene Current;

    public static MenuScene Open()
    {
        // The managers come first, so the network manager and audio exist when the menu loads.
        Scenes.Managers();
        return Load();
    }

    /// <summary>Opens a page in this mode and waits for its buttons to come in.</summary>
    public static MenuScene Open(string mode, Action<UIManager> show)
    {
        MenuScene s = Open();
        // selectedmode is static and is set before show is called, so the page opens in that mode.
        ModeSelect.selectedmode = mode;
        show(s.ui);
        Engine.Run(1f);
        return s;
    }

    public static void BuildOnLoad() { Scenes.OnLoad("Menu", () => Current = new MenuScene()); }

    /// <summary>Builds the Menu scene each time it loads, and loads it now, up to its first frame.</summary>
    public static MenuScene Load()
    {
        BuildOnLoad();
        // SceneManager.LoadScene finishes on the next frame. The first step loads the scene and
        // runs the build; the second gives it its first frame.
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Engine.Step();
        return Current;
    }

    static SelectAvatar Avatar(Transform t)
    {
        GameObject page = Scenes.Obj("SelectAvatar", t);
        SelectAvatar a = page.AddComponent<SelectAvatar>();
        // The avatar page gets a CharSelector look on Character, a Label text under BuyButton, and
        // three sliders from Fill.
        a.charr = Scenes.Look(Scenes.Obj("Character", page.transform).AddComponent<CharSelector>());
        a.buyrselecetText = Scenes.Add<Text>("Label", Scenes.Obj("BuyButton", page.transform).transform);
        return SceneFile.Fill(a, ("Sliders", 3));
    }

    static GameObject[] Items(string holder, Transform page, int count)
    {
        // Makes a holder under the page with count children named holder plus index. For example,
        // Items("Guns", page, 6) gives Guns0 to Guns5.
        Transform h = Scenes.Obj(holder, page).transform;
        return Enumerable.Range(0, count).Select(i => Scenes.Obj(holder + i, h)).ToArray();
    }

    static Upgrade Armory(Transform t)
    {
        GameObject page = Scenes.Obj("Upgrade", t);
        Upgrade a = page.AddComponent<Upgrade>();
        a.UpgradeWeapon = Items("Guns", page.transform, 6);
        a.UpgradeLauncher = Items("Launchers", page.transform, 3);
        a.UpgradeJacket = Items("Jackets", page.transform, 3);
        a.UpgradeHealth = Items("HealthKits", page.transform, 3);
        // Six guns. Cost 2000 * i runs from 0 to 10000, and range 0.1 * (i + 1) from 0.1 to 0.6.
        // Damage strings are 10 * i and 12 * i, so gun 2 gives "20" and "24". Only gun 5 needs 3
        // videos watched to unlock.
        a.GunDesc = Enumerable.Range(0, 6).Select(i => new Guns
        {
            name = "Gun " + i, description = "Gun number " + i, cost = 2000 * i, range = 0.1f * (i + 1), accuracy = 0.5f,
            stability = 0.5f, damagep1 = (10 * i) + "", damagep2 = (12 * i) + "", watchVideosToUnlock = i == 5 ? 3 : 0
        }).ToArray();
        // Launchers cost 1000, 2000 and 3000. Jackets and kits follow the same step pattern at
        // 1500 and 500 apiece, so jackets cost 1500, 3000 and 4500.
        a.LauncherDesc = Enumerable.Range(0, 3).Select(i => new Launchers { name = "Launcher " + i, description = "Missiles", cost = 1000 * (i + 1) }).ToArray();
        a.JacketDesc = Enumerable.Range(0, 3).Select(i => new Jackets { name = "Jacket " + i, description = "Armour", cost = 1500 * (i + 1) }).ToArray();
        a.HealthDesc = Enumerable.Range(0, 3).Select(i => new HealthBars { name = "Kit " + i, description = "Health", cost = 500 * (i + 1) }).ToArray();
        SceneFile.Fill(a);
        // The four icons are read after Fill, so their Images are added afterwards.
        foreach (GameObject icon in new[] { a.gunicon, a.launchericon, a.jacketicon, a.healthicon }) icon.AddComponent<Image>();
        return a;
    }

    static SelectLevel Levels(Transform t)
    {
        GameObject page = Scenes.Obj("SelectLevel", t);
        SelectLevel s = page.AddComponent<SelectLevel>();
        // Ten level buttons, Level1 to Level10, each with a Button, an Icon image and a Number
        // text.
        s.icons = Enumerable.Range(1, 10).Select(n =>
        {
            GameObject icon = Scenes.Obj("Level" + n, page.transform);
            icon.AddComponent<Button>();
            Scenes.Add<Image>("Icon", icon.transform);
            Scenes.Add<Text>("Number", icon.transform);
            return icon;
        }).ToArray();
        s.popup = Scenes.Obj("Popup", page.transform);
        Scenes.Obj("Frame", s.popup.transform);
        Scenes.Obj("Board", s.popup.transform);
        // Mission details match the icons by number: level n pays 100 * n, so level 10 pays 1000.
        s._missiondetails = Enumerable.Range(1, 10).Select(n => new MissionDetails { levelno = n, rewardamt = 100 * n, mission_description = "Hold bridge " + n }).ToArray();
        SceneFile.Fill(s);
        // The level page carries its own RPlayer.
        SceneFile.Fill(page.AddComponent<RPlayer>());
        return s;
    }

    static MultiplayerUI Lobby(Transform t)
    {
        GameObject page = Scenes.Obj("MultiPlayer", t);
        MultiplayerUI l = page.AddComponent<MultiplayerUI>();
        SceneFile.Fill(page.AddComponent<MultiPlayerPage>());
        l.LoginPage = Scenes.Add<LoginPage>("LoginPage", page.transform).gameObject;
        // The row template stays inactive under List. It holds an Image, an EventTrigger and Name,
        // Size and Theme texts.
        l.refnode = Scenes.Obj("Row", Scenes.Obj("List", page.transform).transform, false);
        l.refnode.AddComponent<Image>();
        l.refnode.AddComponent<EventTrigger>();
        foreach (string column in new[] { "Name", "Size", "Theme" }) Scenes.Add<Text>(column, l.refnode.transform);
        SceneFile.Fill(l);
        foreach (GameObject tab in new[] { l.quickplay, l.joinmatch, l.creatematch }) tab.AddComponent<Image>();
        // The slider is read after Fill, and the lobby starts with a player count of 6.
        l.PlayerCountSlider.value = 6;
        return l;
    }
}

/// <summary>
/// A mission scene: UIManager with the in-game pages, the HUD, the camera with its blood overlay,
/// the game and match controllers, the objective checker with two enemy targets, the minimap rig
/// and a start position.
/// </summary>
class MissionScene
{
    public UIManager ui;
    public ThirdPersonCamera cam;
    public GameManager game;
    public MainController main;
    public LCChecker checker;
    public Map map;
    public Pause pause;
    public LevelComplete complete;
    public FailPopup failPopup;
    public PractiseFail practiseFail;
    public Fail stats;
    public RankUp rankUp;
    public MFail missionFail;
    public GameObject[] enemies;
    public EventTrigger shoot, joystick;
    public Text timer;

    public MissionScene(bool objectives = true)
    {
        GameObject root = Scenes.Obj("MissionScene", null, false);
        Transform t = root.transform;
        ui = root.AddComponent<UIManager>();
        // The scene opens with no page showing.
        ui.ShowingPage = Pages.None;
        pause = Scenes.Add<Pause>("Pause", t);
        complete = Scenes.Add<LevelComplete>("LevelComplete", t, ("achievementicons", 10), ("animated", 9));
        failPopup = Scenes.Add<FailPopup>("LevelFail", t, ("buttons", 3));
        practiseFail = Scenes.Add<PractiseFail>("PractiseFail", t, ("buttons", 4));
        stats = Scenes.Add<Fail>("PlayerStats", t, ("achievementicons", 10), ("animatedobj", 2), ("LevelStatsObject", 4));
        rankUp = Scenes.Add<RankUp>("RankUp", t, ("medals", 10));
        missionFail = Scenes.Add<MFail>("MissionFail", t);
        ui.Pause = pause.gameObject;
        ui.LevelComplete = complete.gameObject;
        ui.LevelFail = failPopup.gameObject;
        ui.practisefail = practiseFail.gameObject;
        ui.PlayerStats = stats.gameObject;
        ui.Rankup = rankUp.gameObject;
        ui.MissionFailPopup = missionFail.gameObject;
        ui.Help = Scenes.Add<Help>("Help", t).gameObject;
        ui.DisconnectPopup = Scenes.Add<DisconnectHandler>("Disconnect", t).gameObject;
        ui.Loading = Scenes.Add<Loading>("Loading", t).gameObject;
        SceneFile.Fill(ui);
        // The rank-up and disconnect popups are switched off after Fill, so they are hidden when
        // the root activates.
        ui.Rankup.SetActive(false);
        ui.DisconnectPopup.SetActive(false);
        GameObject timerPanel = Scenes.Obj("TargetTimer", t);
        timer = Scenes.Add<Text>("Time", timerPanel.transform);
        Scenes.Add<Image>("Bar", Scenes.Obj("Health", t).transform);
        shoot = Scenes.Obj("Shoot", t).AddComponent<EventTrigger>();
        joystick = Scenes.Obj("JStick", t).AddComponent<EventTrigger>();
        Scenes.Obj("Direction", joystick.transform);
        map = Scenes.Add<Map>("MiniMapRig", t);
        cam = Scenes.Obj("Main Camera", t).AddComponent<ThirdPersonCamera>();
        cam.gameObject.AddComponent<Camera>();
        // The blood overlay is an inactive child of the camera, holding four stain sprites.
        Transform blood = Scenes.Obj("Blood", cam.transform, false).transform;
        for (int i = 0; i < 4; i++) Scenes.Add<SpriteRenderer>("Stain" + i, blood);
        game = Scenes.Obj("GameManager", t).AddComponent<GameManager>();
        main = Scenes.Obj("MainController", t).AddComponent<MainController>();
        // Two enemies at (0, 0, 10) and (5, 0, 20), parented to the root so they start with the
        // scene.
        enemies = new[] { Scenes.Enemy("Enemy1", new Vector3(0, 0, 10), t), Scenes.Enemy("Enemy2", new Vector3(5, 0, 20), t) };
        if (objectives)
        {
            checker = Scenes.Obj("Objectives", t).AddComponent<LCChecker>();
            checker.Destroyables.AddRange(enemies);
            checker.targetdisplay = Scenes.Add<Text>("Count", Scenes.Obj("Targets", t).transform);
        }
        game.leveltargets.AddRange(enemies);
        Scenes.Obj("Start", t).AddComponent<NetworkStartPosition>();
        root.SetActive(true);
    }

    public static MissionScene Current;

    /// <summary>
    /// Reads PlayerController.mainplayer on every access instead of caching it, so it follows
    /// whichever player is main at that moment.
    /// </summary>
    public PlayerController Player { get { return PlayerController.mainplayer.GetComponent<PlayerController>(); } }

    /// <summary>Builds these scenes as mission scenes whenever one of them loads.</summary>
    public static void BuildOn(params string[] scenes)
    {
        // Each name gets its own handler, and whichever scene loads builds a fresh objective
        // mission.
        foreach (string scene in scenes) Scenes.OnLoad(scene, () => Current = new MissionScene());
    }

    /// <summary>The themes' online arenas: no objectives and no level timer.</summary>
    public static void BuildArenas()
    {
        // Arenas are built with objectives false, so they have no LCChecker or target count.
        foreach (string scene in Scenes.Themes) Scenes.OnLoad(scene, () => Current = new MissionScene(false));
    }

    /// <summary>Hosts a mission in this mode as the armory does, up to the player's first frame.</summary>
    public static MissionScene Host(string mode, string scene = "Mission1", Action<MissionScene> setup = null)
    {
        Scenes.Managers();
        // In multiplayer every theme is registered as an arena. The scene argument is then used
        // only as the online scene and for setup.
        if (mode == "multiplayer") BuildArenas();
        else BuildOn(scene);
        // setup is registered after the build handler. sceneLoaded calls handlers in subscription
        // order, so setup receives the new Current.
        if (setup != null) Scenes.OnLoad(scene, () => setup(Current));
        ModeSelect.selectedmode = mode;
        NetworkManager.singleton.onlineScene = scene;
        // Starting the host makes the network manager load the online scene. The two steps cover
        // the load and the frame after it.
        NetworkManager.singleton.StartHost();
        Engine.Step();
        Engine.Step();
        return Current;
    }
}
