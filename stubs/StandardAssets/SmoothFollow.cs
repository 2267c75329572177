// Stand-in for Unity Standard Assets' SmoothFollow camera script: each LateUpdate the camera eases behind its target
// (turning with the target's heading, rising to its height), distance and height scaled by ZoomMultiplierSmooth, and looks at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float rotationDamping = 3f;
    public float heightDamping = 2f;
    public float ZoomMultiplierSmooth = 1f;

    private void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float angle = transform.eulerAngles.y;
        angle += Mathf.DeltaAngle(angle, target.eulerAngles.y) * Mathf.Clamp01(rotationDamping * Time.deltaTime);
        float y = Mathf.Lerp(transform.position.y, target.position.y + height * ZoomMultiplierSmooth, Mathf.Clamp01(heightDamping * Time.deltaTime));
        Vector3 position = target.position - Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance * ZoomMultiplierSmooth;
        position.y = y;
        transform.position = position;
        transform.LookAt(target);
    }
}
