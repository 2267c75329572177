/*
 * Rebuilds the room rows under Content whenever an "UpdateRoomList" event arrives while enabled,
 * filling each row with the room's name, player count and map.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;

public class LobbyScreen : MonoBehaviour
{
    public GameObject RowPrefab;
    public Transform Content;

    List<RoomInfo> rooms = new List<RoomInfo>();
    #region Unity Methods
    /// <summary>
    /// Listening only between OnEnable and OnDisable keeps a disabled screen from rebuilding rows.
    /// </summary>
    private void OnEnable() => EventBus.AddListener("UpdateRoomList", UpdateRoomList);
    private void OnDisable() => EventBus.RemoveListener("UpdateRoomList", UpdateRoomList);
    #endregion

    #region Local Methods
    private void UpdateRoomList(System.EventArgs arg)
    {
        RoomListArgs args = arg as RoomListArgs;
        rooms = args.Rooms;
        // Old rows are removed first, so the rows match only the latest received list.
        ContentLayout.ClearTransform(Content);
        foreach (RoomInfo room in rooms)
        {
            GameObject g = Instantiate(RowPrefab, Content);
            RoomRow row = g.GetComponent<RoomRow>();
            row.RoomName.text = room.Name;
            row.RoomInfo = room;
            // A MaxPlayers of 0 shows as ∞; for example, 3 players reads "3/∞".
            row.PlayersCount.text = $"{room.PlayerCount}/{(room.MaxPlayers == 0 ?  "∞" : room.MaxPlayers.ToString())}";
            row.MapName.text = room.CustomProperties["map"].ToString();
        }
    }
    #endregion
}
