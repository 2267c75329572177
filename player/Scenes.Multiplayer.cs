using Photon.Pun;
using SmartFPController;
using UnityEngine;
using UnityEngine.UI;

// The world scene's online part, made when it loads in a Photon room (not a Build Battle's room, which its manager
// plays): the PhotonController that relays events (with the MultiplayerManager that marks the mode, before the injector
// wakes), NetworkRootsManager, MultiplayerInitialize, the network player's prefab that PhotonNetwork.Instantiate loads
// from Resources (a copy of the first-person player with its view, NetworkFPC, its own build controller on the camera as
// offline, and tools), the leave button shown, the room chat and the mods button hidden.
public static partial class Scenes
{
    static void MultiplayerObjects(Camera cam, Transform canvas)
    {
        if (!PhotonNetwork.InRoom || BuildBattleManager.Instance) return;
        var photon = Add<PhotonController>("PhotonController");
        photon.gameObject.AddComponent<MultiplayerManager>();
        Add<NetworkRootsManager>("NetworkRootsManager");
        var init = Add<MultiplayerInitialize>("MultiplayerInitialize", null, false);
        init.FPCamera = cam.transform;
        init.OfflinePlayer = cam.transform.parent.gameObject;
        init.DefaultSpawnPoint = Node("SpawnPoint").transform;
        init.DefaultSpawnPoint.position = new Vector3(0f, 1f, 0f);
        init.NetworkPlayerPrefab = "NetworkPlayer";
        var player = Object.Instantiate(init.OfflinePlayer, Node("Prefabs", null, false).transform);
        player.name = init.NetworkPlayerPrefab;
        player.AddComponent<PhotonView>();
        var fpc = player.AddComponent<NetworkFPC>();
        fpc.Camera = player.GetComponentInChildren<Camera>(true);
        fpc.Mesh = Node("Mesh", player.transform);
        var bc = Add<BuildController>("BuildController", fpc.Camera.transform, false);
        bc.AudioSource = bc.gameObject.AddComponent<AudioSource>();
        bc.gameObject.AddComponent<DelayedDeleteRequests>().BuildController = bc;
        fpc.BuildController = bc.gameObject;
        Tool("HammerTool", fpc.Camera, out fpc.HammerTool, out _, out _);
        fpc.HammerTool.AddComponent<Animator>();
        fpc.HammerTool.AddComponent<HammerToolEventListener>();
        Tool("ConnectionTool", fpc.Camera, out fpc.ConnectionTool, out _, out _);
        Tool("PaintTool", fpc.Camera, out fpc.PaintTool, out _, out _);
        Tool("GravityTool", fpc.Camera, out fpc.GravityTool, out _, out _);
        Resources.Register(init.NetworkPlayerPrefab, player);
        init.gameObject.SetActive(true);
        var leave = Add<LeaveButton>("LeaveButton", canvas, false);
        leave.gameObject.AddComponent<Button>().onClick.AddListener(leave.OnButtonClick);
        Add<ShowIfMultiplayer>("ShowLeaveButton").Target = leave.gameObject;
        var chat = Add<Chat>("Chat", canvas, false);
        photon.Chat = chat;
        Button("ChatButton", canvas, chat.OnChatButtonClicked);
        chat.InputField = Add<InputField>("InputField", chat.transform);
        chat.Messages = Add<Text>("Messages", chat.transform);
        chat.ScrollRect = Add<ScrollRect>("ScrollRect", chat.transform);
        Button("SendButton", chat.transform, chat.OnSendClicked);
        Add<HideIfMultiplayer>("HideModsButton").Target = canvas.Find("ModsButton").gameObject;
    }
}
