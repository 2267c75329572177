/*
 * Saves a color-correction on/off flag in PlayerPrefs and applies it to each listed
 * MobileColorGrading component. Start publishes this object as the static Instance and reapplies
 * the saved flag.
 */
using System;
using System.Collections.Generic;

public class ColorCorrectionManager : UnityEngine.MonoBehaviour
{
    public static ColorCorrectionManager Instance;

    private void Start() {
        Instance = this;
 SetEnabled(GetEnabled());
    }

    public List<MobileColorGrading> MobileColorGradings = new List<MobileColorGrading>();

    public bool GetEnabled()
    {
        // An unsaved key reads as 0, so correction starts disabled on first run.
        return UnityEngine.PlayerPrefs.GetInt("colorcorrection").Equals(1);
    }

    public void SetEnabled(bool b)
    {
 UnityEngine.PlayerPrefs.SetInt("colorcorrection", b ? 1 : 0);
 foreach (var mobileColorGrading in MobileColorGradings) {
     mobileColorGrading.enabled = b;
     }
    }

    public void Toggle()
    {
            SetEnabled(!GetEnabled());
    }
}
