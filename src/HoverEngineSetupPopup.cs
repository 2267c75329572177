/*
 * Lets the player tune a hover engine's height: ShowPopup binds an engine and loads the slider,
 * slider changes write the height back, and the Q, Z and X keys close the popup or step the
 * slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverEngineSetupPopup : MonoBehaviour {
    public GameObject DarkBack;

    public HoverEngine HoverEngine;
    public Slider Slider;
    public Text HeightValueText;

    public void OnSliderValueChanged()
    {
        // The slider works at twice the engine's scale, so a slider value of 3 sets HoverLevel
        // 1.5.
        HoverEngine.HoverLevel = Slider.value / 2.0f;
        HeightValueText.text = Slider.value.ToString();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Close();
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            Slider.value--;
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            Slider.value++;
        }
    }

    public void Close()
    {
        AnalyticsLogger.LogAnalyticsEvent("engine setup close");
        DarkBack.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ShowPopup(HoverEngine engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("engine setup popup show");
        gameObject.SetActive(true);
        HoverEngine = engine;
        // Doubling undoes the halving in OnSliderValueChanged, so HoverLevel 1.5 shows as 3.
        Slider.value = engine.HoverLevel * 2.0f;
        DarkBack.SetActive(true);
    }
}
