/*
 * Carries a Photon RoomInfo list by reference, so listeners see later changes to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;

public class RoomListArgs : System.EventArgs
{
    public List<RoomInfo> Rooms;
}
