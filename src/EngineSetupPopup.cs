/*
 * Lets the player set an engine's BaseSpeed through a slider in a popup shown over a dark
 * backdrop. ShowPopup must run first: it binds the engine, shows the popup and backdrop, and loads
 * the slider. OnSliderValueChanged writes each slider value back to the engine and label. Keys Q,
 * Z and X close the popup or step the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class EngineSetupPopup : MonoBehaviour
{
    public GameObject DarkBack;

    public Engine Engine;

    public Slider Slider;

    public Text SpeedValueText;

    public void Close()
    {
        AnalyticsLogger.LogAnalyticsEvent("engine setup close");
		DarkBack.SetActive(false);
		this.gameObject.SetActive(false);
    }

    public void ShowPopup(Engine MyEngine)
    {
        AnalyticsLogger.LogAnalyticsEvent("engine setup popup show");

		this.gameObject.SetActive(true);

		// Bound before the slider is set, so a value-change callback fired by the next line writes
		// to this engine.
		this.Engine = MyEngine;

		Slider.value = MyEngine.BaseSpeed;

		DarkBack.SetActive(true);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Close();
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            // The slider clamps to its min and max, so repeated presses stop at the ends.
            Slider.value--;
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            Slider.value++;
        }
    }

    public void OnSliderValueChanged()
    {
        Engine.BaseSpeed = Slider.value;

        SpeedValueText.text = Slider.value.ToString();
    }
}
