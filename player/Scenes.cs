/*
 * Builds each scene in code rather than loading it from disk: RegisterAll binds every scene name
 * to a static builder, and each builder creates GameObjects through Node, Add and Button, sets the
 * fields its scripts read, and attaches click and value listeners to their handlers. Some objects
 * are built inactive and switched on only after their links are set, so their scripts wake with
 * those links in place. Copy-source rows, cards and block prefabs sit under inactive holders. The
 * static BlockPrefabs holder is set by LevelCore and then filled on demand by BlockPrefab, so
 * LevelCore has to run before any block prefab is requested. World, the networking builder and the
 * touch controls also read shared values: an object named MainRoot, NetworkingMode and
 * NetworkingPort, and the screen size.
 */
using System;
using System.Reflection;
using Assets.MobileOptimizedWater.Scripts;
using SmartFPController;
using TouchControlsKit;
using System.Collections.Generic;
using Strobotnik.Klattersynth;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using KinematicCharacterController;
using KinematicCharacterController.Examples;
using KinematicCharacterController.Walkthrough.NavMeshExample;
using KinematicCharacterController.Walkthrough.NetworkingExample;

// The scenes as the engine would load them: each object in its plainest form (blank art), with the components,
// child names and field links that the game's scripts look up, and the buttons wired to their handlers.
public static partial class Scenes
{
    /// <summary>
    /// Binds every scene name the game loads to the builder that creates its objects; the name is
    /// the only key, so registering a name twice depends on how SceneManager.Register treats
    /// duplicates.
    /// </summary>
    public static void RegisterAll()
    {
        SceneManager.Register("Obb", Obb);
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("LevelCore", LevelCore);
        SceneManager.Register("FirstPerson", FirstPerson);
        SceneManager.Register("CharacterExample", CharacterExample);
        SceneManager.Register("Sea", Sea);
        SceneManager.Register("BuildBattleLobby", BuildBattleLobby);
        // Every world scene name shares the single World builder, so all of them get the same
        // terrain, light and clouds; this is the same list the create-room popup offers as maps.
        foreach (string world in SceneLoader.WorldScenes.Values) SceneManager.Register(world, World);
        SceneManager.Register("NetworkingExample", NetworkingExample);
        SceneManager.Register("KlattersynthExample", KlattersynthExample);
    }

    /// <summary>
    /// Creates an empty object, optionally parented, with the requested active state; a node left
    /// active gets its components' Awake as soon as they are added, while an inactive one defers it
    /// until SetActive(true).
    /// </summary>
    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child keeps its identity local position, rotation
        // and scale under the parent instead of being offset to keep a world pose.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own new object named after its role, which is the name that Find and
    /// GetComponentInChildren lookups later rely on.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();

    /// <summary>
    /// A button is its own object carrying an Image and a Button, with one child named Text;
    /// callers read that child back with GetComponentInChildren&lt;Text&gt;, or the Image with
    /// GetComponent&lt;Image&gt;.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        Add<Text>("Text", button.transform);
        // The handler is added as a persistent-free runtime listener, so every click calls it
        // directly with no argument.
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A 1x1 texture wrapped as a sprite with its pivot at the centre, used wherever a script needs
    /// a non-null sprite.
    /// </summary>
    static Sprite BlankSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    static Camera MainCamera()
    {
        var cam = Add<Camera>("Main Camera");
        // The MainCamera tag is what Camera.main searches for, so scripts that use Camera.main
        // find this camera.
        cam.tag = "MainCamera";
        return cam;
    }

    static void Obb()
    {
        var canvas = Node("Canvas");
        var obb = canvas.AddComponent<ObbCheckAndDownload>();
        // The message text is a child of the canvas that also carries the download component.
        obb.Message = Add<Text>("Message", canvas.transform);
    }

    static void Menu()
    {
        var cam = MainCamera();
        Add<EventSystem>("EventSystem");
        var light = Add<Light>("Directional Light");
        var canvas = Node("Canvas");
        var menu = canvas.AddComponent<MainMenu>();
        // The colour lookup lives on the camera object, since image effects run on the camera they
        // are attached to; the menu only holds a reference to it.
        menu.ColorCorrection = cam.gameObject.AddComponent<ColorCorrectionLookup>();
        menu.Light = light;
        menu.AudioMixer = new AudioMixer();
        menu.SoundOn = BlankSprite();
        menu.SoundOff = BlankSprite();
        menu.TierText = Add<Text>("TierText", canvas.transform);
        // GetComponentInChildren<Text> returns the Text child that Button created, so the menu can
        // relabel this button later.
        menu.CCLButtonText = Button("CCLButton", canvas.transform, menu.OnTestButtonClicked).GetComponentInChildren<Text>();
        menu.ShadowButtonText = Button("ShadowButton", canvas.transform, menu.OnShadowButtonClicked).GetComponentInChildren<Text>();
        // The sound button's own Image is kept so the menu can swap it between SoundOn and
        // SoundOff.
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
        // The banner starts hidden; only the menu's code shows it.
        menu.HouseAdsBanner = Add<Image>("HouseAdsBanner", canvas.transform, false);
        menu.LoadingPanel = Node("LoadingPanel", canvas.transform, false);
        // The spinner sits inside the inactive loading panel, so it turns at the speed of 200 only
        // while the panel is shown.
        Add<RotateUI>("Spinner", menu.LoadingPanel.transform).Speed = 200f;
        var version = Add<VersionText>("VersionText", canvas.transform);
        version.Text = version.gameObject.AddComponent<Text>();
        // MoreGames is added to the canvas itself, and its OnRaftClicked becomes this button's
        // handler.
        Button("MoreGamesButton", canvas.transform, canvas.AddComponent<MoreGames>().OnRaftClicked);
        var help = Add<Slideshow>("HelpPopup", canvas.transform, false);
        // Three blank slides give Slideshow a non-empty list to page through; with three, the
        // pages run from the first to the third.
        help.Slides = new System.Collections.Generic.List<Sprite> { BlankSprite(), BlankSprite(), BlankSprite() };
        help.Slide = Add<Image>("Slide", help.transform);
        help.Page = Add<Text>("Page", help.transform);
        Button("BackButton", help.transform, help.OnBackClicked);
        Button("NextButton", help.transform, help.OnNextClicked);
        // Opening help only activates the popup; closing it is left to the popup's own back button
        // handler.
        Button("HelpButton", canvas.transform, () => help.gameObject.SetActive(true));
        Add<PlayFabLogin>("PlayFab");

        // The load-or-new screen and the screens after it are inactive roots with no parent, so
        // each one is shown by activating its own object.
        var loadOrNew = Add<LoadOrNewMenu>("LoadOrNewCanvas", null, false);
        menu.LoadOrNewCanvas = loadOrNew.gameObject;
        // SlotsCanvas gets the load-or-new object so its back handling can return to it.
        var slots = SlotsCanvas(loadOrNew.gameObject);
        var select = Add<SelectWorldMenu>("SelectWorldCanvas", null, false);
        // The create screen is given the select screen's object as the screen to go back to.
        var create = CreateCanvas(select.gameObject);
        loadOrNew.SelectWorldCanvas = select.gameObject;
        loadOrNew.SlotsCanvas = slots.gameObject;
        Button("LoadButton", loadOrNew.transform, loadOrNew.LoadGame);
        Button("NewButton", loadOrNew.transform, loadOrNew.NewGame);
        Button("BackButton", loadOrNew.transform, loadOrNew.OnBackClicked);
        select.LoadOrNew = loadOrNew.gameObject;
        select.CreateCanvas = create.gameObject;
        select.DarkBack = Node("DarkBack", select.transform, false);
        select.LoadingPopup = Node("LoadingPopup", select.transform, false);
        select.RewardedPopup = Node("RewardedPopup", select.transform, false);
        Button("WatchButton", select.RewardedPopup.transform, select.OnWatchClicked);
        Button("CloseButton", select.RewardedPopup.transform, select.CloseRewardedPopup);
        select.ErrorPopup = Node("ErrorPopup", select.transform, false);
        select.ErrorMessage = Add<Text>("ErrorMessage", select.ErrorPopup.transform);
        // Only BigWorld is selectable outright; the lambda passes its name to
        // OnSelectWorldClicked.
        Button("BigWorldButton", select.transform, () => select.OnSelectWorldClicked("BigWorld"));
        // Each locked world is its own LockedWorld object, named after the world plus Button, that
        // knows its world name, the menu that owns it and its progress slider.
        foreach (string locked in new[] { "SpaceWorld", "BattleWorld" })
        {
            var world = Add<LockedWorld>(locked + "Button", select.transform);
            world.WorldName = locked;
            world.SelectWorldMenu = select;
            world.Progress = Add<Slider>("Progress", world.transform);
            // The Button component is added to the LockedWorld object itself, so a click anywhere
            // on that object calls OnClicked.
            world.gameObject.AddComponent<Button>().onClick.AddListener(world.OnClicked);
        }
    }

