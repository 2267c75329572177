/*
 * Spins this object about its Y axis every frame.
 */
using UnityEngine;

namespace Assets.MobileOptimizedWater.Scripts
{
    public class CameraRotator : MonoBehaviour
    {
        [SerializeField] private float speed = 5f;

        public void Update()
        {
            Vector3 rotation = transform.eulerAngles;

            // Frame-time scaling makes speed degrees per second.
            rotation.y += Time.deltaTime * speed;

            transform.eulerAngles = rotation;
        }
    }
}
