/*
 * Edits one SpeechBlock: ShowPopup shows the popup, stores the block and loads its values into the
 * controls, then each change handler writes one value back and calls Apply, so ShowPopup must run
 * before any handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechSetupPopup : MonoBehaviour
{
    public GameObject DarkBack;
    public InputField Text;
    public Slider BaseFrequencySlider;
    public Dropdown VoiceDropDown;
    public Text BaseFrequencyValue;

    SpeechBlock CurrentBlock;

    // Implementation of UI binding
    public void ShowPopup(SpeechBlock caller)
    {
        gameObject.SetActive(true);
        // Stored before the controls are set, because setting the slider or dropdown value can
        // fire change handlers that use it.
        CurrentBlock = caller;
        Text.text = caller.Text;
        BaseFrequencySlider.value = caller.BaseFrequency;
        VoiceDropDown.value = caller.Voice;
        BaseFrequencyValue.text = caller.BaseFrequency + " Hz";
    }

    public void OnBaseFrequencySliderValueChanged(float val)
    {
        // Apply changes
        BaseFrequencyValue.text = val + " Hz";
        // The cast truncates, so 440.7 is stored as 440 while the label reads 440.7 Hz.
        CurrentBlock.BaseFrequency = (int)val;
        CurrentBlock.Apply();
    }

    public void OnVoiceChanged(int idx)
    {
        // Apply changes
        CurrentBlock.Voice = idx;
        CurrentBlock.Apply();
    }

    public void OnEditEnd(string val)
    {
        // Apply changes
        CurrentBlock.Text = val;
        CurrentBlock.Apply();
    }
}