    // The save slots: rows copied from a SlotUI row kept under an inactive node, the loading screen, and the shared levels' catalogue.
    static SlotsMenu SlotsCanvas(GameObject loadOrNew)
    {
        var slots = Add<SlotsMenu>("SlotsCanvas", null, false);
        slots.LoadOrNewCanvas = loadOrNew;
        slots.Content = Node("Content", slots.transform).transform;
        slots.LoadingScreen = Node("LoadingScreen", slots.transform, false);
        // The holder is inactive, so the row and catalogue templates under it never wake; only the
        // copies the menus make under their Content run.
        var prefabs = Node("Prefabs", slots.transform, false).transform;
        var row = Add<SlotUI>("SlotRow", prefabs);
        slots.SlotPrefab = row.gameObject;
        row.SaveNameText = Add<Text>("SaveName", row.transform);
        row.SizeText = Add<Text>("Size", row.transform);
        row.DateText = Add<Text>("Date", row.transform);
        row.Background = row.gameObject.AddComponent<Image>();
        // The old-version badge starts hidden and carries its own caption.
        row.OldVersion = Node("OldVersion", row.transform, false);
        Add<Text>("Text", row.OldVersion.transform).text = "Old version";
        // The whole row is clickable, and its delete and share buttons are separate children with
        // their own handlers.
        row.gameObject.AddComponent<Button>().onClick.AddListener(row.OnSlotClicked);
        Button("DeleteButton", row.transform, row.OnDeleteClicked);
        Button("ShareButton", row.transform, row.OnShareClicked);
        var catalog = Add<CatalogMenu>("CatalogCanvas", null, false);
        catalog.SlotsMenu = slots.gameObject;
        catalog.ScrollRect = catalog.gameObject.AddComponent<ScrollRect>();
        catalog.Content = Node("Content", catalog.transform).transform;
        // The empty-list placeholder is a child of the catalogue's Content, beside the rows the
        // catalogue adds there.
        catalog.EmptyRow = Node("Empty", catalog.Content);
        Add<Text>("Text", catalog.EmptyRow.transform);
        // The catalogue's entry template shares the same inactive Prefabs holder as the slot row.
        var entry = Add<CatalogRow>("CatalogRow", prefabs);
        catalog.EntryPrefab = entry.gameObject;
        entry.NameText = Add<Text>("Name", entry.transform);
        entry.DescriptionText = Add<Text>("Description", entry.transform);
        entry.AuthorText = Add<Text>("Author", entry.transform);
        entry.SizeText = Add<Text>("Size", entry.transform);
        entry.Icon = Add<Image>("Icon", entry.transform);
        // ErrorSprite is the sprite the entry can fall back to for its icon.
        entry.ErrorSprite = BlankSprite();
        Button("DownloadButton", entry.transform, entry.OnDownloadClick);
        catalog.DownloadPopup = Node("DownloadPopup", catalog.transform, false);
        catalog.DownloadPopupName = Add<Text>("Name", catalog.DownloadPopup.transform);
        catalog.DownloadSlider = Add<Slider>("Progress", catalog.DownloadPopup.transform);
        Button("CancelButton", catalog.DownloadPopup.transform, catalog.CancelDownload);
        catalog.DarkPanel = Node("DarkPanel", catalog.transform, false);
        catalog.ErrorPopup = Node("ErrorPopup", catalog.transform, false);
        catalog.ErrorMessage = Add<Text>("ErrorMessage", catalog.ErrorPopup.transform);
        catalog.LoadingPanel = Node("LoadingPanel", catalog.transform, false);
        Button("BackButton", catalog.transform, catalog.OnBackClicked);
        // Opening the shared levels swaps the two canvases directly: the slots canvas is hidden
        // and the catalogue shown, with no call into either menu.
        Button("SharedLevelsButton", slots.transform, () => { slots.gameObject.SetActive(false); catalog.gameObject.SetActive(true); });
        return slots;
    }

    // The new-world screen: the name field (its text shown in GameName, as an InputField's text component), the error popup.
    static CreateMenu CreateCanvas(GameObject selectWorld)
    {
        var create = Add<CreateMenu>("CreateCanvas", null, false);
        create.SelectWorldCanvas = selectWorld;
        create.GameNameInput = Add<InputField>("GameNameInput", create.transform);
        // The Text is a child of the input field, but it is filled by the listener below rather
        // than by the field itself.
        create.GameName = Add<Text>("Text", create.GameNameInput.transform);
        // Each change to the field copies its whole current text into GameName, so GameName.text
        // always matches what was typed.
        create.GameNameInput.onValueChanged.AddListener(text => create.GameName.text = text);
        create.LoadingScreen = Node("LoadingScreen", create.transform, false);
        create.DarkPanel = Node("DarkPanel", create.transform, false);
        create.ErrorPopup = Node("ErrorPopup", create.transform, false);
        create.ErrorMessage = Add<Text>("ErrorMessage", create.ErrorPopup.transform);
        // The OK button sits inside the error popup and closes it through CreateMenu.CloseError.
        Button("OkButton", create.ErrorPopup.transform, create.CloseError);
        Button("CreateButton", create.transform, create.OnCreateClicked);
        return create;
    }

