using Photon.Realtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// One row of LobbyScreen's room list; a tap on it asks to join its room.
public class RoomRow : MonoBehaviour, IPointerClickHandler
{
    public Text RoomName;
    public Text PlayersCount;
    public Text MapName;
    public RoomInfo RoomInfo;

    /// <summary>
    /// Only the stored RoomInfo goes into the event; the three Text fields play no part in joining.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        EventBus.DispatchEvent("OnJoinRoomClicked", new RoomInfoArgs { Room = RoomInfo });
    }
}
