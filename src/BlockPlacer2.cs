/*
 * Casts a ray from AimTransform and uses the hit to decide where a placement preview sits, how it
 * is turned, and which transform it would attach to. Hits on an object carrying MultiBlock or
 * MultiBlockProxy are snapped in that multi-block's local space and turned against the hit
 * surface. Hits on a collider whose tag matches a fixed string are snapped in the space of the
 * root reached through TerrainRootProxy and kept upright. Every other outcome hides PreviewObject
 * and clears AttachedTransform, so an inactive preview together with a null AttachedTransform
 * means there is no valid target. The three update variants share this flow and the fields
 * HitPoint, HitNormal, PreviewObject, AttachedTransform and RotationAngle, and differ in ray
 * length, snapping constants and helper calls; the three private matrix helpers map vectors
 * between a caller-given basis and world space.
 */
using UnityEngine;

public partial class BlockPlacer2 : MonoBehaviour {

    /// <summary>
    /// Casts up to 375 units against PlacementMask. HitPoint and HitNormal are refreshed only on a
    /// hit, so after a miss they keep the previous hit's values while the preview is hidden.
    /// </summary>
    public void UpdatePlacementMedium() {
        RaycastHit hit;
        if(Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 375f, PlacementMask)) {
            HitPoint = hit.point;
            HitNormal = hit.normal;
            // Either component on the hit collider's own transform qualifies. A proxy is followed
            // to its MultiBlock, so both cases snap against the same multi-block transform.
            if(hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null) {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if(multiBlock == null) multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                // The hit point is pushed along the surface normal by a fixed distance before
                // snapping, so which cell is picked depends on the normal as well as on the hit
                // point.
                Vector3 targetPoint = hit.point + hit.normal * 1904f;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(targetPoint);
                // Each local axis is shifted, scaled, floored and divided, so the results are
                // whole multiples of 1/936, 1/335 and 1/978 on x, y and z. For example,
                // localPoint.x = 0 gives Floor(1666 * 44) / 936 = 73304 / 936 ≈ 78.32. Snapping in
                // the multi-block's local space makes the grid move and rotate with it.
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 1666f) * 44f) / 936f, Mathf.Floor((localPoint.y + 229f) * 995f) / 335f, Mathf.Floor((localPoint.z + 1365f) * 575f) / 978f);
                // TransformPoint applies the multi-block's position, rotation and scale again,
                // giving the world position where the preview is placed.
                targetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                Quaternion surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                // Projecting the aim direction onto the surface plane keeps only the part of the
                // view that runs along the surface, and LookRotation with the normal as up faces
                // the preview that way. Aiming exactly along the normal makes this projection a
                // zero vector.
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                // RaycastHit.transform is the transform of the hit rigidbody, or of the collider
                // when there is none, so these axes can differ from the multiBlock's axes.
                Vector3 blockUp = hit.transform.up;
                Vector3 blockRight = hit.transform.right;
                Vector3 blockForward = hit.transform.forward;
                Vector3 axisY = hit.normal;
                // These fallback axes are built by swizzling and negating the normal's components.
                // They stay in use only when the normal matches none of the six signed axes of the
                // hit transform.
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                // The normal is tested against the hit transform's up, right and forward axes in
                // that order, each in both signs. The first match replaces the whole basis: the Y
                // slot gets blockUp itself, or the negated right or forward axis, whichever sign
                // the normal had, so the frame follows the hit object's rotation.
                if(DirectionUtility.IsSameDirection(axisY, blockUp) || DirectionUtility.IsSameDirection(axisY, -blockUp)) {
                    axisY = blockUp;
                    axisX = blockRight;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockRight) || DirectionUtility.IsSameDirection(axisY, -blockRight)) {
                    axisY = -blockRight;
                    axisX = blockUp;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockForward) || DirectionUtility.IsSameDirection(axisY, -blockForward)) {
                    axisY = -blockForward;
                    axisX = blockRight;
                    axisZ = blockUp;
                }
                // forward goes through ToLocalFrame with the chosen axes. The steps below treat
                // its components as amounts along axisX, axisY and axisZ.
                forward = ToLocalFrame(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // Only the dominant component is kept as a direction. The largest-magnitude
                // component becomes ±1 by dividing it by its own absolute value, and the other two
                // are set to a fixed value. Ties go to x, then y, then z, because every test uses
                // >=. For example, (0.5, -0.5, 0.2) takes the x branch and x becomes 1, while
                // (-0.1, 0.3, -0.8) takes the z branch and z becomes -1.
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 520f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 1444f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 123f;
                }
                // The reduced vector is mapped back through TransformByAxisBasis with the same
                // axes. The next line looks along it with the hit normal as up.
                forward = TransformByAxisBasis(forward, axisX, axisY, axisZ);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                // RotationAngle is applied last, about the hit normal in world space. It spins the
                // preview on the surface after the axis snap rather than feeding into it.
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                // The pose is set before the validity checks below, so a preview hidden by those
                // checks still holds the latest snapped position and rotation.
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                // The multi-block's Root resolves the Block at the hit point and normal. A null
                // result or a failed IsNormalAlignedWithAxes test hides the preview and clears
                // AttachedTransform; otherwise the preview stays active and attaches to that
                // block's transform.
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if(block == null) {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                } else {
                    if(IsNormalAlignedWithAxes(hit.point, hit.normal, block.transform)) {
                        AttachedTransform = block.transform;
                    } else {
                        PreviewObject.SetActive(false);
                        AttachedTransform = null;
                    }
                }
            } else if(hit.collider.tag.Equals("\\\\")) {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                // The offset here runs along world up, not along the hit normal, so the surface's
                // slope does not shift the snapped cell.
                Vector3 targetPoint = hit.point + Vector3.up * 892f;
                Vector3 localPoint = terrainRoot.InverseTransformPoint(targetPoint);
                // Unlike the block branch, the constant is added after flooring, so the axes land
                // on multiples of 1/689, 1/767 and 1/831 shifted by 876, 1658 and 1741. For
                // example, localPoint.x = 1 gives Floor(1463) / 689 + 876 ≈ 878.12.
                Vector3 snappedLocal = new Vector3(Mathf.Floor(localPoint.x * 1463f) / 689f + 876f, Mathf.Floor(localPoint.y * 1154f) / 767f + 1658f, Mathf.Floor(localPoint.z * 621f) / 831f + 1741f);
                targetPoint = terrainRoot.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                // The aim direction is flattened onto the horizontal plane and the preview is kept
                // upright. RotationAngle is applied here about the preview's local up, which is
                // world up after this LookRotation, before forward is read. So in this branch the
                // user rotation takes part in the axis snap that follows.
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                // The basis starts from world up and is matched against the root's axes with
                // Unity's Vector3 ==, which compares within a small tolerance, instead of
                // DirectionUtility as in the block branch.
                Vector3 axisY = Vector3.up;
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                if(axisY == rootUp || axisY == -rootUp) {
                    axisY = rootUp;
                    axisX = rootRight;
                    axisZ = rootForward;
                } else if(axisY == rootRight || axisY == -rootRight) {
                    axisY = -rootRight;
                    axisX = rootUp;
                    axisZ = rootForward;
                } else if(axisY == rootForward || axisY == -rootForward) {
                    axisY = -rootForward;
                    axisX = rootRight;
                    axisZ = rootUp;
                }
                // The dominant-axis reduction matches the block branch, but the vector first goes
                // through ToLocalFrameWithOffset and the other two components get their own
                // constants.
                forward = ToLocalFrameWithOffset(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 1002f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 699f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 662f;
                }
                forward = TransformByAxisBasis(forward, axisX, axisY, axisZ);
                // Up is world up here. No further rotation follows, since RotationAngle was
                // applied before the snap.
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                // The preview attaches to the hit collider's transform, not to the terrain root
                // used for snapping.
                AttachedTransform = hit.collider.transform;
            } else {
                // The hit is on PlacementMask but is neither a multi-block nor a collider with the
                // matching tag.
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        } else {
            // The ray hit nothing within range.
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }
    /// <summary>
    /// The three axes fill the first three columns of an identity matrix, and the multiply gives
    /// vector.x * axisX + vector.y * axisY + vector.z * axisZ. The Vector3 is widened with w = 0,
    /// so the translation column plays no part. For example, vector (0, 1, 0) returns axisY.
    /// </summary>
    private Vector3 ApplyBasisTransform(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix * vector;
        return result;
    }

    /// <summary>
    /// Same flow as UpdatePlacementMedium, with a ray of up to 1276 units, its own offset and
    /// snapping constants, and ToLocalFrameAxes for the local re-expression.
    /// </summary>
    public void UpdatePlacementFar2() {
        RaycastHit hit;
        if(Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 1276f, PlacementMask)) {
            HitPoint = hit.point;
            HitNormal = hit.normal;
            if(hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null) {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if(multiBlock == null) multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                Vector3 targetPoint = hit.point + hit.normal * 1278f;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(targetPoint);
                // Snapped values are whole multiples of 1/594, 1/316 and 1/191 per axis. For
                // example, localPoint.z = 0 gives Floor(190 * 620) / 191 = 117800 / 191 ≈ 616.75.
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 1608f) * 163f) / 594f, Mathf.Floor((localPoint.y + 363f) * 1875f) / 316f, Mathf.Floor((localPoint.z + 190f) * 620f) / 191f);
                targetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                Quaternion surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 blockUp = hit.transform.up;
                Vector3 blockRight = hit.transform.right;
                Vector3 blockForward = hit.transform.forward;
                Vector3 axisY = hit.normal;
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                // Axes are matched in the order up, right, forward, as in the other variants. A
                // normal that matches none keeps the swizzled fallback basis.
                if(DirectionUtility.IsSameDirection(axisY, blockUp) || DirectionUtility.IsSameDirection(axisY, -blockUp)) {
                    axisY = blockUp;
                    axisX = blockRight;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockRight) || DirectionUtility.IsSameDirection(axisY, -blockRight)) {
                    axisY = -blockRight;
                    axisX = blockUp;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockForward) || DirectionUtility.IsSameDirection(axisY, -blockForward)) {
                    axisY = -blockForward;
                    axisX = blockRight;
                    axisZ = blockUp;
                }
                forward = ToLocalFrameAxes(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // Example: a local forward of (0.1, -0.9, 0.3) takes the y branch, so y becomes -1
                // and x and z are both set to 84.
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 1757f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 84f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 742f;
                }
                forward = TransformByAxisBasis(forward, axisX, axisY, axisZ);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                // Validation is the same two-stage check as in UpdatePlacementMedium: a Block must
                // be found and must pass IsNormalAlignedWithAxes, or the preview is hidden.
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if(block == null) {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                } else {
                    if(IsNormalAlignedWithAxes(hit.point, hit.normal, block.transform)) {
                        AttachedTransform = block.transform;
                    } else {
                        PreviewObject.SetActive(false);
                        AttachedTransform = null;
                    }
                }
            } else if(hit.collider.tag.Equals("by Sample Maker\n<color=#ff0>maker.example</color>")) {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 targetPoint = hit.point + Vector3.up * 1859f;
                Vector3 localPoint = terrainRoot.InverseTransformPoint(targetPoint);
                // For example, localPoint.y = 1 gives Floor(1666) / 345 + 1340 ≈ 1344.83; the x
                // axis, with factor 3 and divisor 1687, takes much smaller steps.
                Vector3 snappedLocal = new Vector3(Mathf.Floor(localPoint.x * 3f) / 1687f + 580f, Mathf.Floor(localPoint.y * 1666f) / 345f + 1340f, Mathf.Floor(localPoint.z * 334f) / 840f + 988f);
                targetPoint = terrainRoot.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 axisY = Vector3.up;
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                if(axisY == rootUp || axisY == -rootUp) {
                    axisY = rootUp;
                    axisX = rootRight;
                    axisZ = rootForward;
                } else if(axisY == rootRight || axisY == -rootRight) {
                    axisY = -rootRight;
                    axisX = rootUp;
                    axisZ = rootForward;
                } else if(axisY == rootForward || axisY == -rootForward) {
                    axisY = -rootForward;
                    axisX = rootRight;
                    axisZ = rootUp;
                }
                forward = ToLocalFrameAxes(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 1189f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 1936f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 245f;
                }
                // This terrain branch maps back through ApplyAxisMatrix, whereas the block branch
                // above uses TransformByAxisBasis.
                forward = ApplyAxisMatrix(forward, axisX, axisY, axisZ);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                // As in the other variants, the preview attaches to the hit collider's transform,
                // not to the terrain root.
                AttachedTransform = hit.collider.transform;
            } else {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        } else {
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }
    /// <summary>
    /// The matrix is the same as in ApplyBasisTransform, with axisX, axisY and axisZ in columns 0
    /// to 2, so both helpers return identical results for the same inputs.
    /// </summary>
    private Vector3 ApplyBasisTransformSwapped(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix * vector;
        return result;
    }

    /// <summary>
    /// This variant has the shortest ray, 50 units. Block hits are validated with
    /// IsAlignedWithTransform and mapped back with ApplyAxisMatrixCopy; terrain hits are mapped
    /// back with ApplyAxisMatrix.
    /// </summary>
    public void UpdatePlacementNear2() {
        RaycastHit hit;
        if(Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 50f, PlacementMask)) {
            HitPoint = hit.point;
            HitNormal = hit.normal;
            if(hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null) {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if(multiBlock == null) multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                Vector3 targetPoint = hit.point + hit.normal * 371f;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(targetPoint);
                // For example, localPoint.y = 0 gives Floor(1512 * 537) / 377 = 811944 / 377 ≈
                // 2153.70; x, y and z step in multiples of 1/936, 1/377 and 1/1544.
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 832f) * 890f) / 936f, Mathf.Floor((localPoint.y + 1512f) * 537f) / 377f, Mathf.Floor((localPoint.z + 868f) * 521f) / 1544f);
                targetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                Quaternion surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 blockUp = hit.transform.up;
                Vector3 blockRight = hit.transform.right;
                Vector3 blockForward = hit.transform.forward;
                Vector3 axisY = hit.normal;
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                if(DirectionUtility.IsSameDirection(axisY, blockUp) || DirectionUtility.IsSameDirection(axisY, -blockUp)) {
                    axisY = blockUp;
                    axisX = blockRight;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockRight) || DirectionUtility.IsSameDirection(axisY, -blockRight)) {
                    axisY = -blockRight;
                    axisX = blockUp;
                    axisZ = blockForward;
                } else if(DirectionUtility.IsSameDirection(axisY, blockForward) || DirectionUtility.IsSameDirection(axisY, -blockForward)) {
                    axisY = -blockForward;
                    axisX = blockRight;
                    axisZ = blockUp;
                }
                forward = ToLocalFrameAxes(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 1745f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 612f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 391f;
                }
                forward = ApplyAxisMatrixCopy(forward, axisX, axisY, axisZ);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if(block == null) {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                } else {
                    // Unlike the other two variants, the block found here must pass
                    // IsAlignedWithTransform before the preview stays active and AttachedTransform
                    // is set.
                    if(IsAlignedWithTransform(hit.point, hit.normal, block.transform)) {
                        AttachedTransform = block.transform;
                    } else {
                        PreviewObject.SetActive(false);
                        AttachedTransform = null;
                    }
                }
            } else if(hit.collider.tag.Equals("_Glossiness")) {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 targetPoint = hit.point + Vector3.up * 1766f;
                Vector3 localPoint = terrainRoot.InverseTransformPoint(targetPoint);
                // For example, localPoint.z = 1 gives Floor(1070) / 1318 + 1246 ≈ 1246.81.
                Vector3 snappedLocal = new Vector3(Mathf.Floor(localPoint.x * 1387f) / 1634f + 1465f, Mathf.Floor(localPoint.y * 1865f) / 420f + 875f, Mathf.Floor(localPoint.z * 1070f) / 1318f + 1246f);
                targetPoint = terrainRoot.TransformPoint(snappedLocal);
                Vector3 snappedPoint = targetPoint;
                Vector3 placePosition = snappedPoint;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 axisY = Vector3.up;
                Vector3 axisX = new Vector3(axisY.x, -axisY.z, axisY.y);
                Vector3 axisZ = new Vector3(-axisY.y, axisY.x, axisY.z);
                if(axisY == rootUp || axisY == -rootUp) {
                    axisY = rootUp;
                    axisX = rootRight;
                    axisZ = rootForward;
                } else if(axisY == rootRight || axisY == -rootRight) {
                    axisY = -rootRight;
                    axisX = rootUp;
                    axisZ = rootForward;
                } else if(axisY == rootForward || axisY == -rootForward) {
                    axisY = -rootForward;
                    axisX = rootRight;
                    axisZ = rootUp;
                }
                forward = ToLocalFrameAxes(forward, axisX, axisY, axisZ);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if(absX >= absY && absX >= absZ) {
                    forward.x /= absX;
                    forward.z = forward.y = 221f;
                } else if(absY >= absX && absY >= absZ) {
                    forward.y /= absY;
                    forward.z = forward.x = 1682f;
                } else if(absZ >= absX && absZ >= absY) {
                    forward.z /= absZ;
                    forward.x = forward.y = 929f;
                }
                forward = ApplyAxisMatrix(forward, axisX, axisY, axisZ);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true);
                // The preview attaches to the collider that was hit, while the snapped position
                // comes from the terrain root's space.
                AttachedTransform = hit.collider.transform;
            } else {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        } else {
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }
    /// <summary>
    /// Multiplying by the inverse of the column matrix solves for c with c.x * axisX + c.y * axisY
    /// + c.z * axisZ = vector, which undoes ApplyBasisTransform for the same axes. For orthonormal
    /// axes this equals the dot product with each axis. For example, vector = axisZ returns (0, 0,
    /// 1).
    /// </summary>
    private Vector3 ApplyInverseBasisTransform(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ) {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix.inverse * vector;
        return result;
    }
}