    // Build Battle: the match-making panel (nickname, find game, the room's players) and the manager that outlives scene
    // loads with the battle's canvas (theme, timers, votes, results, chat); both inactive until the lobby's button opens them.
    static MatchMakingPanel BuildBattlePanel(Transform canvas, out GameObject battle)
    {
        // The panel is created inactive under the given canvas; the lobby's Build Battle button
        // activates it.
        var panel = Add<MatchMakingPanel>("MatchMakingPanel", canvas, false);
        var t = panel.transform;
        panel.FindGameButton = Button("FindGameButton", t, panel.FindGame).gameObject;
        panel.Status = Add<Text>("Status", t);
        panel.ServerText = Add<Text>("ServerText", t);
        panel.OnlinePlayers = Add<Text>("OnlinePlayers", t);
        panel.NicknameField = Add<InputField>("NicknameField", t);
        panel.CancelButton = Button("CancelButton", t, panel.Cancel).gameObject;
        panel.ExitButton = Button("ExitButton", t, panel.OnExitClicked).gameObject;
        panel.UpdateButton = Button("UpdateButton", t, panel.OnUpdateClicked).gameObject;
        panel.LoadingScreen = Node("LoadingScreen", t, false);
        panel.LobbyPlayersParent = Node("LobbyPlayers", t, false).transform;
        // The lobby player template is a bare Text under its own inactive Prefabs root, so only
        // its copies under LobbyPlayersParent are shown.
        panel.LobbyPlayerPrefab = Add<Text>("LobbyPlayer", Node("Prefabs", null, false).transform).gameObject;
        // The manager is a parentless inactive root, so the lobby's Build Battle button has to
        // activate it separately from the panel.
        var manager = Add<BuildBattleManager>("BuildBattleManager", null, false);
        var ui = manager.BattleUI = Node("BattleUI", manager.transform, false);
        manager.ThemeText = Add<Text>("ThemeText", ui.transform);
        manager.TimerText = Add<Text>("TimerText", ui.transform);
        manager.PlayersCountText = Add<Text>("PlayersCountText", ui.transform);
        manager.BigTimerText = Add<Text>("BigTimerText", ui.transform);
        manager.WinnerText = Add<Text>("WinnerText", ui.transform);
        manager.BuiltByPlayer = Add<Text>("BuiltByPlayer", ui.transform);
        manager.ResultsText = Add<Text>("ResultsText", ui.transform);
        manager.VoteButtons = Node("VoteButtons", ui.transform, false);
        // Builds five vote buttons named Vote1 to Vote5 under VoteButtons, adding each button's
        // Image to manager.Buttons in that order.
        for (int i = 0; i < 5; i++)
        {
            // The loop variable is shared by every lambda, so the value is copied first; Vote1
            // then calls OnVoteButtonClicked(0) and Vote5 calls it with 4, whereas without the
            // copy all five would pass 5.
            int vote = i;
            manager.Buttons.Add(Button("Vote" + (i + 1), manager.VoteButtons.transform, () => manager.OnVoteButtonClicked(vote)).GetComponent<Image>());
        }
        manager.DisconnectedPanel = Node("DisconnectedPanel", ui.transform, false);
        Button("OkButton", manager.DisconnectedPanel.transform, manager.OnDisconnectedOkay);
        manager.ExitButton = Button("ExitButton", ui.transform, manager.OnExitClicked).gameObject;
        // Chat starts inactive inside the battle UI, and its child input, messages and scroll view
        // are linked before anything opens it.
        manager.Chat = Add<Chat>("Chat", ui.transform, false);
        manager.Chat.InputField = Add<InputField>("InputField", manager.Chat.transform);
        manager.Chat.Messages = Add<Text>("Messages", manager.Chat.transform);
        manager.Chat.ScrollRect = Add<ScrollRect>("ScrollRect", manager.Chat.transform);
        Button("SendButton", manager.Chat.transform, manager.Chat.OnSendClicked);
        Button("ChatButton", ui.transform, manager.Chat.OnChatButtonClicked);
        manager.AudioSource = manager.gameObject.AddComponent<AudioSource>();
        // The manager's object goes out through the out parameter because the lobby must activate
        // it when its button is pressed.
        battle = manager.gameObject;
        return panel;
    }

    // The pause menu's settings and save (MenuElements): a panel, slider or toggle per field (each slider and toggle
    // joined to its handler), the physics accuracy slider, the world panel, the save toast and the leave confirmation,
    // each button wired to its handler.
    static void SettingsMenu(GameObject menu)
    {
        var elements = menu.AddComponent<SmartFPController.MenuElements>();
        // Reflection fills the public fields by their type: each Slider or Toggle field gets a
        // control named after the field, each GameObject field gets an inactive node of that name,
        // and fields of any other type are left unset.
        foreach (var field in typeof(SmartFPController.MenuElements).GetFields())
        {
            if (field.FieldType == typeof(Slider)) field.SetValue(elements, Add<Slider>(field.Name, menu.transform));
            else if (field.FieldType == typeof(Toggle)) field.SetValue(elements, Add<Toggle>(field.Name, menu.transform));
            else if (field.FieldType == typeof(GameObject)) field.SetValue(elements, Node(field.Name, menu.transform, false));
        }
        // The look sensitivity slider runs from 0.1 to 5.
        elements.lookSens.minValue = 0.1f;
        elements.lookSens.maxValue = 5f;
        // Both toggles are turned on before any listener is attached below, so these assignments
        // call none of the handlers.
        elements.ShowHideButton.isOn = elements.EnableMeshCombineToggle.isOn = true;
        elements.lookSens.onValueChanged.AddListener(elements.SetLookSens);
        elements.masterVol.onValueChanged.AddListener(elements.SetMasterVolume);
        elements.musicVol.onValueChanged.AddListener(elements.SetMusicVolume);
        elements.SFXVol.onValueChanged.AddListener(elements.SetSFXVolume);
        elements.voiceVol.onValueChanged.AddListener(elements.SetVoiceVolume);
        elements.invLookX.onValueChanged.AddListener(elements.SetInvLookXIsOn);
        elements.invLookY.onValueChanged.AddListener(elements.SetInvLookYIsOn);
        // The toggle handlers take no argument, so each lambda drops the new bool and just calls
        // its handler.
        elements.EnableMeshCombineToggle.onValueChanged.AddListener(on => elements.EnableMeshCombine());
        elements.ShowDebugToggle.onValueChanged.AddListener(on => elements.ShowDebugInfo());
        elements.ShowHideButton.onValueChanged.AddListener(on => elements.ToggleHideButton());
        // Physics accuracy is not one of the reflected fields, so its slider is built separately;
        // with wholeNumbers set it gives the handler only the integers 1 to 10.
        var physics = Add<Slider>("PhysicsAccuracy", menu.transform);
        physics.maxValue = 10f;
        physics.minValue = 1f;
        physics.wholeNumbers = true;
        physics.onValueChanged.AddListener(elements.SetPhysicsAccuracy);
        // WorldPanel exists only because the loop above made a node for it; the world settings
        // panel component is added to that node.
        var world = elements.WorldPanel.AddComponent<WorldSettingsPanel>();
        world.BetterTexturesToggle = Add<Toggle>("BetterTexturesToggle", world.transform);
        world.BetterTexturesToggle.onValueChanged.AddListener(on => world.BetterTexturesChanged());
        // The toast itself is the close button: clicking anywhere on it calls CloseSaveToast.
        elements.Toast.AddComponent<Button>().onClick.AddListener(elements.CloseSaveToast);
        elements.ToastMessage = Add<Text>("ToastMessage", elements.Toast.transform);
        // Yes inside the confirmation panel leaves to the main menu, while the MainMenuButton
        // below only asks for confirmation first.
        Button("YesButton", elements.ConfirmPanel.transform, elements.MainMenu);
        Button("SaveButton", menu.transform, elements.SaveGame);
        Button("SettingsButton", menu.transform, elements.ShowCommonSettingsPanel);
        Button("WorldButton", menu.transform, elements.ShowWorldPanel);
        Button("AudioButton", menu.transform, elements.ShowAudioPanel);
        Button("VideoButton", menu.transform, elements.ShowVideoPanel);
        Button("MainMenuButton", menu.transform, elements.MainMenuAndAskConfirm);
        Button("QuitButton", menu.transform, elements.QuitGame);
    }

