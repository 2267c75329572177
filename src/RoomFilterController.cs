/*
 * Sits on the event bus between UI clicks and room handling: create and join clicks are passed on
 * unchanged as CreateRoom and JoinRoom, while room list updates are cut down to rooms whose "mp"
 * custom property is 1 and sent on as UpdateRoomList. The handlers only run between a
 * RegisterListeners call and the matching UnregisterListeners call.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
public class RoomFilterController : IEventBusListener {
    void IEventBusListener.UnregisterListeners() {
        EventBus.RemoveListener("OnCreateRoomClicked", OnCreateRoomClicked);
        EventBus.RemoveListener("OnJoinRoomClicked", OnJoinRoomClicked);
        EventBus.RemoveListener("OnRoomListUpdate", OnRoomListUpdate);
    }
    private void OnCreateRoomClicked(System.EventArgs eventArgs) {
        EventBus.DispatchEvent("CreateRoom", eventArgs);
    }
    private void OnJoinRoomClicked(System.EventArgs eventArgs) {
        EventBus.DispatchEvent("JoinRoom", eventArgs);
    }
    public RoomFilterController() {
    }
    private void OnRoomListUpdate(System.EventArgs eventArgs) {
        RoomListArgs args = eventArgs as RoomListArgs;
        List<RoomInfo> filtered = new List<RoomInfo>();
        foreach (RoomInfo room in args.Rooms) {
            // The ContainsKey check keeps the indexer from being read for rooms without "mp"; the
            // unboxing cast needs a boxed int, so any other stored type throws.
            if (room.CustomProperties.ContainsKey("mp") && (int)room.CustomProperties["mp"] == 1) {
                filtered.Add(room);
            }
        }
        // The incoming args object is changed in place and the same instance is forwarded, so any
        // other holder of it also sees the filtered list.
        args.Rooms = filtered;
        EventBus.DispatchEvent("UpdateRoomList", args);
    }
    void IEventBusListener.RegisterListeners() {
        EventBus.AddListener("OnCreateRoomClicked", OnCreateRoomClicked);
        EventBus.AddListener("OnJoinRoomClicked", OnJoinRoomClicked);
        EventBus.AddListener("OnRoomListUpdate", OnRoomListUpdate);
    }
    void IEventBusListener.OnPhotonEvent(EventData eventData) {
    }
}
