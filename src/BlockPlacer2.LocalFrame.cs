/*
 * Places a rotatable preview against the surface under the aim ray and snaps its facing to one of
 * the target's axes. UpdatePlacementPreviewFar records HitPoint and HitNormal, then handles a
 * MultiBlock hit (direct or through MultiBlockProxy), which snaps to the nearest half-unit grid
 * point and validates the face, and a Terrain-tagged hit, which snaps to cell centres and attaches
 * without a face check; any other hit or a miss hides the preview and clears AttachedTransform. In
 * both branches the preview's forward is expressed in a basis built from the target's axes with
 * ToLocalFrameAxes, cut down to its strongest signed axis and carried back with
 * TransformByAxisBasis.
 */
using UnityEngine;

public partial class BlockPlacer2 {
    /// <summary>
    /// Returns the coordinates of vector in the basis axisX, axisY, axisZ: the axes become matrix
    /// columns, so inverting the matrix solves a·axisX + b·axisY + c·axisZ = vector. With axes
    /// (0,0,1), (1,0,0), (0,1,0), the vector (2,3,4) gives (4,2,3).
    /// </summary>
    private Vector3 ToLocalFrame(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn (0, axisX); matrix.SetColumn (1, axisY); matrix.SetColumn (2, axisZ);

        // The Vector3 converts to a Vector4 with w = 0, so the untouched fourth column contributes
        // no translation and only the 3×3 basis matters.
        Vector3 result = matrix.inverse * vector;
        return result;
    }
    /// <summary>
    /// Same computation as ToLocalFrame.
    /// </summary>
    private Vector3 ToLocalFrameWithOffset(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn (0, axisX); matrix.SetColumn (1, axisY); matrix.SetColumn (2, axisZ);

        Vector3 result = matrix.inverse * vector;
        return result;
    }
    /// <summary>
    /// The variant the preview code calls; same computation as ToLocalFrame.
    /// </summary>
    private Vector3 ToLocalFrameAxes(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn (0, axisX); matrix.SetColumn (1, axisY); matrix.SetColumn (2, axisZ);

        Vector3 result = matrix.inverse * vector;
        return result;
    }
    private Vector3 ToLocalFrameSkewed(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn (0, axisX); matrix.SetColumn (1, axisY); matrix.SetColumn (3, axisZ);

        Vector3 result = matrix.inverse * vector;
        return result;
    }