    // The world scene's LevelSaver: the plain singleton given the scene's ground root, as the scene's reference gives it.
    public static LevelSaver LevelSaverObject(Root groundRoot)
    {
        // The shared instance is returned after its MainRoot is pointed at the given root, so
        // every user of LevelSaver.Instance sees this scene's root.
        LevelSaver.Instance.MainRoot = groundRoot;
        return LevelSaver.Instance;
    }

    // The lobby (MainMenu's "BuildBattleLobby"): a screen per connection state, the room list, the create-room popup,
    // and the loading screen shown while a joined room's world loads; the EventBus and the PhotonController live beside
    // them. The first screen's Build Battle button leaves them for the match-making panel (whose manager finds its own room).
    static void BuildBattleLobby()
    {
        MainCamera();
        Add<EventSystem>("EventSystem");
        Add<EventBus>("EventBus");
        var photon = Add<PhotonController>("PhotonController");
        var canvas = Node("Canvas");
        var screens = canvas.AddComponent<MP_ScreensManager>();
        screens.NotConnectedScreen = Node("NotConnectedScreen", canvas.transform);
        // The lobby screens talk through EventBus by event name; this button only dispatches
        // OnMultiplayerClicked and does not switch screens itself.
        Button("MultiplayerButton", screens.NotConnectedScreen.transform, () => EventBus.DispatchEvent("OnMultiplayerClicked"));
        // Built before the Build Battle button because that button's lambda captures both the
        // panel and the battle object.
        var panel = BuildBattlePanel(canvas.transform, out GameObject battle);
        Button("BuildBattleButton", screens.NotConnectedScreen.transform, () =>
        {
            // Build Battle turns off the PhotonController object and the first screen, then
            // activates the battle manager and the match-making panel.
            photon.gameObject.SetActive(false);
            screens.NotConnectedScreen.SetActive(false);
            battle.SetActive(true);
            panel.gameObject.SetActive(true);
        });
        screens.ConnectingToServerScreen = Node("ConnectingToServerScreen", canvas.transform, false);
        screens.ServerScreen = Node("ServerScreen", canvas.transform, false);
        // Going to the lobby is, again, only a named event for the screens to react to.
        Button("LobbyButton", screens.ServerScreen.transform, () => EventBus.DispatchEvent("OnGoToLobbyClicked"));
        screens.ConnectingToLobbyScreen = Node("ConnectingToLobbyScreen", canvas.transform, false);
        // The room list starts inactive, and the screens manager shows it through its LobbyScreen
        // field.
        var lobby = Add<LobbyScreen>("LobbyScreen", canvas.transform, false);
        screens.LobbyScreen = lobby.gameObject;
        lobby.Content = Node("Content", lobby.transform).transform;
        // The room row template lives under its own inactive Prefabs root; the lobby copies it
        // into Content for each room.
        var row = Add<RoomRow>("RoomRow", Node("Prefabs", null, false).transform);
        row.RoomName = Add<Text>("RoomName", row.transform);
        row.PlayersCount = Add<Text>("PlayersCount", row.transform);
        row.MapName = Add<Text>("MapName", row.transform);
        lobby.RowPrefab = row.gameObject;
        var popup = Add<CreateRoomPopup>("CreateRoomPopup", lobby.transform, false);
        popup.RoomNameInput = Add<InputField>("RoomNameInput", popup.transform);
        popup.MapDropDown = Add<Dropdown>("MapDropDown", popup.transform);
        popup.MapDropDown.captionText = Add<Text>("Label", popup.MapDropDown.transform);
        // The map choices are exactly the world scene names that RegisterAll binds to World, so
        // any map picked here names a registered scene.
        popup.MapDropDown.AddOptions(new System.Collections.Generic.List<string>(SceneLoader.WorldScenes.Values));
        Button("CreateButton", popup.transform, popup.OnCreateClicked);
        // This button only opens the popup; creating the room is left to the popup's own Create
        // button.
        Button("CreateRoomButton", lobby.transform, () => popup.gameObject.SetActive(true));
        screens.LoadingScreen = Node("LoadingScreen", canvas.transform, false);
    }

    static void LevelCore()
    {
        // The player is built with its controller disabled, and its child camera receives the
        // world scene's camera effects.
        var cam = FirstPersonPlayer(new Vector3(0f, 1f, 0f), false).GetComponentInChildren<Camera>();
        cam.gameObject.AddComponent<Blur>().enabled = false;
        cam.gameObject.AddComponent<ColorCorrectionLookup>();
        cam.gameObject.AddComponent<ColorCorrectionLookup>().enabled = false;
        cam.gameObject.AddComponent<AudioSource>();
        cam.gameObject.AddComponent<UnderwaterBlur>();
        // The sun is a FaceCamera object placed 400 up and 800 along z.
        Add<FaceCamera>("Sun").transform.position = new Vector3(0f, 400f, 800f);
        Add<EventSystem>("EventSystem");
        Add<EventBus>("EventBus");
        Add<Ticker>("Ticker");
        // Each call replaces the static holder with a new inactive one, so prefabs cached by an
        // earlier LevelCore are no longer found by BlockPrefab.
        BlockPrefabs = Node("BlockPrefabs", null, false).transform;
        var mods = Add<ModBlocksManager>("ModBlocksManager");
        // Both mod materials use the Standard shader, found by name at build time.
        mods.StandardMaterial = new Material(Shader.Find("Standard"));
        mods.ToolAlwaysVisibleMaterial = new Material(Shader.Find("Standard"));
        var canvas = Node("Canvas").transform;
        // The mods browser is built onto the canvas first, and the same canvas is then passed on
        // to the multiplayer and injector builders.
        ModsBrowserPanel(canvas);
        // The root is named MainRoot, which is the name World looks up to link its terrain.
        LevelSaverObject(Add<Root>("MainRoot"));
        MultiplayerObjects(cam, canvas);
        Injector(cam, canvas);
    }

