/*
 * The connection state is set by these requests and callbacks: ConnectingToServer only when Photon
 * accepts a connect call, Server on OnConnectedToMaster, ConnectingToLobby and then Lobby for the
 * lobby, and NotConnected on any disconnect. Each change is broadcast with both the old and the
 * new state. The EventBus handlers added in Start are removed in OnDestroy, and the four listeners
 * are registered and unregistered alongside them.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

// Turns the lobby's EventBus requests into Photon calls and Photon's answers into EventBus events, and hands
// Photon events to the IEventBusListeners. A joined room loads its world ("LevelCore" with the room's "map"), as
// SceneLoader loads one; leaving the room goes back to the lobby.
public class PhotonController : MonoBehaviourPunCallbacks, IOnEventCallback
{
    public Chat Chat;

    private ConnectionState state = ConnectionState.NotConnected;

    /// <summary>
    /// These listeners live as long as the controller, and each one receives every Photon event
    /// after the chat check.
    /// </summary>
    private readonly List<IEventBusListener> listeners = new List<IEventBusListener>
    {
        new EventBindings(), new EventBusBindings(), new RoomFilterController(), new NetworkEventRelay()
    };

    void Start()
    {
        EventBus.AddListener("ConnectToServer", ConnectToServer);
        EventBus.AddListener("ConnectToLobby", ConnectToLobby);
        EventBus.AddListener("CreateRoom", CreateRoom);
        EventBus.AddListener("JoinRoom", JoinRoom);
        EventBus.AddListener("LeaveRoom", LeaveRoom);
        foreach (IEventBusListener listener in listeners) listener.RegisterListeners();
    }

    void OnDestroy()
    {
        EventBus.RemoveListener("ConnectToServer", ConnectToServer);
        EventBus.RemoveListener("ConnectToLobby", ConnectToLobby);
        EventBus.RemoveListener("CreateRoom", CreateRoom);
        EventBus.RemoveListener("JoinRoom", JoinRoom);
        EventBus.RemoveListener("LeaveRoom", LeaveRoom);
        foreach (IEventBusListener listener in listeners) listener.UnregisterListeners();
    }

    private void SetState(ConnectionState newState)
    {
        ConnectionState oldState = state;
        state = newState;
        // SeatPairArgs carries the previous state in Left and the new one in Right.
        EventBus.DispatchEvent("OnStateChanged", new SeatPairArgs { Left = oldState, Right = newState });
    }

    private void ConnectToServer(EventArgs args)
    {
        // If Photon refuses the call, the state stays as it was and no event is sent.
        if (PhotonNetwork.ConnectUsingSettings()) SetState(ConnectionState.ConnectingToServer);
    }

    private void ConnectToLobby(EventArgs args)
    {
        if (PhotonNetwork.JoinLobby()) SetState(ConnectionState.ConnectingToLobby);
    }

    private void CreateRoom(EventArgs args)
    {
        // Key names the room and Value names the map it plays.
        StringPairArgs room = args as StringPairArgs;
        PhotonNetwork.CreateRoom(room.Key, new RoomOptions
        {
            CustomRoomProperties = new Hashtable { { "mp", 1 }, { "map", room.Value } },
            CustomRoomPropertiesForLobby = new[] { "mp", "map" }
        });
    }

    /// <summary>
    /// Joins by the name of the RoomInfo the lobby passes; success arrives later in OnJoinedRoom.
    /// </summary>
    private void JoinRoom(EventArgs args) => PhotonNetwork.JoinRoom((args as RoomInfoArgs).Room.Name);

    private void LeaveRoom(EventArgs args) => PhotonNetwork.LeaveRoom();

    public override void OnConnectedToMaster() => SetState(ConnectionState.Server);

    public override void OnJoinedLobby() => SetState(ConnectionState.Lobby);

    public override void OnRoomListUpdate(List<RoomInfo> roomList) => EventBus.DispatchEvent("OnRoomListUpdate", new RoomListArgs { Rooms = roomList });

    public override void OnJoinedRoom()
    {
        // Adding MultiplayerManager marks the session as multiplayer before the world loads, and
        // OnLeftRoom removes it.
        gameObject.AddComponent<MultiplayerManager>();
        EventBus.DispatchEvent("ShowLoadingPanel");
        SceneLoader.SetCurrentWorld((string)PhotonNetwork.CurrentRoom.CustomProperties["map"]);
        SceneLoader.StartCurrentWorld(this);
    }

    public override void OnLeftRoom()
    {
        Destroy(GetComponent<MultiplayerManager>());
        SceneManager.LoadScene("BuildBattleLobby");
    }

    /// <summary>
    /// Any disconnect, whatever its cause, resets the state to NotConnected.
    /// </summary>
    public override void OnDisconnected(DisconnectCause cause) => SetState(ConnectionState.NotConnected);

    public void OnEvent(EventData photonEvent)
    {
        // Event code 10 carries a chat message string, and the sender's actor number finds their
        // nickname in the current room. Unity's bool check treats an unassigned or destroyed Chat
        // as absent. Either way, every event still goes to all the listeners.
        if (photonEvent.Code == 10 && Chat)
            Chat.OnMessageArrived(PhotonNetwork.CurrentRoom.Players[photonEvent.Sender].NickName, (string)photonEvent.CustomData);
        foreach (IEventBusListener listener in listeners) listener.OnPhotonEvent(photonEvent);
    }
}
