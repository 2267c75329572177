/*
 * Shows a frames-per-second readout by feeding each frame's delta time to a FrameRateTracker built
 * in Awake and writing its average into the Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MobileOptimizedWater.Scripts
{
    public class FPSUI : MonoBehaviour
    {
        [SerializeField] private Text fpsText;
        private FrameRateTracker frameRateTracker;

        public FPSUI()
        {
        }

        public void Update()
        {
            frameRateTracker.RecordFrameAtSampleInterval(Time.deltaTime);
            // The "###" format prints no digits for zero, so an average below 0.5 shows only "Fps:
            // ".
            fpsText.text = "Fps: " + frameRateTracker.AverageFpsOverFullSpan(1f).ToString("###");
        }

        public void Awake()
        {
            frameRateTracker = new FrameRateTracker();
        }
    }
}