    // The mods browser, a panel of the world scene's canvas opened by its button: the two tabs, the card list (cards made
    // from an inactive prefab), the download and error popups.
    static void ModsBrowserPanel(Transform canvas)
    {
        // The browser starts hidden on the canvas; the ModsButton added at the end of this method
        // opens it.
        var browser = Add<ModsBrowser>("ModsBrowser", canvas, false);
        var t = browser.transform;
        browser.BrowseButton = Button("BrowseButton", t, browser.OnBrowseClicked).gameObject;
        browser.InstalledButton = Button("InstalledButton", t, browser.OnInstalledClicked).gameObject;
        // The active tab is tinted white and the other one gray.
        browser.SelectedTabColor = Color.white;
        browser.InactiveTabColor = Color.gray;
        browser.ScrollRect = Add<ScrollRect>("ScrollRect", t);
        browser.Content = Node("Content", t).transform;
        // The empty-list placeholder is a child of Content, alongside the cards added there.
        browser.Empty = Node("Empty", browser.Content);
        // The card template sits under its own inactive Prefabs root, so it never runs;
        // ModCardPrefab points at it for copying.
        var card = Add<ModCard>("ModCard", Node("Prefabs", null, false).transform);
        card.Title = Add<Text>("Title", card.transform);
        card.Description = Add<Text>("Description", card.transform);
        card.Author = Add<Text>("Author", card.transform);
        card.Version = Add<Text>("Version", card.transform);
        card.Image = Add<Image>("Image", card.transform);
        card.InstallButton = Button("InstallButton", card.transform, card.OnInstallClicked).gameObject;
        card.UninstallButton = Button("UninstallButton", card.transform, card.OnUninstallClicked).gameObject;
        card.UpdateButton = Button("UpdateButton", card.transform, card.OnUpdateClicked).gameObject;
        // All three card buttons start hidden, leaving the card's own code to choose which ones to
        // show.
        card.InstallButton.SetActive(false);
        card.UninstallButton.SetActive(false);
        card.UpdateButton.SetActive(false);
        browser.ModCardPrefab = card.gameObject;
        browser.DarkPanel = Node("DarkPanel", t, false);
        browser.DownloadPopup = Node("DownloadPopup", t, false);
        browser.DownloadPopupCaption = Add<Text>("Caption", browser.DownloadPopup.transform);
        browser.DownloadPopupName = Add<Text>("Name", browser.DownloadPopup.transform);
        browser.DownloadSlider = Add<Slider>("Slider", browser.DownloadPopup.transform);
        // The download slider spans 0 to 100.
        browser.DownloadSlider.maxValue = 100f;
        Button("CancelButton", browser.DownloadPopup.transform, browser.CancelDownload);
        browser.ErrorPopup = Node("ErrorPopup", t, false);
        browser.ErrorMessage = Add<Text>("ErrorMessage", browser.ErrorPopup.transform);
        // OK hides both the error popup and the dark panel behind it in one click.
        Button("OkButton", browser.ErrorPopup.transform, () => { browser.ErrorPopup.SetActive(false); browser.DarkPanel.SetActive(false); });
        Button("CloseButton", t, () => browser.gameObject.SetActive(false));
        // The ModsButton is placed on the canvas itself, not inside the browser, so it stays
        // reachable while the browser is hidden.
        Button("ModsButton", canvas, () => browser.gameObject.SetActive(true));
    }

    // Block prefabs as blank placeholders: a half-metre cube, the paintable types' renderers, and the components (with
    // their links) that the type's scripts look up; kept under an inactive holder, so that only their copies run.
    public static Transform BlockPrefabs;

    // The paintable renderers that a type's save and load read (LevelSaver.ConvertRoot, the injector's load); glass is
    // painted through its StandardPainter, the others through Paintable (the paint tool).
    static readonly Dictionary<BlockType, int> PaintableCounts = new Dictionary<BlockType, int>
    {
        { BlockType.Cube, 1 }, { BlockType.Edge, 1 }, { BlockType.Corner, 1 }, { BlockType.Inner, 1 }, { BlockType.WheelPlane, 1 },
        { BlockType.WheelMilitary, 1 }, { BlockType.DriverSeat, 1 }, { BlockType.VK1_A_Jet, 1 }, { BlockType.SpeechBlock, 1 },
        { BlockType.SciFiCab, 3 }, { BlockType.HoverEngine, 3 }, { BlockType.StrobeLights, 7 }, { BlockType.GlassBlock, 1 },
        { BlockType.GlassCab1, 1 }, { BlockType.GlassCab2, 1 }, { BlockType.GlassCab3, 1 },
    };