    /// <summary>
    /// Needs AimTransform, PlacementMask and PreviewObject assigned; every call ends with
    /// PreviewObject shown and AttachedTransform set, or hidden and AttachedTransform null.
    /// </summary>
    public void UpdatePlacementPreviewFar() {
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 8f, (int) PlacementMask)) {
            // Stored for any hit, including ones rejected further down.
            HitPoint = hit.point;
            HitNormal = hit.normal;

            if (hit.collider.transform.GetComponent<MultiBlock>() != null ||
                hit.collider.transform.GetComponent<MultiBlockProxy>() != null) {
                
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null) {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }

                // The 0.05 push along the normal moves the sample into the space in front of the
                // face before rounding.
                Vector3 targetPoint = hit.point + hit.normal * 0.05f;

                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(targetPoint);
                // Adding 0.25 and flooring at half units rounds to the nearest multiple of 0.5 in
                // the MultiBlock's space: local 0.8 becomes floor(2.1)/2 = 1.0.
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 0.25f) * 2) / 2,
                        Mathf.Floor((localPoint.y + 0.25f) * 2) / 2,
                        Mathf.Floor((localPoint.z + 0.25f) * 2) / 2);
                targetPoint = multiBlock.transform.TransformPoint(snappedLocal);

                Vector3 snappedPoint = targetPoint; Vector3 previewPosition = snappedPoint;

                PreviewObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                // The preview faces along the aim ray flattened onto the hit face with the face
                // normal as up; its forward is read back just below as the direction to snap.
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);

                Vector3 direction = PreviewObject.transform.forward;
                Vector3 up = hit.transform.up;
                Vector3 right = hit.transform.right;
                Vector3 forward = hit.transform.forward;

                Vector3 normal = hit.normal;
                // Fallback axes made by swapping and negating the normal's components; they remain
                // in use only when the normal matches none of the three axis pairs below.
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);

                // Whichever axis matches the normal, in either sign, goes into the middle (normal)
                // slot with the other two as tangent and bitangent; side faces put the negated
                // axis there.
                if (DirectionUtility.IsSameDirection(normal, up) || DirectionUtility.IsSameDirection(normal, -up)) {
                    normal = up; tangent = right; bitangent = forward;
                } else if (DirectionUtility.IsSameDirection(normal, right) || DirectionUtility.IsSameDirection(normal, -right)) {
                    normal = -right; tangent = up; bitangent = forward;
                } else if (DirectionUtility.IsSameDirection(normal, forward) || DirectionUtility.IsSameDirection(normal, -forward)) {
                    normal = -forward; tangent = right; bitangent = up;
                }

                // direction is now measured along tangent, normal and bitangent.
                direction = ToLocalFrameAxes(direction, tangent, normal, bitangent);

                float absX = Mathf.Abs(direction.x);
                float absY = Mathf.Abs(direction.y);
                float absZ = Mathf.Abs(direction.z);
                // Keeps only the largest component with its sign, so the facing snaps to one of
                // six basis directions: (0.3, -0.1, -0.8) becomes (0, 0, -1). Ties favour x, then
                // y.
                if (absX >= absY && absX >= absZ) {
                    direction.x /= absX; direction.z = direction.y = 0;
                } else if (absY >= absX && absY >= absZ) {
                    direction.y /= absY; direction.z = direction.x = 0;
                } else if (absZ >= absX && absZ >= absY) {
                    direction.z /= absZ; direction.x = direction.y = 0;
                }

                // TransformByAxisBasis receives the same three axes to bring the snapped direction
                // back out of that basis.
                direction = TransformByAxisBasis(direction, tangent, normal, bitangent);

                PreviewObject.transform.rotation = Quaternion.LookRotation(direction, hit.normal);

                // RotationAngle is applied after the snap, turning the preview that many degrees
                // about the world-space face normal.
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                // Validation uses the unsnapped hit point and normal.
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);

                // An unresolved Block hides the preview and returns early with AttachedTransform
                // cleared.
                if (block == null) {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                    return;
                }
                if (IsNormalAlignedWithAxes(hit.point, hit.normal, block.transform)) {
                    AttachedTransform = block.transform;
                } else {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }

            } else if (hit.collider.tag.Equals("Terrain")) {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;

                // Terrain uses world up, not the hit normal, for the offset and for orientation,
                // so a sloped terrain face is treated as level.
                Vector3 targetPoint = hit.point + Vector3.up * 0.05f;

                Vector3 localPoint = terrainRoot.transform.InverseTransformPoint(targetPoint);
                // Cell-centre snapping in the terrain root's space: local 2.4 becomes floor(4.8)/2
                // + 0.25 = 2.25.
                Vector3 snappedLocal = new Vector3(Mathf.Floor(localPoint.x * 2) / 2 + 0.25f,
                        Mathf.Floor(localPoint.y * 2) / 2 + 0.25f,
                        Mathf.Floor(localPoint.z * 2) / 2 + 0.25f);
                targetPoint = terrainRoot.transform.TransformPoint(snappedLocal);

                Vector3 snappedPoint = targetPoint; Vector3 previewPosition = snappedPoint;

                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);

                // Here RotationAngle is applied before the axis snap, about the preview's local
                // up, so it decides which axis the facing snaps to instead of adding a free turn
                // afterwards.
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);

                Vector3 direction = PreviewObject.transform.forward;
                Vector3 up = terrainRoot.up;
                Vector3 right = terrainRoot.right;
                Vector3 forward = terrainRoot.forward;

                Vector3 normal = Vector3.up;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);

                // Unity's tolerant Vector3 == against the terrain root's axes; for an unrotated
                // root, world up matches up and the basis becomes right, up, forward.
                if (normal == up || normal == -up) {
                    normal = up; tangent = right; bitangent = forward;
                } else if (normal == right || normal == -right) {
                    normal = -right; tangent = up; bitangent = forward;
                } else if (normal == forward || normal == -forward) {
                    normal = -forward; tangent = right; bitangent = up;
                }

                direction = ToLocalFrameAxes(direction, tangent, normal, bitangent);

                float absX = Mathf.Abs(direction.x);
                float absY = Mathf.Abs(direction.y);
                float absZ = Mathf.Abs(direction.z);
                if (absX >= absY && absX >= absZ) {
                    direction.x /= absX; direction.z = direction.y = 0;
                } else if (absY >= absX && absY >= absZ) {
                    direction.y /= absY; direction.z = direction.x = 0;
                } else if (absZ >= absX && absZ >= absY) {
                    direction.z /= absZ; direction.x = direction.y = 0;
                }

                direction = TransformByAxisBasis(direction, tangent, normal, bitangent);

                // The snapped direction with world up replaces the rotation set above.
                PreviewObject.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                // Attaches to the terrain collider itself, without a face check.
                AttachedTransform = hit.collider.transform;
                
            } else {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        } else {
            // A miss hides the preview and clears AttachedTransform.
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }
}
