/*
 * Carries one string through EventBus; the field stays null unless set.
 */
using UnityEngine;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;

public class TextArgs : System.EventArgs
{
    public string Text;
}
