/*
 * Wraps one Photon RoomInfo so it can travel through EventBus.
 */
using UnityEngine;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;

public class RoomInfoArgs : System.EventArgs
{
    public RoomInfo Room;
}
