/*
 * Each frame, turns the object's forward axis toward the main camera, found once in Start.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    private Transform CameraTransform;

    private void Start()
    {
        CameraTransform = Camera.main.transform;
    }

    private void Update()
    {
        this.transform.LookAt(CameraTransform);
    }
}
