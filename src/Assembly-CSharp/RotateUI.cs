/*
 * Spins this object about its local negative Z axis every frame, at Speed degrees per second.
 */
using UnityEngine;

public class RotateUI : MonoBehaviour
{
    public float Speed = 1f;

    void Update()
    {
        // Scaling by deltaTime keeps the rate frame-independent: with Speed 90, a full turn takes
        // four seconds.
        transform.Rotate(Vector3.back * Time.deltaTime * Speed);
    }
}
