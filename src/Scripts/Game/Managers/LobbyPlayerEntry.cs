/*
 * A lobby row that shows a player's nickname and keeps their player number, both set by Init;
 * NameText must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyPlayerEntry : MonoBehaviour
{
    public Text NameText;
    public int PlayerIndex { get; private set; }

    public void Init(string nickname, int playerNumber)
    {
        PlayerIndex = playerNumber;
        NameText.text = nickname;
    }
}
