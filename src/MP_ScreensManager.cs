/*
 * Shows and hides multiplayer screen GameObjects in response to event bus messages. Start maps
 * connection states to screens, then subscribes two handlers that OnDestroy removes. A state
 * change hides the screen for the pair's Left state and shows the one for its Right state; a
 * separate message activates the loading screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MP_ScreensManager : MonoBehaviour
{
    public GameObject NotConnectedScreen;

    public GameObject ConnectingToServerScreen;

    public GameObject ServerScreen;

    public GameObject ConnectingToLobbyScreen;

    public GameObject LobbyScreen;

    public GameObject LoadingScreen;

    private Dictionary<ConnectionState, GameObject> screensByState;

    void Start()
    {
        // Built before the listeners are added, because OnStateChanged reads this map.
        screensByState = new Dictionary<ConnectionState, GameObject>
        {
        { ConnectionState.NotConnected, NotConnectedScreen },
        { ConnectionState.ConnectingToServer, ConnectingToServerScreen },
        { ConnectionState.Server, ServerScreen },
        { ConnectionState.ConnectingToLobby, ConnectingToLobbyScreen },
        { ConnectionState.Lobby, LobbyScreen }
    };
        EventBus.AddListener("OnStateChanged", OnStateChanged);
        EventBus.AddListener("ShowLoadingPanel", ShowLoadingPanel);
    }

    void OnDestroy()
    {
        EventBus.RemoveListener("OnStateChanged", OnStateChanged);
        EventBus.RemoveListener("ShowLoadingPanel", ShowLoadingPanel);
    }

    private void OnStateChanged(EventArgs eventArgs)
    {
        SeatPairArgs args = eventArgs as SeatPairArgs;
        // A state with no entry in the map changes no screen for that side.
        if (screensByState.ContainsKey(args.Left))
        {
            screensByState[args.Left].SetActive(false);
        }

        if (screensByState.ContainsKey(args.Right))
        {
            screensByState[args.Right].SetActive(true);
        }
    }

    private void ShowLoadingPanel(EventArgs eventArgs)
    {
        LoadingScreen.SetActive(true);
    }
}
