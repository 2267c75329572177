/*
 * Fills in a random room name whenever the popup is enabled; the create click sends that name and
 * the chosen map caption as one event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRoomPopup : MonoBehaviour
{
    public InputField RoomNameInput;
    public Dropdown MapDropDown;

    private bool IsRoomNameValid()
    {
        if (RoomNameInput.text.Length < 5)
        {
            return false;
        }
        return true;
    }

    private void OnEnable()
    {
        RoomNameInput.text = GenerateRoomName();
    }

    private string GenerateRoomName()
    {
        // Integer Range excludes the max, so names run from Room100000 to Room999998, always ten
        // characters, which passes the five-character check.
        return "Room" + UnityEngine.Random.Range(100000, 999999);
    }

    public void OnCreateClicked()
    {
        if (IsRoomNameValid())
        {
            EventBus.DispatchEvent("OnCreateRoomClicked", new StringPairArgs(){Key = RoomNameInput.text, Value = MapDropDown.captionText.text});
        }
        else{}
    }
}