    public static GameObject BlockPrefab(BlockType type)
    {
        // Transform.Find with a plain name searches only the holder's direct children, so the
        // first call for a type builds its prefab and later calls return that same object;
        // BlockPrefabs must already be set by LevelCore.
        Transform found = BlockPrefabs.Find(type.ToString());
        if (found) return found.gameObject;
        // The prefab is named after the type so that the Find above locates it next time.
        var mb = Add<MultiBlock>(type.ToString(), BlockPrefabs);
        mb.ItemType = type;
        var renderer = Add<MeshRenderer>("Cube", mb.transform);
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        renderer.gameObject.AddComponent<MeshFilter>().sharedMesh = Cube();
        // A single Block on the renderer's object, with an empty blocked-normals list.
        mb.Blocks = new List<Block> { renderer.gameObject.AddComponent<Block>() };
        mb.Blocks[0].BlockedNormals = new List<Vector3>();
        mb.MeshRenderers.Add(renderer);
        // Each renderer starts as Standard; paintable non-glass types switch the first entry
        // below.
        mb.MaterialTypes.Add(MaterialKind.Standard);
        var go = mb.gameObject;
        // Types missing from PaintableCounts get no paintable renderers; for StrobeLights the
        // count is 7, so the loop adds the cube renderer followed by Paintable1 through
        // Paintable6.
        if (PaintableCounts.TryGetValue(type, out int paintable))
        {
            for (int i = 0; i < paintable; i++) mb.PaintableRenderers.Add(i == 0 ? renderer : MeshPart("Paintable" + i, go.transform));
            // Types whose names start with Glass (GlassBlock, GlassCab1, GlassCab2, GlassCab3) get
            // a StandardPainter and keep the Standard material kind; every other paintable type
            // gets Paintable, and its first material kind becomes Paintable.
            if (type.ToString().StartsWith("Glass")) go.AddComponent<StandardPainter>().Renderers = new List<Renderer>(mb.PaintableRenderers);
            else
            {
                mb.MaterialTypes[0] = MaterialKind.Paintable;
                go.AddComponent<Paintable>().Renderers = new List<Renderer>(mb.PaintableRenderers);
            }
        }
        // Exactly one behaviour branch applies per type, checked in this order; types matching
        // none keep only the cube and any paint setup.
        if (type == BlockType.Switch)
        {
            var sw = go.AddComponent<Switcher>();
            sw.SignalSender = go.AddComponent<SignalSender>();
            sw.OnLamp = Add<MeshRenderer>("OnLamp", go.transform);
            sw.OffLamp = Add<MeshRenderer>("OffLamp", go.transform);
            sw.OnLampOn = new Material(Shader.Find("Standard")) { color = Color.green };
            // One black material is shared by both lamps' off states.
            sw.OnLampOff = sw.OffLampOff = new Material(Shader.Find("Standard")) { color = Color.black };
            sw.OffLampOn = new Material(Shader.Find("Standard")) { color = Color.red };
            sw.IndexText = Add<TextMesh>("Index", go.transform);
        }
        else if (type.ToString().StartsWith("Logic"))
        {
            var logic = go.AddComponent<Logic>();
            // Substring(5) strips the five letters of Logic, so a type named Logic followed by a
            // gate name yields that gate name, which must be a GateKind member or Enum.Parse
            // throws.
            logic.Type = (Logic.GateKind)Enum.Parse(typeof(Logic.GateKind), type.ToString().Substring(5));
            logic.SignalReceiverInput = go.AddComponent<MultiSignalReceiver>();
            logic.SignalSender = go.AddComponent<SignalSender>();
            logic.MeshRenderer = renderer;
            logic.OnColor = Color.green;
        }
        else if (type == BlockType.Timer)
        {
            var timer = go.AddComponent<Timer>();
            timer.SignalReceiverInput = go.AddComponent<MultiSignalReceiver>();
            timer.SignalSender = go.AddComponent<SignalSender>();
            timer.MeshRenderer = renderer;
        }
        else if (type == BlockType.Pixel)
        {
            var pixel = go.AddComponent<Pixel>();
            pixel.SignalReceiver = go.AddComponent<MultiSignalReceiver>();
            pixel.MeshRenderer = renderer;
            pixel.OnColor = Color.white;
        }
        else if (type == BlockType.SpeechBlock)
        {
            var speech = go.AddComponent<SpeechBlock>();
            speech.SignalReceiver = go.AddComponent<MultiSignalReceiver>();
            // The speech block's AudioSource does not play on load, and the speech text starts as
            // hello.
            go.AddComponent<AudioSource>().playOnAwake = false;
            speech.Speech = go.AddComponent<Speech>();
            speech.Text = "hello";
        }
        else if (type == BlockType.Sign)
        {
            var sign = go.AddComponent<Sign>();
            sign.TextUI = Add<Text>("Text", go.transform);
            sign.BackgroundRenderer = renderer;
            sign.BackgroundColor = Color.white;
            sign.TextColor = Color.black;
        }
        else if (type == BlockType.SimpleModBlock || type == BlockType.WheelModBlock)
        {
            // Both mod block types share SimpleModBlock with a placeholder cube renderer child.
            go.AddComponent<SimpleModBlock>().PlaceHolderCube = Add<MeshRenderer>("PlaceHolderCube", go.transform).gameObject;
        }
        Functional(mb);
        return go;
    }

    static Mesh Cube()
    {
        var mesh = new Mesh { name = "Cube" };
        var corners = new Vector3[8];
        // The three low bits of i pick x, y and z, scaled by 0.5; for example i = 5 (binary 101)
        // gives (0.5, 0, 0.5), so the eight corners span a half-metre cube from the origin.
        for (int i = 0; i < 8; i++) corners[i] = new Vector3(i & 1, (i >> 1) & 1, i >> 2) * 0.5f;
        mesh.vertices = corners;
        // Twelve triangles, two per face, over the eight shared corners; no normals or UVs are
        // set.
        mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        return mesh;
    }


    static void World()
    {
        // Centred at y -0.5 and 1 high, the terrain's top lies at y 0, covering 2000 by 2000.
        var terrain = Box("Terrain", new Vector3(0f, -0.5f, 0f), new Vector3(2000f, 1f, 2000f));
        terrain.tag = "Terrain";
        // GameObject.Find returns only an active object named MainRoot that is already loaded,
        // such as the one LevelCore makes; with none, the proxy's Root is null.
        terrain.gameObject.AddComponent<TerrainRootProxy>().Root = GameObject.Find("MainRoot");
        Add<Light>("Directional Light");
        var clouds = Add<CloudsManager>("Clouds");
        // Clouds drift along +x at 3 units per second from two spawn points 1000 units to the -x
        // side, 150 up and 500 either side of z 0.
        clouds.Velocity = new Vector3(3f, 0f, 0f);
        clouds.DistanceToDelete = 2000f;
        clouds.SpawnPoint1 = Node("SpawnPoint1", clouds.transform).transform;
        clouds.SpawnPoint2 = Node("SpawnPoint2", clouds.transform).transform;
        clouds.SpawnPoint1.position = new Vector3(-1000f, 150f, -500f);
        clouds.SpawnPoint2.position = new Vector3(-1000f, 150f, 500f);
        clouds.ActiveClouds = new System.Collections.Generic.List<GameObject>();
        clouds.InactiveClouds = new System.Collections.Generic.List<GameObject>();
        // Eight inactive Cloud nodes fill the inactive list, and the active list starts empty.
        for (int i = 0; i < 8; i++) clouds.InactiveClouds.Add(Node("Cloud", clouds.transform, false));
    }

    /// <summary>
    /// Only the collider's size is set, so the object keeps unit scale and its position is set in
    /// world space.
    /// </summary>
    static BoxCollider Box(string name, Vector3 position, Vector3 size, Transform parent = null)
    {
        var box = Add<BoxCollider>(name, parent);
        box.transform.position = position;
        box.size = size;
        return box;
    }

