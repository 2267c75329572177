/*
 * Sends the room-leave event, with no arguments, when the button is clicked.
 */
using UnityEngine;

public class LeaveButton : MonoBehaviour
{
    public void OnButtonClick()
    {
        EventBus.DispatchEvent("OnRoomLeaveClicked");
    }
}
