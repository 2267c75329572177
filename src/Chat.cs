/*
 * Chat panel that appends formatted incoming messages and broadcasts typed text as Photon event
 * code 10. Leaving the room or disconnecting hides the panel, and the chat button toggles it.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class Chat : MonoBehaviourPunCallbacks {

	public InputField InputField;

	public Text Messages;

	public ScrollRect ScrollRect;

	public void Clear ()
	{
		Messages.text = string.Empty;
	}

	public override void OnLeftRoom ()
	{
		gameObject.SetActive (false);
	}

	public override void OnDisconnected (DisconnectCause cause)
	{
		gameObject.SetActive (false);
	}

	public void OnChatButtonClicked ()
	{
		gameObject.SetActive (!gameObject.activeSelf);
	}

	public void OnMessageArrived (string source,string message)
	{
		// Source is bolded in blue via rich-text tags, and each message ends with a newline.
		string formated = "<color=blue><b>" + source + ": </b></color>" + message + "\n"; 
		Messages.text += formated;
		// An upward velocity makes the scroll view glide toward the newly appended bottom line.
		ScrollRect.velocity = Vector2.up * 1000f;
	}

	public void OnSendClicked ()
	{
		string MssageOKay = InputField.text;
		
		// Clearing happens before the empty check, so every send resets the field.
		InputField.text = string.Empty;

		if ( MssageOKay == string.Empty)
		{
			return;
		}
		
		// ReceiverGroup.All also delivers the message back to the sender.
		if (PhotonNetwork.CurrentRoom != null)
			PhotonNetwork.RaiseEvent(10, MssageOKay, new RaiseEventOptions() { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
	}
}
