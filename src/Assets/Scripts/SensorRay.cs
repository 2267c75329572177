/*
 * Counts the trigger colliders overlapping this object and mirrors whether any overlap exists onto
 * the linked Sensor's IsOn flag. Disabling resets both.
 */
using UnityEngine;

public class SensorRay : MonoBehaviour
{
    [SerializeField]
    private bool _isCollided = false;
    public int collidedCount;

    public Sensor Sensor;

    public bool IsCollided
    {
        get => _isCollided;
        set
        {
            _isCollided = value;
            Sensor.IsOn = _isCollided;
        }
    }

    private void OnDisable()
    {
        IsCollided = false;
        collidedCount = 0;
    }

    private void OnTriggerExit(Collider other)
    {
        collidedCount--;

        // With two overlaps, the first exit leaves 1 and returns early, and the second reaches 0
        // and clears the flag.
        if (collidedCount > 0) return;


        // Clamps a negative count back to zero.
        collidedCount = 0;
        IsCollided = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        collidedCount++;

        // Later enters only bump the count.
        if (IsCollided) return;


        IsCollided = true;
    }
}
