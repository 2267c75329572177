using System;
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
        Add<PlayFabLogin>("PlayFab");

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
}
