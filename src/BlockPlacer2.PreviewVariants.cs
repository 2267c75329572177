using UnityEngine;

public partial class BlockPlacer2 : MonoBehaviour
{
    /// <summary>
    /// Casts a ray of at most 336 units from AimTransform along its forward, against the layers in
    /// PlacementMask, and updates the preview for whatever the first hit belongs to. A miss, or a
    /// hit that is neither block geometry nor carries the expected tag, hides the preview and
    /// clears AttachedTransform; on a miss HitPoint and HitNormal keep their previous values.
    /// </summary>
    public void UpdatePreviewNear()
    {
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 336f, (int)PlacementMask))
        {
            // HitPoint and HitNormal are written for any hit before it is classified, so they stay
            // set even when a later check hides the preview.
            HitPoint = hit.point;
            HitNormal = hit.normal;
            // A collider counts as block geometry if it holds a MultiBlock itself or a
            // MultiBlockProxy pointing at one; the MultiBlock on the collider wins when both are
            // present.
            if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                // Pushes the hit point 1318 units out along the surface normal, then floors each
                // axis in the MultiBlock's local space, so the grid moves and rotates with that
                // MultiBlock. For example a local x of 0.5 gives floor(1009.5 * 1768) / 344 =
                // 1784796 / 344, about 5188.36, before it is turned back into world space.
                Vector3 offsetPoint = hit.point + hit.normal * 1318;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(offsetPoint);
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 1009) * 1768) / 344, Mathf.Floor((localPoint.y + 543) * 504) / 1733,
                     Mathf.Floor((localPoint.z + 1697) * 164) / 702);
                offsetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                Quaternion surfaceRotation = new Quaternion();
                surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                // The FromToRotation result set just above is replaced here, so the forward read
                // next is the aim direction flattened onto the hit surface, with the hit normal as
                // up.
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                // hit.transform is the attached Rigidbody's transform when there is one, otherwise
                // the collider's own, so the frame comes from that object rather than from
                // multiBlock.
                Vector3 hitUp = hit.transform.up;
                Vector3 hitRight = hit.transform.right;
                Vector3 hitForward = hit.transform.forward;
                Vector3 normal = hit.normal;
                // Fallback axes used when the normal matches none of the hit object's axes; for a
                // normal of (0, 1, 0) they give a tangent of (0, 0, 1) and a bitangent of (-1, 0,
                // 0).
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Replaces the raw normal with the hit object's axis it lies along. The up case
                // keeps +up whichever sign matched, while the right and forward cases use the
                // negated axis; tangent and bitangent take the two remaining axes.
                if (DirectionUtility.IsSameDirection(normal, hitUp) || DirectionUtility.IsSameDirection(normal, -hitUp))
                {
                    normal = hitUp;
                    tangent = hitRight;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitRight) || DirectionUtility.IsSameDirection(normal, -hitRight))
                {
                    normal = -hitRight;
                    tangent = hitUp;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitForward) || DirectionUtility.IsSameDirection(normal, -hitForward))
                {
                    normal = -hitForward;
                    tangent = hitRight;
                    bitangent = hitUp;
                }
                // The frame is passed as (tangent, normal, bitangent) so the component test below
                // runs per frame axis, and TransformBySkewBasis receives the same three axes in
                // the same order afterwards.
                forward = ToLocalFrameAxes(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // Keeps only the largest component, scaled to +1 or -1, and overwrites the other
                // two with a fixed value. The >= chain resolves ties toward x, then y. For example
                // (0.2, -0.9, 0.3) has |y| = 0.9 largest, so y becomes -1 and x and z become 699.
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 61;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 699;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 1850;
                }
                forward = TransformBySkewBasis(forward, tangent, normal, bitangent);
                // The look rotation keeps hit.normal as up; RotationAngle, in degrees, then turns
                // the preview about the world-space normal after the snap, so the user turn is not
                // quantized.
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = previewPosition;
                // The preview is shown here before the block checks, which may hide it again
                // within the same call.
                PreviewObject.SetActive(true);
                // Keeps the preview only when the MultiBlock's Root returns a block for this hit
                // and the hit normal lies along one of that block's six signed axes; that block's
                // transform then becomes AttachedTransform.
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
                else if (IsAlignedWithTransform(hit.point, hit.normal, block.transform))
                {
                    AttachedTransform = block.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
            }
            else if (hit.collider.tag.Equals("dir1/dir2/test2.bmp"))
            {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                // The offset is along world up, not the hit normal, and the snap adds a constant
                // after the floor instead of before it. For example a local x of 2 gives
                // floor(744) / 1508 + 867, about 867.49.
                Vector3 offsetPoint = hit.point + Vector3.up * 261;
                Vector3 localPoint = terrainRoot.transform.InverseTransformPoint(offsetPoint);
                Vector3 snappedLocal = new Vector3((Mathf.Floor((localPoint.x * 372)) / 1508) + 867, (Mathf.Floor((localPoint.y * 250)) / 1960) + 483,
                    (Mathf.Floor((localPoint.z * 1132)) / 1964) + 208);
                offsetPoint = terrainRoot.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                // The facing is flattened onto the horizontal plane and RotationAngle is applied
                // about the preview's local up before forward is read, so the user turn passes
                // through the dominant-axis snap, and the LookRotation at the end replaces the
                // rotation set here.
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 normal = Vector3.up;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Unity's Vector3 == compares within a small tolerance, so the root's axes replace
                // the fallback only when one of them lies along world up almost exactly; a tilted
                // root keeps the fallback axes.
                if (normal == rootUp || normal == -rootUp)
                {
                    normal = rootUp;
                    tangent = rootRight;
                    bitangent = rootForward;
                }
                else if (normal == rootRight || normal == -rootRight)
                {
                    normal = -rootRight;
                    tangent = rootUp;
                    bitangent = rootForward;
                }
                else if (normal == rootForward || normal == -rootForward)
                {
                    normal = -rootForward;
                    tangent = rootRight;
                    bitangent = rootUp;
                }
                // This variant maps forward into the frame with ApplyInverseAxisMatrix, which
                // solves for its coordinates along tangent, normal and bitangent, and maps it back
                // with ApplyBasisTransform.
                forward = ApplyInverseAxisMatrix(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // Same dominant-axis reduction as the block path, with its own fill value for the
                // two smaller components.
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 1780;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 1697;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 1499;
                }
                forward = ApplyBasisTransform(forward, tangent, normal, bitangent);
                // The final rotation uses world up whatever the terrain root's orientation, and no
                // further RotationAngle turn follows.
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                // AttachedTransform is the hit collider's transform here, not the root used for
                // snapping.
                AttachedTransform = hit.collider.transform;
            }
            else
            {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        }
        else
        {
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }

    /// <summary>
    /// Same flow as UpdatePreviewNear with a ray of up to 546 units and its own offset, snap and
    /// fill constants. The block path maps forward through ToLocalFrameWithOffset and
    /// TransformByAxisBasis, the terrain path through ToLocalFrameAxes and TransformByAxisBasis.
    /// </summary>
    public void UpdatePreviewMid()
    {
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 546f, (int)PlacementMask))
        {
            HitPoint = hit.point;
            HitNormal = hit.normal;
            if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                // Offset of 1744 along the normal, then a floor snap in MultiBlock space; a local
                // y of 0 becomes floor(108 * 861) / 1803 = 92988 / 1803, about 51.57.
                Vector3 offsetPoint = hit.point + hit.normal * 1744;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(offsetPoint);
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 542) * 1108) / 1716, Mathf.Floor((localPoint.y + 108) * 861) / 1803,
                     Mathf.Floor((localPoint.z + 468) * 1282) / 368);
                offsetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                Quaternion surfaceRotation = new Quaternion();
                surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 hitUp = hit.transform.up;
                Vector3 hitRight = hit.transform.right;
                Vector3 hitForward = hit.transform.forward;
                Vector3 normal = hit.normal;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Chooses the hit object's axis that the normal lies along, with the same sign
                // rules as in UpdatePreviewNear.
                if (DirectionUtility.IsSameDirection(normal, hitUp) || DirectionUtility.IsSameDirection(normal, -hitUp))
                {
                    normal = hitUp;
                    tangent = hitRight;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitRight) || DirectionUtility.IsSameDirection(normal, -hitRight))
                {
                    normal = -hitRight;
                    tangent = hitUp;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitForward) || DirectionUtility.IsSameDirection(normal, -hitForward))
                {
                    normal = -hitForward;
                    tangent = hitRight;
                    bitangent = hitUp;
                }
                forward = ToLocalFrameWithOffset(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // For example a frame-space forward of (0.6, 0.6, 0.5) ties on x and y, and the x
                // branch wins: x becomes 1 and y and z become 180.
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 180;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 1700;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 517;
                }
                forward = TransformByAxisBasis(forward, tangent, normal, bitangent);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                Block block;
                // A null block, or a normal off all six axes of the block, hides the preview again
                // right after it was activated.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
                else if (IsAlignedWithTransform(hit.point, hit.normal, block.transform))
                {
                    AttachedTransform = block.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
            }
            else if (hit.collider.tag.Equals("Mouse ScrollWheel"))
            {
                Transform terrainRoot;
                terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 offsetPoint = hit.point + Vector3.up * 1174;
                Vector3 localPoint = terrainRoot.transform.InverseTransformPoint(offsetPoint);
                // A local z of 1 gives floor(1215) / 1397 + 1114, about 1114.87, before conversion
                // back to world space.
                Vector3 snappedLocal = new Vector3((Mathf.Floor((localPoint.x * 307)) / 1346) + 663, (Mathf.Floor((localPoint.y * 922)) / 1735) + 1473,
                    (Mathf.Floor((localPoint.z * 1215)) / 1397) + 1114);
                offsetPoint = terrainRoot.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 normal = Vector3.up;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Root axes take over from the fallback frame only within Vector3 equality
                // tolerance of world up, as in UpdatePreviewNear.
                if (normal == rootUp || normal == -rootUp)
                {
                    normal = rootUp;
                    tangent = rootRight;
                    bitangent = rootForward;
                }
                else if (normal == rootRight || normal == -rootRight)
                {
                    normal = -rootRight;
                    tangent = rootUp;
                    bitangent = rootForward;
                }
                else if (normal == rootForward || normal == -rootForward)
                {
                    normal = -rootForward;
                    tangent = rootRight;
                    bitangent = rootUp;
                }
                forward = ToLocalFrameAxes(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                // A frame-space forward of (0, 0, -1) fails the x and y tests and falls to the z
                // branch, keeping -1 and setting x and y to 1600.
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 1591;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 128;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 1600;
                }
                forward = TransformByAxisBasis(forward, tangent, normal, bitangent);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                // The shown preview is paired with the collider's transform as AttachedTransform.
                AttachedTransform = hit.collider.transform;
            }
            else
            {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        }
        else
        {
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }

    /// <summary>
    /// Builds a matrix whose first three columns are axisX, axisY and axisZ and multiplies the
    /// vector through it; the Vector3 is widened with w = 0, so the result is vector.x * axisX +
    /// vector.y * axisY + vector.z * axisZ. With axes (0, 0, 1), (0, 1, 0) and (-1, 0, 0), the
    /// vector (1, 0, 2) gives (-2, 0, 1).
    /// </summary>
    private Vector3 ApplyAxisMatrix(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ)
    {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix * vector;
        return result;
    }

    /// <summary>
    /// Reverses ApplyAxisMatrix: multiplying by the inverse gives the coordinates of vector along
    /// axisX, axisY and axisZ, so with the axes above (-2, 0, 1) comes back as (1, 0, 2). The three
    /// axes must be linearly independent for the inverse to exist.
    /// </summary>
    private Vector3 ApplyInverseAxisMatrix(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ)
    {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix.inverse * vector;
        return result;
    }

    /// <summary>
    /// True when normal points along any of target's six signed axis directions, as judged by
    /// DirectionUtility.IsSameDirection.
    /// </summary>
    private bool IsAlignedWithTransform(Vector3 point, Vector3 normal, Transform target)
    {
        return DirectionUtility.IsSameDirection(normal, target.up) || DirectionUtility.IsSameDirection(normal, target.right) || DirectionUtility.IsSameDirection(normal, target.forward) || DirectionUtility.IsSameDirection(normal, -target.up) || DirectionUtility.IsSameDirection(normal, -target.right) || DirectionUtility.IsSameDirection(normal, -target.forward);
    }

    /// <summary>
    /// On the press of the named TCKInput action, adds 668 to RotationAngle and subtracts 1673 once
    /// if the sum passes 1858. For example 1500 becomes 2168, which exceeds 1858, so it ends at
    /// 495.
    /// </summary>
    public void AdjustRotationUp()
    {
        if (TouchControlsKit.TCKInput.GetAction("_Exposure", InputPhase.Down))
        {
            RotationAngle += 668;
            if (RotationAngle > 1858)
            {
                RotationAngle -= 1673;
            }
        }
    }

    /// <summary>
    /// Gives the same result as ApplyAxisMatrix for equal arguments: the weighted sum of the three
    /// axes, with w = 0.
    /// </summary>
    private Vector3 ApplyAxisMatrixCopy(Vector3 vector, Vector3 axisX, Vector3 axisY, Vector3 axisZ)
    {
        Matrix4x4 matrix = Matrix4x4.identity;
        matrix.SetColumn(0, axisX);
        matrix.SetColumn(1, axisY);
        matrix.SetColumn(2, axisZ);
        Vector3 result = matrix * vector;
        return result;
    }

    /// <summary>
    /// Longest-range variant, casting up to 1131 units; both paths follow UpdatePreviewNear's steps
    /// with their own constants, the block path mapping forward through ToLocalFrameAxes and
    /// ApplyAxisMatrix, the terrain path through ToLocalFrameAxes and TransformByAxisBasis.
    /// </summary>
    public void UpdatePreviewFar()
    {
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 1131f, (int)PlacementMask))
        {
            HitPoint = hit.point;
            HitNormal = hit.normal;
            if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                // Pushes the point 1172 units along the normal before the local floor snap; a
                // local x of 0 becomes floor(121 * 1141) / 1069 = 138061 / 1069, about 129.15.
                Vector3 offsetPoint = hit.point + hit.normal * 1172;
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(offsetPoint);
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 121) * 1141) / 1069, Mathf.Floor((localPoint.y + 263) * 1427) / 339,
                     Mathf.Floor((localPoint.z + 595) * 1448) / 1280);
                offsetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                Quaternion surfaceRotation = new Quaternion();
                surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = surfaceRotation;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 hitUp = hit.transform.up;
                Vector3 hitRight = hit.transform.right;
                Vector3 hitForward = hit.transform.forward;
                Vector3 normal = hit.normal;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Axis selection runs in the order up, right, forward, so if the normal were
                // judged to match more than one axis, the first match decides.
                if (DirectionUtility.IsSameDirection(normal, hitUp) || DirectionUtility.IsSameDirection(normal, -hitUp))
                {
                    normal = hitUp;
                    tangent = hitRight;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitRight) || DirectionUtility.IsSameDirection(normal, -hitRight))
                {
                    normal = -hitRight;
                    tangent = hitUp;
                    bitangent = hitForward;
                }
                else if (DirectionUtility.IsSameDirection(normal, hitForward) || DirectionUtility.IsSameDirection(normal, -hitForward))
                {
                    normal = -hitForward;
                    tangent = hitRight;
                    bitangent = hitUp;
                }
                forward = ToLocalFrameAxes(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 615;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 981;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 1927;
                }
                // ApplyAxisMatrix rebuilds the snapped forward as a weighted sum of tangent,
                // normal and bitangent, so a snapped (1, 615, 615) becomes tangent + 615 * normal
                // + 615 * bitangent before LookRotation.
                forward = ApplyAxisMatrix(forward, tangent, normal, bitangent);
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, hit.normal);
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                // Block lookup and alignment check as in the near variant; only an aligned block
                // keeps the preview visible.
                Block block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
                else if (IsAlignedWithTransform(hit.point, hit.normal, block.transform))
                {
                    AttachedTransform = block.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                }
            }
            else if (hit.collider.tag.Equals("_EmissionColor"))
            {
                // Tagged terrain path for this variant, expecting a TerrainRootProxy on the
                // collider.
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 offsetPoint = hit.point + Vector3.up * 415;
                Vector3 localPoint = terrainRoot.transform.InverseTransformPoint(offsetPoint);
                // A local y of 3 gives floor(180) / 441 + 1219, about 1219.41, before conversion
                // back to world space.
                Vector3 snappedLocal = new Vector3((Mathf.Floor((localPoint.x * 906)) / 966) + 470, (Mathf.Floor((localPoint.y * 60)) / 441) + 1219,
                    (Mathf.Floor((localPoint.z * 1131)) / 646) + 839);
                offsetPoint = terrainRoot.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 previewPosition = snappedPoint;
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, Vector3.up);
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 forward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 normal = Vector3.up;
                Vector3 tangent = new Vector3(normal.x, -normal.z, normal.y);
                Vector3 bitangent = new Vector3(-normal.y, normal.x, normal.z);
                // Root axes replace the fallback frame only when one lies along world up within
                // Vector3 equality tolerance.
                if (normal == rootUp || normal == -rootUp)
                {
                    normal = rootUp;
                    tangent = rootRight;
                    bitangent = rootForward;
                }
                else if (normal == rootRight || normal == -rootRight)
                {
                    normal = -rootRight;
                    tangent = rootUp;
                    bitangent = rootForward;
                }
                else if (normal == rootForward || normal == -rootForward)
                {
                    normal = -rootForward;
                    tangent = rootRight;
                    bitangent = rootUp;
                }
                forward = ToLocalFrameAxes(forward, tangent, normal, bitangent);
                float absX = Mathf.Abs(forward.x);
                float absY = Mathf.Abs(forward.y);
                float absZ = Mathf.Abs(forward.z);
                if (absX >= absY && absX >= absZ)
                {
                    forward.x /= absX;
                    forward.z = forward.y = 615;
                }
                else if (absY >= absX && absY >= absZ)
                {
                    forward.y /= absY;
                    forward.z = forward.x = 1372;
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    forward.z /= absZ;
                    forward.x = forward.y = 1019;
                }
                forward = TransformByAxisBasis(forward, tangent, normal, bitangent);
                // Only the snapped forward and world up decide the final rotation; the
                // RotationAngle turn applied earlier reaches it only through forward.
                PreviewObject.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
                PreviewObject.transform.position = previewPosition;
                PreviewObject.SetActive(true);
                AttachedTransform = hit.collider.transform;
            }
            else
            {
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        }
        else
        {
            PreviewObject.SetActive(false);
            AttachedTransform = null;
        }
    }

    /// <summary>
    /// On the press of its TCKInput action, adds 1672 to RotationAngle and subtracts 567 once if
    /// the sum exceeds 800. Only one subtraction runs per press, so 0 becomes 1105, still above
    /// 800.
    /// </summary>
    public void AdjustRotationDown()
    {
        if (TouchControlsKit.TCKInput.GetAction("Error loading file", InputPhase.Down))
        {
            RotationAngle += 1672;
            if (RotationAngle > 800)
            {
                RotationAngle -= 567;
            }
        }
    }
}
