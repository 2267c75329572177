/*
 * Saves a per-map texture quality flag from a toggle and, for the "BigWorld" map only, loads that
 * flag back into the toggle and shows it on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldSettingsPanel : MonoBehaviour
{
	public void BetterTexturesChanged()
	{
		Debug.Log("on toggle " + LevelSaver.Instance.MapName);
		// The key is the map name plus "quality", holding 1 for on and 0 for off, and listeners
		// are then notified.
		PlayerPrefs.SetInt(LevelSaver.Instance.MapName + "quality", (!this.BetterTexturesToggle.isOn) ? 0 : 1);
		EventBus.DispatchEvent("OnMapQualityChanged");
	}

	private void OnEnable()
	{
		if (LevelSaver.Instance.MapName == "BigWorld")
		{
			int @int = PlayerPrefs.GetInt(LevelSaver.Instance.MapName + "quality", 0);
			int flag = this.BetterTexturesToggle.isOn ? 1 : 0;
			if (flag != @int)
			{
				this.BetterTexturesToggle.isOn = (@int == 1);
			}
			this.BetterTexturesToggle.gameObject.SetActive(true);
		}
	}

	public Toggle BetterTexturesToggle;
}
