using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using KinematicCharacterController;
using KinematicCharacterController.Examples;
using KinematicCharacterController.Walkthrough.NetworkingExample;

// The scenes as the engine would load them: each object in its plainest form (blank art), with the components,
// child names and field links that the game's scripts look up, and the buttons wired to their handlers.
public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Obb", Obb);
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("LevelCore", LevelCore);
        foreach (string world in SceneLoader.WorldScenes.Values) SceneManager.Register(world, World);
        SceneManager.Register("NetworkingExample", NetworkingExample);
    }

    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        Add<Text>("Text", button.transform);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Sprite BlankSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    static Camera MainCamera()
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        return cam;
    }

    static void Obb()
    {
        var canvas = Node("Canvas");
        var obb = canvas.AddComponent<ObbCheckAndDownload>();
        obb.Message = Add<Text>("Message", canvas.transform);
    }

    static void Menu()
    {
        var cam = MainCamera();
        Add<EventSystem>("EventSystem");
        var light = Add<Light>("Directional Light");
        var canvas = Node("Canvas");
        var menu = canvas.AddComponent<MainMenu>();
        menu.ColorCorrection = cam.gameObject.AddComponent<ColorCorrectionLookup>();
        menu.Light = light;
        menu.AudioMixer = new AudioMixer();
        menu.SoundOn = BlankSprite();
        menu.SoundOff = BlankSprite();
        menu.TierText = Add<Text>("TierText", canvas.transform);
        menu.CCLButtonText = Button("CCLButton", canvas.transform, menu.OnTestButtonClicked).GetComponentInChildren<Text>();
        menu.ShadowButtonText = Button("ShadowButton", canvas.transform, menu.OnShadowButtonClicked).GetComponentInChildren<Text>();
        menu.SoundButtonImage = Button("SoundButton", canvas.transform, menu.OnSoundClicked).GetComponent<Image>();
        Button("PlayButton", canvas.transform, menu.OnPlayClicked);
        Button("TwitterButton", canvas.transform, menu.OnTwitterClicked);
        Button("DiscordButton", canvas.transform, menu.OnDiscordClicked);
        Button("YoutubeButton", canvas.transform, menu.OnYoutubeClicked);
        Button("TelegramButton", canvas.transform, menu.OnTelegramClicked);
        Button("VkButton", canvas.transform, menu.OnVkClicked);
        Button("ShareButton", canvas.transform, menu.OnShareClicked);
        Button("RateButton", canvas.transform, menu.OnRateClicked);
        Button("BuildBattleButton", canvas.transform, menu.OnBuildBattleClicked);
        menu.HouseAdsBanner = Add<Image>("HouseAdsBanner", canvas.transform, false);
        menu.LoadingPanel = Node("LoadingPanel", canvas.transform, false);

        var loadOrNew = Node("LoadOrNewCanvas", null, false);
        menu.LoadOrNewCanvas = loadOrNew;
        var slots = Node("SlotsCanvas", null, false);
        var create = Node("CreateCanvas", null, false);

        var select = Add<SelectWorldMenu>("SelectWorldCanvas", null, false);
        select.LoadOrNew = loadOrNew;
        select.CreateCanvas = create;
        select.DarkBack = Node("DarkBack", select.transform, false);
        select.LoadingPopup = Node("LoadingPopup", select.transform, false);
        select.RewardedPopup = Node("RewardedPopup", select.transform, false);
        Button("WatchButton", select.RewardedPopup.transform, select.OnWatchClicked);
        Button("CloseButton", select.RewardedPopup.transform, select.CloseRewardedPopup);
        select.ErrorPopup = Node("ErrorPopup", select.transform, false);
        select.ErrorMessage = Add<Text>("ErrorMessage", select.ErrorPopup.transform);
        Button("BigWorldButton", select.transform, () => select.OnSelectWorldClicked("BigWorld"));
        foreach (string locked in new[] { "SpaceWorld", "BattleWorld" })
        {
            var world = Add<LockedWorld>(locked + "Button", select.transform);
            world.WorldName = locked;
            world.SelectWorldMenu = select;
            world.Progress = Add<Slider>("Progress", world.transform);
            world.gameObject.AddComponent<Button>().onClick.AddListener(world.OnClicked);
        }
    }

    static void LevelCore()
    {
        MainCamera();
        Add<EventSystem>("EventSystem");
    }

    static void World()
    {
        Node("Terrain").tag = "Terrain";
        Add<Light>("Directional Light");
    }

    // The networking example's role and port: "client" on the command line makes it a client (else the server);
    // NETCODE_PORT is the server's port on 127.0.0.1 (0 lets a server take any free one).
    public static NetworkMode NetworkingMode = Array.IndexOf(Environment.GetCommandLineArgs(), "client") >= 0 ? NetworkMode.Client : NetworkMode.Server;
    public static int NetworkingPort = int.TryParse(Environment.GetEnvironmentVariable("NETCODE_PORT"), out int port) ? port : 7777;

    // A floor, two players' characters and a bot's, under one root; the host starts the session and the simulation.
    static void NetworkingExample()
    {
        var root = Node("NetworkingExample").transform;
        var floor = Add<BoxCollider>("Floor", root);
        floor.size = new Vector3(200f, 1f, 200f);
        floor.center = new Vector3(0f, -0.5f, 0f);
        var camera = Add<OrbitCamera>("Main Camera", root);
        camera.tag = "MainCamera";
        var host = Add<SimulationHost>("Simulation", root);
        host.Mode = NetworkingMode;
        host.Port = NetworkingPort;
        host.Subsystem = host.gameObject.AddComponent<KinematicCharacterSubsystem>();
        host.Subsystem.MovingPlatforms = new MyMovingPlatform[0];
        var characters = new MyCharacterController[3];
        for (int i = 0; i < 3; i++)
        {
            var body = Node(i < 2 ? "Player " + (i + 1) : "Bot", root);
            body.transform.position = new Vector3(4f * i, 0f, 0f);
            var box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 1f);
            body.AddComponent<Rigidbody>().isKinematic = true;
            var motor = body.AddComponent<KinematicCharacterMotor>();
            var character = characters[i] = body.AddComponent<MyCharacterController>();
            motor.CharacterController = character;
            character.Motor = motor;
            character.MeshRoot = Node("Mesh", body.transform).transform;
            character.LazerGun = Add<MyLazerGun>("Gun", body.transform);
            character.LazerGun.transform.localPosition = new Vector3(0f, 1.5f, 0.6f);
            character.LazerGun.OwningCharacter = character;
            character.LazerGun.LazerBeamPrefab = Node("LazerBeam", root, false);
            character.LazerGun.ImpactPrefab = Node("Impact", root, false);
        }
        host.Players = new MyPlayerController[2];
        for (int i = 0; i < 2; i++)
        {
            var player = host.Players[i] = Add<MyPlayerController>("Player " + (i + 1) + " Input", root);
            player.Character = characters[i];
            player.UsePrediction = true;
            characters[i].OwningPlayer = player;
        }
        var local = host.Players[NetworkingMode == NetworkMode.Client ? 1 : 0];
        local.OrbitCamera = camera;
        camera.SetFollowTransform(local.Character.transform);
        var bot = Add<MyBotController>("Bot Input", root);
        bot.Characters = new[] { characters[2] };
        host.Bots = new[] { bot };
    }
}
