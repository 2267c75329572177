/*
 * Drives a video settings menu: one handler cycles through the first three quality levels and
 * applies them, another toggles color correction through a shared manager, and both labels are
 * refreshed after each action and whenever the panel is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoSettingsPanel : MonoBehaviour
{
    private int currentQuality;

    private int qualitiesCount = 3;

    private List<string> qualityStrings = new List<string>() { "Lowest", "Low", "Middle" };
    public Text QualityText;
    public Text ColorCorrectionText;

    public void OnQualityNext()
    {
        currentQuality = (currentQuality + 1) % qualitiesCount;
        QualitySettings.SetQualityLevel(currentQuality, true);
        UpdateQualityText();
    }

    public void OnColorCorrectionToggle()
    {
        ColorCorrectionManager.Instance.Toggle();
        UpdateQualityText();
    }

    private void OnEnable()
    {
        // Clamps so a higher project level still indexes qualityStrings; for example, level 5
        // becomes 2 and shows Middle.
        currentQuality = Mathf.Min(QualitySettings.GetQualityLevel(), qualitiesCount - 1);
        UpdateQualityText();
    }

    private void UpdateQualityText()
    {
        QualityText.text = "Quality: " + qualityStrings[currentQuality];

        ColorCorrectionText.text = "Color Correction: " + (ColorCorrectionManager.Instance.GetEnabled() ? "On" : "Off");
    }
}
