/*
 * String keys for EventBus. Each one equals its own constant name, so the code that dispatches and
 * the code that listens meet on one dictionary entry by sharing the constant.
 */
using UnityEngine;

/// <summary>
/// EventBus matches these keys exactly and case-sensitively. Dispatching a name with no listener
/// does nothing, and removing a listener from an unknown name only logs a warning, so a mistyped
/// raw string fails quietly.
/// </summary>
public class EventNames
{
    public const string OnCannonShoot = "OnCannonShoot";
    public const string OnTick = "OnTick";
    public const string OnFirstTick = "OnFirstTick";

    public const string OnPurchaseSuccess = "OnPurchaseSuccess";
    public const string OnItemWatched = "OnItemWatched"; 

    public const string OnControlSelected = "OnControlSelected";

    public const string OnMeshCombineSwitched = "OnMeshCombineSwitched";
    public const string OnRegenerateMeshesRequest = "OnRegenerateMeshesRequest";
    
    public const string ToggleHideButton = "ToggleHideButton";
    public const string ShowDebugInfo = "ShowDebugInfo";

    /// <summary>
    /// The click names and the action names below are separate keys, so dispatching one never
    /// reaches the listeners of another.
    /// </summary>
    public const string OnMultiplayerClicked = "OnMultiplayerClicked";
    public const string OnGoToLobbyClicked = "OnGoToLobbyClicked";
    public const string OnStateChanged = "OnStateChanged";
    public const string OnRoomLeaveClicked = "OnRoomLeaveClicked";

    public const string OnLocalPlayerCreated = "OnLocalPlayerCreated";
    public const string ConnectToServer = "ConnectToServer";
    public const string ConnectToLobby = "ConnectToLobby";
    public const string LeaveRoom = "LeaveRoom";
    public const string JoinRoom = "JoinRoom";
    public const string CreateRoom = "CreateRoom";
    public const string OnCreateRoomClicked = "OnCreateRoomClicked";
    public const string OnJoinRoomClicked = "OnJoinRoomClicked";
    public const string UpdateRoomList = "UpdateRoomList";
    public const string OnRoomListUpdate = "OnRoomListUpdate";
    public const string ShowLoadingPanel = "ShowLoadingPanel";

    /// <summary>
    /// The received and send names are distinct keys, so a listener on one is never called for the
    /// other.
    /// </summary>
    public const string OnSyncCommandReceived = "OnSyncCommandReceived";
    public const string OnSyncCommandSend = "OnSyncCommandSend";

    public const string OnBuildFromNetwork = "OnBuildFromNetwork";
    public const string OnDeleteFromNetwork = "OnDeleteFromNetwork";

    public const string OnMultiblockAdded = "OnMultiblockAdded";

    public const string OnMapQualityChanged = "OnMapQualityChanged";

    public const string OnNewRootCreated = "OnNewRootCreated";

    public const string OnDeleteFromMod = "OnDeleteFromMod";
    public const string OnLuaConsoleMessage = "OnLuaConsoleMessage";
    public const string ReloadModBrowser = "ReloadModBrowser";
    public const string DownloadMod = "DownloadMod";
}
