/*
 * Each time this component is enabled, it deactivates Target if a multiplayer manager instance
 * exists.
 */
using UnityEngine;

public class HideIfMultiplayer : MonoBehaviour 
{
	public GameObject Target;
	
	void OnEnable () 
	{
		// Unity's object-to-bool conversion treats both null and destroyed instances as false.
		if (MultiplayerManager.Instance)
		{
			Target.SetActive(false);
		}
	}
}
