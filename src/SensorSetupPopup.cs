/*
 * Popup that edits one sensor's ray length and mode. ShowPopup binds the sensor and loads its
 * values into the controls, then the slider, mode button and Q/Z/X keys write straight to it until
 * Close hides the popup and backdrop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensorSetupPopup : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Q))
		{
			this.Close();
		}
		else if (Input.GetKeyDown(KeyCode.Z))
		{
			this.Slider.value -= 1f;
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			this.Slider.value += 1f;
		}
	}

	public void OnSliderValueChanged()
	{
		// Floor drops fractions, so 3.7 gives a ray length of 3.
		this.Sensor.RayLength = (int)Mathf.Floor(this.Slider.value);
		this.DistanceValueText.text = this.Slider.value.ToString();
	}

	public void OnChangeModeClicked()
	{
		this.Sensor.SwitchMode = !this.Sensor.SwitchMode;
		this.ModeValueText.text = (this.Sensor.SwitchMode ? "SWITCH" : "BUTTON");
	}

	public void ShowPopup(Sensor sensor)
	{
		AnalyticsLogger.LogAnalyticsEvent("sensor setup popup show");
		base.gameObject.SetActive(true);
		// Bound before the slider is set, so any change handler writes to this sensor.
		this.Sensor = sensor;
		this.Slider.value = (float)sensor.RayLength;
		this.ModeValueText.text = (this.Sensor.SwitchMode ? "SWITCH" : "BUTTON");
		this.DarkBack.SetActive(true);
	}

	public void Close()
	{
		AnalyticsLogger.LogAnalyticsEvent("sensor setup close");
		this.DarkBack.SetActive(false);
		base.gameObject.SetActive(false);
	}

	public GameObject DarkBack;

	public Sensor Sensor;

	public Slider Slider;

	public Text DistanceValueText;

	public Text ModeValueText;
}
