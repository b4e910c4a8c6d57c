// The start. It plays the engine's part and no more: it builds the splash scene and the objects
// that live across scenes, builds the Menu scene when that scene loads, runs the frame loop,
// prints the page shown with the menu's coins and energy, presses Start and prints the page again.
using System;
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static Menu menu;

    static int Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Menu") BuildMenu(); };
        BuildSplash();
        Engine.Run(5.5f);
        Report();
        menu.OnStartClick();
        Engine.Run(1f);
        Report();
        return 0;
    }

    static void Report()
    {
        Console.WriteLine("page: " + UIManager.obj.ShowingPage + "  coins: " + menu.coinsavailable.text + "  energy: " + menu.energy.text);
    }

    static T Add<T>(string name, Transform parent, params (string, int)[] arrays) where T : Component
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        return SceneFile.Fill(g.AddComponent<T>(), arrays);
    }

    // The first scene: the splash and the managers that stay for the whole game.
    static void BuildSplash()
    {
        var network = new GameObject("NetworkManager");
        network.SetActive(false);
        MyNetworkManager manager = network.AddComponent<MyNetworkManager>();
        manager.OnLineScenes = new[] { "ForestDen", "NightVillage", "OldCity", "SnowWorld", "GhostTown" };
        manager.offlineScene = "Menu";
        manager.playerPrefab = BuildPlayerPrefab();
        network.SetActive(true);

        var managers = new GameObject("Managers");
        managers.SetActive(false);
        SceneFile.Fill(managers.AddComponent<AdsManager>());
        managers.AddComponent<Purchaser>();
        managers.AddComponent<PlayGameServicesHandler>();
        managers.AddComponent<FacebookHandler>();
        SceneFile.Fill(managers.AddComponent<RPlayer>());
        managers.SetActive(true);

        new GameObject("Splash").AddComponent<SceneLoader>();
    }

    static GameObject BuildPlayerPrefab()
    {
        var player = new GameObject("Commando");
        player.SetActive(false);
        var label = new GameObject("NameLabel");
        label.AddComponent<TextMesh>();
        label.transform.SetParent(player.transform, false);
        var icon = new GameObject("MiniMapIcon");
        icon.AddComponent<SpriteRenderer>();
        icon.transform.SetParent(player.transform, false);
        player.AddComponent<NetworkIdentity>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<PlayerController>();
        player.AddComponent<CharacterHealth>();
        SceneFile.Fill(player.AddComponent<HitEffect>());
        CharSelector look = SceneFile.Fill(player.AddComponent<CharSelector>(), ("FaceTextures", 5), ("PantTextures", 4), ("jacket2texture", 2), ("jacket3texture", 2));
        foreach (GameObject part in new[] { look.FaceSkin, look.Jacket2, look.Jacket3, look.FullGloves, look.ShortGloves, look.PantObject })
            part.AddComponent<SkinnedMeshRenderer>();
        player.SetActive(true);
        return SceneFile.Prefab(player);
    }

    // The Menu scene: UIManager with its pages; the main menu and the modes page carry their scripts.
    static void BuildMenu()
    {
        var scene = new GameObject("MenuScene");
        scene.SetActive(false);
        UIManager ui = scene.AddComponent<UIManager>();
        menu = Add<Menu>("Menu", scene.transform, ("spr", 18));
        menu.spr[4].AddComponent<Image>();
        menu.spr[5].AddComponent<Image>();
        ui.Menu = menu.gameObject;
        ui.Modes = Add<ModeSelect>("Modes", scene.transform, ("ModeButtons", 4)).gameObject;
        SceneFile.Fill(ui);
        scene.SetActive(true);
    }
}
