/*
 * Applies buoyancy to the root rigidbody of a MultiBlock each physics step when this voxel dips
 * below a fixed water height, pushing at the voxel's own position so partly sunk structures also
 * tilt.
 */
using UnityEngine;

public class FloatForce : MonoBehaviour
{
    public MultiBlock MultiBlock;
    private float lastLookupTime = -10;
    private float lookupInterval = 5;
    
    public float Force = 120f;
    public float DAMPFER = 0.1f;

    public float voxelHalfHeight = 0.25f;

    private Rigidbody cachedRigidbody;
    private Rigidbody GetRootRigidbody()
    {
        if (Time.time - lastLookupTime > lookupInterval)
        {
            cachedRigidbody = MultiBlock.Root.GetComponent<Rigidbody>();
        }
        return cachedRigidbody;
    }
    private void FixedUpdate()
    {
        Vector3 position = transform.position;
        float waterLevel = -1.3f;
        // Acts only once the voxel's bottom edge is below the water.
        if (position.y - voxelHalfHeight < waterLevel)
        {
            // With half height 0.25, a centre at -1.3 gives 0.5 and a centre at -1.55 gives 1.
            float submersion = (waterLevel - position.y) / (voxelHalfHeight * 2) + 0.5f;
            if (submersion > 1f)
            {
                submersion = 1f;
            }
            else if (submersion < 0f)
            {
                submersion = 0f;
            }
            Rigidbody body = GetRootRigidbody();
            if (body)
            {
                Vector3 pointVelocity = body.GetPointVelocity(position);
                Vector3 damping = -pointVelocity * DAMPFER * body.mass;
                Vector3 lift = Vector3.up * Force;
                // Lift scales with the square root of submersion, so a quarter-submerged voxel
                // gets half of Force.
                Vector3 force = damping + Mathf.Sqrt(submersion) * lift;
                body.AddForceAtPosition(force, position);
            }
        }
    }
}
