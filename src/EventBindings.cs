/*
 * Two listeners bridge the local EventBus and Photon networking. EventBindings turns a multiplayer
 * click into a ConnectToServer dispatch. NetworkEventRelay turns a room-leave click into
 * LeaveRoom, sends sync commands to other clients as Photon event code 0, and unpacks incoming
 * code-0 events back into StateChangeArgs on the bus. Handlers run only after RegisterListeners,
 * and UnregisterListeners removes the same event-name and handler pairs.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class EventBindings : IEventBusListener
{
    void IEventBusListener.OnPhotonEvent(EventData photonEvent)
    {

    }

    void IEventBusListener.RegisterListeners()
    {
        EventBus.AddListener("OnMultiplayerClicked", new System.Action<System.EventArgs>(HandleMultiplayerClicked));
    }

    private void HandleMultiplayerClicked(System.EventArgs args)
    {
        EventBus.DispatchEvent("ConnectToServer");
    }

    void IEventBusListener.UnregisterListeners()
    {
        EventBus.RemoveListener("OnMultiplayerClicked", new System.Action<System.EventArgs>(HandleMultiplayerClicked));
    }
}

public class NetworkEventRelay : IEventBusListener
{
    private void HandleRoomLeaveClicked(System.EventArgs args)
    {
        EventBus.DispatchEvent("LeaveRoom");
    }

    void IEventBusListener.OnPhotonEvent(EventData photonEvent)
    {
        byte eventCode = photonEvent.Code;
        if (eventCode == 0)
        {
            Debug.Log("sync command received");
            object[] content = photonEvent.CustomData as object[];
            // Malformed payloads are dropped silently: the array needs at least four items, a
            // command kind first and ints for the old and new states, matching the order
            // HandleSyncCommandSend packs them in.
            if (content == null || content.Length < 4 || !IsCommandKindValue(content[0]) || !(content[1] is int) || !(content[2] is int))
            {
                return;
            }

            StateChangeArgs eventData = new StateChangeArgs
            {
                Reason = (CommandKind)content[0],
                OldState = (int)content[1],
                NewState = (int)content[2],
                Data = content[3]
            };

            EventBus.DispatchEvent("OnSyncCommandReceived", eventData);
        }
    }

    private static bool IsCommandKindValue(object value)
    {
        // Accepts a boxed CommandKind or a boxed value of exactly its underlying type, since both
        // can be unboxed to CommandKind. If that type is int, a boxed 3 passes but a boxed long 3
        // fails.
        return value is CommandKind
            || (value != null && value.GetType() == System.Enum.GetUnderlyingType(typeof(CommandKind)));
    }

    void IEventBusListener.UnregisterListeners()
    {
        EventBus.RemoveListener("OnRoomLeaveClicked", new System.Action<System.EventArgs>(HandleRoomLeaveClicked));
        EventBus.RemoveListener("OnSyncCommandSend", new System.Action<System.EventArgs>(HandleSyncCommandSend));
    }

    void IEventBusListener.RegisterListeners()
    {
        EventBus.AddListener("OnRoomLeaveClicked", new System.Action<System.EventArgs>(HandleRoomLeaveClicked));
        EventBus.AddListener("OnSyncCommandSend", new System.Action<System.EventArgs>(HandleSyncCommandSend));
        Debug.Log("Room");
    }

    private void HandleSyncCommandSend(System.EventArgs args)
    {
        StateChangeArgs eventData = args as StateChangeArgs;

        RaiseEventOptions raiseEventOptions = new RaiseEventOptions
        {
            CachingOption = EventCaching.DoNotCache,
            Receivers = ReceiverGroup.Others
        };

        // The order must match the indices read in OnPhotonEvent: 0 Reason, 1 OldState, 2
        // NewState, 3 Data.
        object[] content = new object[]
        {
            eventData.Reason,
            eventData.OldState,
            eventData.NewState,
            eventData.Data
        };

        // Code 0 is the code OnPhotonEvent checks for. Receivers set to Others means the sender
        // never gets its own command back.
        PhotonNetwork.RaiseEvent(0, content, raiseEventOptions, SendOptions.SendReliable);
    }
}
