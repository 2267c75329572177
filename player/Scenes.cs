using System;
using System.Reflection;
using Assets.MobileOptimizedWater.Scripts;
using SmartFPController;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// The scenes as the engine would load them: each object in its plainest form (blank art), with the components,
// child names and field links that the game's scripts look up, and the buttons wired to their handlers.
public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Obb", Obb);
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("LevelCore", LevelCore);
        SceneManager.Register("FirstPerson", FirstPerson);
        foreach (string world in SceneLoader.WorldScenes.Values) SceneManager.Register(world, World);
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
    // A private serialized field, set as the engine sets it when it loads the object.
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    // The first-person player as the world scene holds it (DependencyInjector's FirstPersonController and
    // SmartInputManager): input (first, so that it updates first), controller, footsteps, head bob on one object, its
    // camera ("Main Camera") a child.
    public static FirstPersonController FirstPersonPlayer(Vector3 position, bool enabled)
    {
        var player = Node("Player");
        player.transform.position = player.transform.position + position;
        var cam = Add<Camera>("Main Camera", player.transform);
        cam.tag = "MainCamera";
        player.AddComponent<SmartInputManager>();
        var fpc = player.AddComponent<FirstPersonController>();
        var footsteps = player.GetComponent<FootstepSFXManager>();
        Serialized(footsteps, "generic", new FootstepSFXManager.SurfaceData { name = SurfaceDetector.UNKNOWN, jumpingSFX = Clip("Jump"), landingSFX = Clip("Land"),
            footstepSounds = new[] { Clip("Step1"), Clip("Step2"), Clip("Step3") } });
        Serialized(footsteps, "surfaces", new FootstepSFXManager.SurfaceData[0]);
        fpc.enabled = enabled;
        if (Resources.Load<SurfaceDetector>("SurfaceDetector") == null) Resources.Register("SurfaceDetector", ScriptableObject.CreateInstance<SurfaceDetector>());
        return fpc;
    }

    static RectTransform Rect(string name, Transform parent, Vector2 position, Vector2 size)
    {
        var rt = Node(name, parent).AddComponent<RectTransform>();
        rt.position = position;
        rt.sizeDelta = size;
        rt.gameObject.AddComponent<Image>();
        return rt;
    }

    // The touch controls, named as SmartInputManager's Axes and Actions read them: a move joystick (background and knob
    // children), a look touchpad and buttons, on a canvas whose GUI camera maps screen pixels to its world 1:1.
    public static Transform TouchControls()
    {
        var gui = Add<Camera>("GuiCamera");
        gui.orthographic = true;
        gui.orthographicSize = Screen.height / 2f;
        gui.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        gui.gameObject.AddComponent<GuiCamera>();
        var canvas = Node("TouchControls").transform;
        var axes = new SmartInputManager.Axes();
        var actions = new SmartInputManager.Actions();
        var joystick = Rect(axes.moveJoystick, canvas, new Vector2(200f, 200f), new Vector2(300f, 300f));
        Rect("Knob", Rect("Background", joystick, new Vector2(200f, 200f), new Vector2(200f, 200f)), new Vector2(200f, 200f), new Vector2(80f, 80f));
        joystick.gameObject.AddComponent<TCKJoystick>();
        Rect(axes.lookTouchpad, canvas, new Vector2(Screen.width * 0.75f, Screen.height / 2f), new Vector2(Screen.width / 2f, Screen.height)).gameObject.AddComponent<TCKTouchpad>();
        float x = Screen.width - 100f;
        foreach (string action in new[] { actions.jump, actions.run, actions.crouch, actions.pause })
        {
            var button = Rect(action, canvas, new Vector2(x, 100f), new Vector2(90f, 90f)).gameObject.AddComponent<TCKButton>();
            button.normalSprite = BlankSprite();
            button.pressedSprite = BlankSprite();
            x -= 100f;
        }
        return canvas;
    }

    // The pause menu (MenuPresenter) with the settings panels that are in the build: video, colour correction, FPS.
    public static MenuPresenter PauseMenu(Camera cam)
    {
        var presenter = Add<MenuPresenter>("MenuPresenter");
        var menu = Node("Menu", presenter.transform, false);
        presenter.Menu = menu;
        var grading = Add<ColorCorrectionManager>("ColorCorrectionManager");
        grading.MobileColorGradings.Add(cam.gameObject.AddComponent<MobileColorGrading>());
        var video = Node("VideoPanel", menu.transform).AddComponent<VideoSettingsPanel>();
        video.QualityText = Add<Text>("QualityText", video.transform);
        video.ColorCorrectionText = Add<Text>("ColorCorrectionText", video.transform);
        Button("QualityButton", video.transform, video.OnQualityNext);
        Button("ColorCorrectionButton", video.transform, video.OnColorCorrectionToggle);
        Button("ResumeButton", menu.transform, presenter.OnHideMenu);
        var ui = Add<GameUI>("GameUI");
        ui.HideUIButton = Node("HideUIButton", ui.transform);
        ui.DebugInfo = ui.gameObject.AddComponent<StatsMan>();
        ui.DebugInfo.enabled = false;
        var fps = Add<Text>("FpsText", ui.transform);
        Serialized(ui.gameObject.AddComponent<FPSUI>(), "fpsText", fps);
        return presenter;
    }

    // The first-person walk on its own: ground, a ladder, the player, the touch controls and the pause menu.
    static void FirstPerson()
    {
        if (!EventBus.Instance) Add<EventBus>("EventBus");
        Add<EventSystem>("EventSystem");
        Add<Light>("Directional Light");
        var ground = GameObject.CreatePrimitive(PrimitiveType.Cube);
        ground.name = "Ground";
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.transform.localScale = new Vector3(200f, 1f, 200f);
        var ladder = Node("Ladder");
        ladder.transform.position = new Vector3(-5f, 2f, 3f);
        ladder.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 0.5f);
        ladder.AddComponent<Ladder>().footstepSounds = new[] { Clip("Rung1"), Clip("Rung2") };
        var fpc = FirstPersonPlayer(Vector3.zero, true);
        TouchControls();
        PauseMenu(fpc.GetComponentInChildren<Camera>());
    }
}
