/*
 * Activates Target on each enable if a MultiplayerManager instance exists, and otherwise leaves it
 * unchanged.
 */
using UnityEngine;

public class ShowIfMultiplayer : MonoBehaviour
{
	private void OnEnable()
	{
		if (MultiplayerManager.Instance)
		{
			this.Target.SetActive(true);
		}
	}

	public GameObject Target;
}
