/*
 * Each time this object is enabled, shows Target only while ShopPopup.IsDiscount50() returns true.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActivateIfDiscount50 : MonoBehaviour
{
	private void OnEnable()
	{
		this.Target.SetActive(ShopPopup.IsDiscount50());
	}

	public GameObject Target;
}
