/*
 * Holds a CommandKind status and an integer count as plain public fields.
 */
using System.Collections;
using UnityEngine;
using PUN_Hashtable = ExitGames.Client.Photon.Hashtable;

public class StateContainer
{
	public CommandKind Status;

	public int Count;
}
