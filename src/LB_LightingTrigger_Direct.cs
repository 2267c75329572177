/*
 * Blends a camera's MobileColorGrading values toward this trigger's own settings while the tagged
 * camera is inside the trigger, and back toward a snapshot of the camera's starting values once it
 * leaves. Start finds the camera's component and copies its values into a separate snapshot
 * object. Trigger enter and exit set which target applies and restart a timed window. Update eases
 * every value toward that target each frame, but only while the window is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LB_LightingTrigger_Direct
    : MonoBehaviour
{
    [Tooltip("Target camera tag for trigger enter and exit")]
    public string cameraTag = "MainCamera";
    [Tooltip("Blend lerp speed * Time.deltaTime")]
    public float blendSpeed = 10f;
    [Tooltip("Update time duration. used for optimization")]
    public float blendDuration = 3f;
    /// <summary>
    /// Live component on the tagged camera; every blend writes into it.
    /// </summary>
    MobileColorGrading cameraGrading;
    /// <summary>
    /// Snapshot of the camera's values taken in Start, used as the target after exit.
    /// </summary>
    MobileColorGrading originalGrading;
    [Header("Options")]
    [Range(0.3f, 1f)]
    public float Exposure;
    [Range(1f, 2f)]
    public float Contrast = 1f;
    [Range(0.3f, 1f)]
    public float Gamma = 1f;
    [Range(1f, 0f)]
    public float Saturation = 1f;
    [Range(0f, 0.5f)]
    public float vignetteIntensity;
    [Range(-100f, 100f)]
    public float RedBalance;
    [Range(-100f, 100f)]
    public float GreenBalance;
    [Range(-100f, 100f)]
    public float BlueBalance;
    /// <summary>
    /// Chooses the blend target in Update: these settings when true, the snapshot when false.
    /// </summary>
    private bool isInside;
    private bool isBlending;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == cameraTag)
        {
            // Restarting the coroutine resets the timer, so re-entering mid-blend gets a full
            // blendDuration window.
            StopCoroutine("BlendForDuration");
            StartCoroutine("BlendForDuration");
            isInside = true;
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.tag == cameraTag)
        {
            StopCoroutine("BlendForDuration");
            StartCoroutine("BlendForDuration");
            isInside = false;
        }
    }
    /// <summary>
    /// Keeps isBlending true for blendDuration seconds, which limits how long Update keeps writing
    /// values.
    /// </summary>
    IEnumerator BlendForDuration()
    {
        isBlending = true;
        yield return new WaitForSeconds(blendDuration);
        isBlending = false;
    }
    void Update()
    {
        if (!isBlending)
        {
            // Once the window closes, values stay wherever the easing left them.
            return;
        }
        if (isInside)
        {
            // Each frame moves a fraction deltaTime * blendSpeed of the remaining gap; at 60 fps
            // with blendSpeed 10 that is about 0.167, so exposure 1 toward 0.5 becomes about 0.92
            // after one frame. Mathf.Lerp clamps t to 1, so a slow frame can snap straight to the
            // target.
            cameraGrading.Exposure = Mathf.Lerp(cameraGrading.Exposure, Exposure, Time.deltaTime * blendSpeed);
            cameraGrading.Contrast = Mathf.Lerp(cameraGrading.Contrast, Contrast, Time.deltaTime * blendSpeed);
            cameraGrading.Gamma = Mathf.Lerp(cameraGrading.Gamma, Gamma, Time.deltaTime * blendSpeed);
            cameraGrading.Saturation = Mathf.Lerp(cameraGrading.Saturation, Saturation, Time.deltaTime * blendSpeed);
            cameraGrading.vignetteIntensity = Mathf.Lerp(cameraGrading.vignetteIntensity, vignetteIntensity, Time.deltaTime * blendSpeed);
            cameraGrading.R = Mathf.Lerp(cameraGrading.R, RedBalance, Time.deltaTime * blendSpeed);
            cameraGrading.G = Mathf.Lerp(cameraGrading.G, GreenBalance, Time.deltaTime * blendSpeed);
            cameraGrading.B = Mathf.Lerp(cameraGrading.B, BlueBalance, Time.deltaTime * blendSpeed);
        }
        else
        {
            // Same easing, but toward the values captured in Start.
            cameraGrading.Exposure = Mathf.Lerp(cameraGrading.Exposure, originalGrading.Exposure, Time.deltaTime * blendSpeed);
            cameraGrading.Contrast = Mathf.Lerp(cameraGrading.Contrast, originalGrading.Contrast, Time.deltaTime * blendSpeed);
            cameraGrading.Gamma = Mathf.Lerp(cameraGrading.Gamma, originalGrading.Gamma, Time.deltaTime * blendSpeed);
            cameraGrading.Saturation = Mathf.Lerp(cameraGrading.Saturation, originalGrading.Saturation, Time.deltaTime * blendSpeed);
            cameraGrading.vignetteIntensity = Mathf.Lerp(cameraGrading.vignetteIntensity, originalGrading.vignetteIntensity, Time.deltaTime * blendSpeed);
            cameraGrading.R = Mathf.Lerp(cameraGrading.R, originalGrading.R, Time.deltaTime * blendSpeed);
            cameraGrading.G = Mathf.Lerp(cameraGrading.G, originalGrading.G, Time.deltaTime * blendSpeed);
            cameraGrading.B = Mathf.Lerp(cameraGrading.B, originalGrading.B, Time.deltaTime * blendSpeed);
        }
    }
    void Start()
    {
        // Runs once before the first Update, so the snapshot holds the camera's values at startup.
        cameraGrading = GameObject.FindGameObjectWithTag(cameraTag).GetComponent<MobileColorGrading>();
        originalGrading = new MobileColorGrading();
        originalGrading.Exposure = cameraGrading.Exposure;
        originalGrading.Contrast = cameraGrading.Contrast;
        originalGrading.Gamma = cameraGrading.Gamma;
        originalGrading.Saturation = cameraGrading.Saturation;
        originalGrading.vignetteIntensity = cameraGrading.vignetteIntensity;
        originalGrading.R = cameraGrading.R;
        originalGrading.G = cameraGrading.G;
        originalGrading.B = cameraGrading.B;
    }
}
