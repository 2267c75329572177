/*
 * Shows a friend's name, presence status and a percentage value in three UI text labels. Awake
 * clears the health label, and OnFriendStatusUpdate later rewrites the status and, if a message
 * came, the health label.
 */
using UnityEngine.UI;
using UnityEngine;

public class FriendItem : MonoBehaviour
{
    public UnityEngine.UI.Text NameLabel;
    public UnityEngine.UI.Text StatusLabel;
    public UnityEngine.UI.Text Health;

    [HideInInspector]
    public string DisplayName { get { return NameLabel.text; } set { NameLabel.text = value; } }

    public void Awake()
    {
        this.Health.text = string.Empty;
    }

    public void OnFriendStatusUpdate(int status, bool gotMessage, object message)
    {
        // Codes 1 to 6 map to named states; any other code, such as 0 or 7, shows Offline.
        switch (status)
        {
            case 1:
                StatusLabel.text = "Invisible";
                break;
            case 2:
                StatusLabel.text = "Online";
                break;
            case 3:
                StatusLabel.text = "Away";
                break;
            case 4:
                StatusLabel.text = "Do not disturb";
                break;
            case 5:
                StatusLabel.text = "Looking For Game/Group";
                break;
            case 6:
                StatusLabel.text = "Playing";
                break;
            default:
                StatusLabel.text = "Offline";
                break;
        }
        // Without a message the health label keeps its previous text.
        if (gotMessage)
        {
            string text = string.Empty;
            if (message != null)
            {
                var values = message as string[];
                // Only the second element is shown, so {"a","75"} gives 75%; a non-array or
                // one-element message clears the label.
                if (values != null && values.Length >= 2)
                {
                    text = values[1] + "%";
                }
            }
            Health.text = text;
        }
    }
}
