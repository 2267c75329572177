/*
 * Places the camera at a distance between minDistance and maxDistance, chosen by a slider, along
 * its starting local direction. Awake records that direction and applies a slider value of 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MobileOptimizedWater.Scripts
{
    public class CameraDepthSlider : MonoBehaviour
    {
        [SerializeField] private Slider slider;
        [SerializeField] private Transform cameraTransform;            
        [SerializeField][Space] private float minDistance;
        [SerializeField] private float maxDistance;

        [SerializeField][Space] private float scrollDelta;
        [SerializeField] private float scrollSpeed;

        /// <summary>
        /// Unit vector toward the camera's starting local position; a zero start position
        /// normalizes to zero, pinning the camera at its parent's origin.
        /// </summary>
        private Vector3 direction;
        private float scrollOffset;
        private float distanceFactor;

        private void SetDistance(float value)
        {
            distanceFactor = Mathf.Clamp(value, 0f, 1f);
            // With minDistance 10, maxDistance 30 and factor 0.2, the distance is 14.
            cameraTransform.localPosition = direction * Mathf.Lerp(minDistance, maxDistance, distanceFactor);
        }

        public void Awake()
        {
            direction = cameraTransform.localPosition.normalized;
            slider.value = 0.2f;
            OnSliderValueChanged();
        }

        public void OnSliderValueChanged()
        {
            // The slider value is treated as a 0–1 factor.
            SetDistance(slider.value);
        }
    }
}
