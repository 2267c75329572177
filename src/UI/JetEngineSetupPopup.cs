/*
 * Lets the player set one JetEngine's throttle with a UI slider, and shows or hides the popup
 * together with its dark backdrop. The methods that take an engine store it and load its current
 * throttle into the slider. The other public methods log one analytics event, then switch the
 * popup and backdrop on or off in a fixed pairing. The push, apply, sync and slider-changed
 * handlers copy the slider value into the bound engine and its label, so an engine must be bound
 * first or those handlers dereference a null Engine.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetEngineSetupPopup : MonoBehaviour
{
    public GameObject DarkBack;

    public Slider Slider;

    public Text ThrustValueText;

    public JetEngine Engine;

    /// <summary>
    /// Runs once per frame. The else-if chain handles at most one key per frame, and Q takes
    /// priority over Z and X.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Close();
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            // Unity's Slider clamps the value to its range, so pressing Z at the minimum leaves
            // the value unchanged.
            Slider.value--;
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            Slider.value++;
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name, which is why the assignment below needs
    /// this.
    /// </summary>
    public void ShowPopup(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("jet engine setup popup show");
        gameObject.SetActive(true);
        this.Engine = Engine;
        // Loads the slider from the engine so the popup opens showing the engine's current
        // throttle.
        Slider.value = Engine.Throttle;
        DarkBack.SetActive(true);
    }

    public void PushThrustToEngine()
    {
        // Makes the slider the source of truth: a value of 3.5 sets the throttle to 3.5 and the
        // label to the float's culture-formatted text.
        Engine.Throttle = Slider.value;
        ThrustValueText.text = Slider.value.ToString();
    }

    public void ApplyEngineControlSelected(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("OnControlSelected");
        // Binds the engine but leaves the popup hidden while the backdrop is shown.
        gameObject.SetActive(false);
        this.Engine = Engine;
        Slider.value = Engine.Throttle;
        DarkBack.SetActive(true);
    }

    public void ResetEngineHidden(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("_WaterDeep");
        gameObject.SetActive(false);
        this.Engine = Engine;
        Slider.value = Engine.Throttle;
        // Unlike ApplyEngineControlSelected, this hides the backdrop as well as the popup.
        DarkBack.SetActive(false);
    }

    public void ShowSkuInfoPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("sku infos:");
        DarkBack.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ShowZipPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent(".zip");
        DarkBack.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ApplyThrustToEngine()
    {
        Engine.Throttle = Slider.value;
        ThrustValueText.text = Slider.value.ToString();
    }

    public void ShowHorizontalPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("Horizontal");
        DarkBack.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ShowCannonPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("cannon");
        DarkBack.SetActive(true);
        gameObject.SetActive(true);
    }

    public void ShowNotFoundPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent(" not found!");
        DarkBack.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides both objects; the bound Engine reference is kept for the next time the popup opens.
    /// </summary>
    public void Close()
    {
        AnalyticsLogger.LogAnalyticsEvent("engine setup close");
        DarkBack.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ShowPaintPopup(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("Bright Green Paint. You can paint paintable items");
        gameObject.SetActive(true);
        this.Engine = Engine;
        Slider.value = Engine.Throttle;
        DarkBack.SetActive(true);
    }

    public void ShowControlSelectedPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("OnControlSelected");
        DarkBack.SetActive(false);
        gameObject.SetActive(true);
    }

    public void ShowSecureSettingsPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("android.provider.Settings$Secure");
        DarkBack.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ApplyEngineAxis(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("Axis: ");
        gameObject.SetActive(false);
        this.Engine = Engine;
        // The engine's throttle is read into the slider even though the popup stays hidden.
        Slider.value = Engine.Throttle;
        DarkBack.SetActive(false);
    }

    public void ShowKeyPanel()
    {
        AnalyticsLogger.LogAnalyticsEvent("Key");
        DarkBack.SetActive(false);
        gameObject.SetActive(true);
    }

    public void ShowUploadComplete()
    {
        AnalyticsLogger.LogAnalyticsEvent("File upload complete! ");
        DarkBack.SetActive(true);
        gameObject.SetActive(true);
    }

    public void SyncThrustToEngine()
    {
        Engine.Throttle = Slider.value;
        ThrustValueText.text = Slider.value.ToString();
    }

    public void ApplyEngineTouchZones(JetEngine Engine)
    {
        AnalyticsLogger.LogAnalyticsEvent("Show / Hide \nTouch Zones");
        gameObject.SetActive(false);
        this.Engine = Engine;
        Slider.value = Engine.Throttle;
        DarkBack.SetActive(false);
    }

    /// <summary>
    /// Same transfer as PushThrustToEngine, so the label always matches the slider after each
    /// change.
    /// </summary>
    public void OnSliderValueChanged()
    {
        Engine.Throttle = Slider.value;
        ThrustValueText.text = Slider.value.ToString();
    }
}
