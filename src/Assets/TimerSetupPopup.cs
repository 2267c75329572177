/*
 * Edits a timer's buffer size with two sliders, one for whole seconds and one for leftover ticks,
 * at 40 ticks per second. ShowPopup must run first to set Timer, and either slider handler then
 * recombines both values into the timer and refreshes the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerSetupPopup : MonoBehaviour {
    public GameObject DarkBack;
    public Timer Timer;
    public Slider SecondsSlider;
    public Slider TicksSlider;
    public Text SecondsValueText;
    public Text TicksValueText;

    public void Close() {
        DarkBack.SetActive(false);
        gameObject.SetActive(false);
    }

    public void OnSecondsSliderValueChanged() {

        ApplyBufferSize();
    }

    public void ShowPopup(Timer timer) {
        gameObject.SetActive(true);
        Timer = timer;
        // A buffer of 85 splits into 2 seconds and 5 ticks.
        var bufferSizeTicks = Timer.BufferSize % 40;
        var bufferSizeSeconds = Timer.BufferSize / 40;
        SecondsSlider.value = bufferSizeSeconds;
        TicksSlider.value = bufferSizeTicks;
        DarkBack.SetActive(true);
    }

    private void ApplyBufferSize() {
        // This reverses the split in ShowPopup, so 2 seconds and 5 ticks give 85.
        int bufferSize = (int)SecondsSlider.value * 40 + (int)TicksSlider.value;
        Timer.BufferSize = bufferSize;
        SecondsValueText.text = SecondsSlider.value.ToString();
        TicksValueText.text = TicksSlider.value.ToString();
    }

    public void OnTicksSliderValueChanged() {

        ApplyBufferSize();
    }
}