    // A KCC character (feet at its origin, a 1x2x1 body) whose motor links it on Awake.
    public static T Character<T>(string name, Vector3 position) where T : BaseCharacterController
    {
        // Built inactive so that the components added below do not wake until SetActive(true), by
        // which time the motor already holds its CharacterController.
        var body = Node(name, null, false);
        body.transform.position = position;
        var box = body.AddComponent<BoxCollider>();
        // A centre of 1 with a height of 2 spans y 0 to 2 above the object's origin.
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 1f);
        var character = body.AddComponent<T>();
        body.AddComponent<KinematicCharacterMotor>().CharacterController = character;
        body.SetActive(true);
        return character;
    }

    // The KCC walkthrough: MyPlayer drives its character and OrbitCamera; MultiplayerPlayer drives its own (double jumps
    // allowed) and OrbitCamera from the touch controls, or from keys and mouse after Shift+I; an example character drops
    // into a teleporter.
    static void CharacterExample()
    {
        Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
        Add<Light>("Directional Light");
        // The walkthrough character stands at the origin, and its camera follow point sits 1.6
        // above its feet.
        var character = Character<KinematicCharacterController.Walkthrough.NavMeshExample.MyCharacterController>("Character", Vector3.zero);
        var followPoint = Node("CameraFollowPoint", character.transform).transform;
        followPoint.localPosition = new Vector3(0f, 1.6f, 0f);
        var player = Add<MyPlayer>("Player");
        // The tagged main camera carries the orbit camera that MyPlayer steers.
        player.OrbitCamera = MainCamera().gameObject.AddComponent<OrbitCamera>();
        player.CameraFollowPoint = followPoint;
        player.Character = character;
        // The second character starts 10 units along -x, and the touch player uses its own
        // untagged camera.
        var runner = Character<MultiplayerCharacterController>("MultiplayerCharacter", new Vector3(-10f, 0f, 0f));
        runner.AllowDoubleJump = true;
        var touchPlayer = Add<MultiplayerPlayer>("MultiplayerPlayer");
        touchPlayer.Character = runner;
        touchPlayer.CameraFollowPoint = Node("CameraFollowPoint", runner.transform).transform;
        touchPlayer.CameraFollowPoint.localPosition = new Vector3(0f, 1.6f, 0f);
        touchPlayer.OrbitCamera = Add<Camera>("MultiplayerCamera").gameObject.AddComponent<OrbitCamera>();
        TouchControls();
        // The example character's feet start at y 3, above TeleporterA, whose trigger spans y 0 to
        // 1 around x 20.
        Character<ExampleCharacterController>("ExampleCharacter", new Vector3(20f, 3f, 0f));
        var from = Box("TeleporterA", new Vector3(20f, 0.5f, 0f), new Vector3(2f, 1f, 2f)).gameObject.AddComponent<KinematicCharacterController.Examples.Teleporter>();
        var to = Box("TeleporterB", new Vector3(-20f, 0f, -20f), new Vector3(2f, 1f, 2f)).gameObject.AddComponent<KinematicCharacterController.Examples.Teleporter>();
        // Both boxes are triggers, so characters pass into them instead of standing on them.
        from.GetComponent<BoxCollider>().isTrigger = to.GetComponent<BoxCollider>().isTrigger = true;
        // The two teleporters point at each other, so each one sends to the other.
        from.TeleportTo = to;
        to.TeleportTo = from;
    }

    // The top-down sea view: CameraController on the main camera, added by ProjManager when a SeaUICanvas is there.
    static void Sea()
    {
        var cam = MainCamera();
        // With an orthographic size of 7, the view shows 7 units above and below centre.
        cam.orthographic = true;
        cam.orthographicSize = 7f;
        Add<EventSystem>("EventSystem");
        Node("SeaUICanvas");
        // The manager stays inactive until every field is set, so ProjManager, SeaLoadManager and
        // UIEventController wake with their rotation, drag plane and sea tile in place.
        var manager = Node("SeaManager", null, false);
        var proj = manager.AddComponent<ProjManager>();
        proj.cameraRotation = new Vector3(90f, 0f, 0f);
        // The drag plane is a 1000 by 1000 collider only 0.01 thick, placed on the layer named
        // CameraDragLayer.
        proj.dragPlane = Box("DragPlane", Vector3.zero, new Vector3(1000f, 0.01f, 1000f)).transform;
        proj.dragPlane.gameObject.layer = LayerMask.NameToLayer("CameraDragLayer");
        // The sea tile is an inactive root node handed to SeaLoadManager as its template.
        manager.AddComponent<SeaLoadManager>().seaObj = Node("SeaTile", null, false);
        Node("dragPanel", manager.transform);
        manager.AddComponent<UIEventController>();
        manager.SetActive(true);
        // The sea checker is added to the camera after the manager is active and gets its own
        // Standard material.
        cam.gameObject.AddComponent<CameraSeaChecker>().seaMaterial = new Material(Shader.Find("Standard"));
    }
    // A private serialized field, set as the engine sets it when it loads the object.
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>
    /// 4410 mono samples at 44100 Hz make a silent 0.1-second clip that is not streamed.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    // The first-person player as the world scene holds it (DependencyInjector's FirstPersonController and
    // SmartInputManager): input (first, so that it updates first), controller, footsteps, head bob on one object, its
    // camera ("Main Camera") a child.
    public static FirstPersonController FirstPersonPlayer(Vector3 position, bool enabled)
    {
        var player = Node("Player");
        // A new node starts at the origin, so adding the position places the player exactly there.
        player.transform.position = player.transform.position + position;
        var cam = Add<Camera>("Main Camera", player.transform);
        cam.tag = "MainCamera";
        player.AddComponent<SmartInputManager>();
        var fpc = player.AddComponent<FirstPersonController>();
        // The footstep manager is read from the object, not added; this relies on it being present
        // once the controller is on, since otherwise Serialized is called on null and throws.
        var footsteps = player.GetComponent<FootstepSFXManager>();
        // Serialized finds the private field by name on the runtime type, so a wrong name gives no
        // FieldInfo and the call throws; here the generic surface uses the UNKNOWN name, one jump
        // clip, one landing clip and three step clips.
        Serialized(footsteps, "generic", new FootstepSFXManager.SurfaceData { name = SurfaceDetector.UNKNOWN, jumpingSFX = Clip("Jump"), landingSFX = Clip("Land"),
            footstepSounds = new[] { Clip("Step1"), Clip("Step2"), Clip("Step3") } });
        // An empty surfaces array leaves the generic data as the only surface entry.
        Serialized(footsteps, "surfaces", new FootstepSFXManager.SurfaceData[0]);
        // The controller's enabled state is applied last, after its footstep data is in place.
        fpc.enabled = enabled;
        // A SurfaceDetector is registered only when none loads, so repeated calls keep the first
        // one.
        if (Resources.Load<SurfaceDetector>("SurfaceDetector") == null) Resources.Register("SurfaceDetector", ScriptableObject.CreateInstance<SurfaceDetector>());
        return fpc;
    }

    static RectTransform Rect(string name, Transform parent, Vector2 position, Vector2 size)
    {
        // Adding a RectTransform replaces the plain Transform, and each rect also gets an Image so
        // it shows and can receive touches.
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
        // Half the screen height as orthographic size, with the camera centred on the screen,
        // makes one world unit equal one pixel; at 1920 by 1080 the size is 540 and the camera
        // sits at (960, 540), so world (x, y) is pixel (x, y).
        gui.orthographicSize = Screen.height / 2f;
        gui.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        gui.gameObject.AddComponent<GuiCamera>();
        var canvas = Node("TouchControls").transform;
        // Fresh Axes and Actions instances supply the default control names that SmartInputManager
        // looks up.
        var axes = new SmartInputManager.Axes();
        var actions = new SmartInputManager.Actions();
        // The joystick rect is 300 pixels square at (200, 200), with a 200-pixel Background child
        // and an 80-pixel Knob inside that.
        var joystick = Rect(axes.moveJoystick, canvas, new Vector2(200f, 200f), new Vector2(300f, 300f));
        Rect("Knob", Rect("Background", joystick, new Vector2(200f, 200f), new Vector2(200f, 200f)), new Vector2(200f, 200f), new Vector2(80f, 80f));
        joystick.gameObject.AddComponent<TCKJoystick>();
        // The look touchpad is centred at three quarters of the width and covers the right half;
        // at 1920 wide it is centred at 1440 and spans 960 to 1920.
        Rect(axes.lookTouchpad, canvas, new Vector2(Screen.width * 0.75f, Screen.height / 2f), new Vector2(Screen.width / 2f, Screen.height)).gameObject.AddComponent<TCKTouchpad>();
        // Buttons run leftwards from 100 pixels inside the right edge: jump, then run, crouch and
        // pause, each 90 wide at 100-pixel steps, which leaves a 10-pixel gap between them.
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
        // The menu node starts hidden under the presenter, and the settings and video panels are
        // built inside it.
        var menu = Node("Menu", presenter.transform, false);
        presenter.Menu = menu;
        var grading = Add<ColorCorrectionManager>("ColorCorrectionManager");
        // The camera's mobile colour grading is registered in the manager's list.
        grading.MobileColorGradings.Add(cam.gameObject.AddComponent<MobileColorGrading>());
        var video = Node("VideoPanel", menu.transform).AddComponent<VideoSettingsPanel>();
        video.QualityText = Add<Text>("QualityText", video.transform);
        video.ColorCorrectionText = Add<Text>("ColorCorrectionText", video.transform);
        Button("QualityButton", video.transform, video.OnQualityNext);
        Button("ColorCorrectionButton", video.transform, video.OnColorCorrectionToggle);
        Button("ResumeButton", menu.transform, presenter.OnHideMenu);
        // The settings node is active, but it stays hidden along with the rest of the menu until
        // the menu is shown.
        SettingsMenu(Node("Settings", menu.transform));
        var ui = Add<GameUI>("GameUI");
        ui.HideUIButton = Node("HideUIButton", ui.transform);
        ui.DebugInfo = ui.gameObject.AddComponent<StatsMan>();
        // The stats display exists on the game UI but starts disabled.
        ui.DebugInfo.enabled = false;
        var fps = Add<Text>("FpsText", ui.transform);
        // FPSUI's private fpsText field is linked to the FpsText label.
        Serialized(ui.gameObject.AddComponent<FPSUI>(), "fpsText", fps);
        return presenter;
    }

    // The first-person walk on its own: ground, a ladder, the player, the touch controls and the pause menu.
    static void FirstPerson()
    {
        // An EventBus is added only when EventBus.Instance reports none, so this scene does not
        // create a second one.
        if (!EventBus.Instance) Add<EventBus>("EventBus");
        Add<EventSystem>("EventSystem");
        Add<Light>("Directional Light");
        // CreatePrimitive supplies the mesh, renderer and box collider; scaled 200 by 1 by 200 and
        // centred at y -0.5, the ground's top lies at y 0.
        var ground = GameObject.CreatePrimitive(PrimitiveType.Cube);
        ground.name = "Ground";
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.transform.localScale = new Vector3(200f, 1f, 200f);
        var ladder = Node("Ladder");
        // The ladder's collider is 4 high and centred 2 up, so it spans y 0 to 4.
        ladder.transform.position = new Vector3(-5f, 2f, 3f);
        ladder.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 0.5f);
        ladder.AddComponent<Ladder>().footstepSounds = new[] { Clip("Rung1"), Clip("Rung2") };
        // The player starts enabled at the origin, unlike LevelCore's disabled one.
        var fpc = FirstPersonPlayer(Vector3.zero, true);
        TouchControls();
        PauseMenu(fpc.GetComponentInChildren<Camera>());
    }

    // The networking example's role and port: "client" on the command line makes it a client (else the server);
    // NETCODE_PORT is the server's port on 127.0.0.1 (0 lets a server take any free one).
    public static NetworkMode NetworkingMode = Array.IndexOf(Environment.GetCommandLineArgs(), "client") >= 0 ? NetworkMode.Client : NetworkMode.Server;
    /// <summary>
    /// These are read once, when the class is initialised; an unset or non-numeric variable fails
    /// TryParse and gives 7777, and both fields can still be reassigned before the scene is built.
    /// </summary>
    public static int NetworkingPort = int.TryParse(Environment.GetEnvironmentVariable("NETCODE_PORT"), out int port) ? port : 7777;

    // A floor, two players' characters and a bot's, under one root; the host starts the session and the simulation.
    static void NetworkingExample()
    {
        var root = Node("NetworkingExample").transform;
        // The floor's centre is at y -0.5, so its 1-unit height puts the top at y 0.
        var floor = Add<BoxCollider>("Floor", root);
        floor.size = new Vector3(200f, 1f, 200f);
        floor.center = new Vector3(0f, -0.5f, 0f);
        var camera = Add<OrbitCamera>("Main Camera", root);
        camera.tag = "MainCamera";
        var host = Add<SimulationHost>("Simulation", root);
        host.Mode = NetworkingMode;
        host.Port = NetworkingPort;
        host.Subsystem = host.gameObject.AddComponent<KinematicCharacterSubsystem>();
        // The subsystem gets an empty moving-platform list.
        host.Subsystem.MovingPlatforms = new MyMovingPlatform[0];
        // Three characters are built: indices 0 and 1 are Player 1 and Player 2, and index 2 is
        // the Bot, placed at x 0, 4 and 8.
        var characters = new KinematicCharacterController.Walkthrough.NetworkingExample.MyCharacterController[3];
        for (int i = 0; i < 3; i++)
        {
            var body = Node(i < 2 ? "Player " + (i + 1) : "Bot", root);
            body.transform.position = new Vector3(4f * i, 0f, 0f);
            var box = body.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 1f);
            // Each body gets a kinematic Rigidbody alongside its motor.
            body.AddComponent<Rigidbody>().isKinematic = true;
            var motor = body.AddComponent<KinematicCharacterMotor>();
            var character = characters[i] = body.AddComponent<KinematicCharacterController.Walkthrough.NetworkingExample.MyCharacterController>();
            // Motor and character are linked both ways.
            motor.CharacterController = character;
            character.Motor = motor;
            character.MeshRoot = Node("Mesh", body.transform).transform;
            character.LazerGun = Add<MyLazerGun>("Gun", body.transform);
            character.LazerGun.transform.localPosition = new Vector3(0f, 1.5f, 0.6f);
            character.LazerGun.OwningCharacter = character;
            // Every character gets its own inactive beam and impact nodes under the root as its
            // gun's templates, giving three pairs in all.
            character.LazerGun.LazerBeamPrefab = Node("LazerBeam", root, false);
            character.LazerGun.ImpactPrefab = Node("Impact", root, false);
        }
        host.Players = new MyPlayerController[2];
        for (int i = 0; i < 2; i++)
        {
            // Each input controller is paired with the character of the same index, and that
            // character points back to it.
            var player = host.Players[i] = Add<MyPlayerController>("Player " + (i + 1) + " Input", root);
            player.Character = characters[i];
            player.UsePrediction = true;
            characters[i].OwningPlayer = player;
        }
        // A client drives Player 2 (index 1) and a server Player 1 (index 0); only that player
        // gets the orbit camera, which then follows its character.
        var local = host.Players[NetworkingMode == NetworkMode.Client ? 1 : 0];
        local.OrbitCamera = camera;
        camera.SetFollowTransform(local.Character.transform);
        var bot = Add<MyBotController>("Bot Input", root);
        // The single bot controller drives the third character.
        bot.Characters = new[] { characters[2] };
        host.Bots = new[] { bot };
    }
}
