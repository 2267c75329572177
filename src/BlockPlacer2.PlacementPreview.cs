/*
 * Casts a ray up to 8 units along AimTransform and, depending on what it hits, places, orients and
 * shows PreviewObject, recording in AttachedTransform what a placed block would attach to. Hits on
 * a MultiBlock, either directly or through a MultiBlockProxy, snap to a half-unit grid in the
 * multiblock's space, snap the facing to an axis of the hit face and then apply RotationAngle.
 * Terrain-tagged hits snap to half-unit cell centres in the terrain root's space and keep the
 * preview upright. Other hits and misses hide the preview and clear AttachedTransform, while
 * HitPoint and HitNormal keep the last ray hit.
 */
using UnityEngine;

public partial class BlockPlacer2 : MonoBehaviour {
    public Transform AimTransform;
    public LayerMask PlacementMask;
    public float RotationAngle;
    public Vector3 HitPoint;
    public Vector3 HitNormal;
    public GameObject PreviewObject;
    public Transform AttachedTransform;

    public void UpdatePlacementPreview() { 
        RaycastHit hit;
        // Only colliders on PlacementMask within 8 units count as a target.
        if(Physics.Raycast(AimTransform.position, AimTransform.forward, out hit, 8f, PlacementMask)) {
            HitPoint = hit.point;
            HitNormal = hit.normal; 
            // The collider carries either the MultiBlock itself or a proxy pointing at one, and
            // the next lines resolve both cases to the same multiblock.
            if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null) { 
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if(multiBlock == null) {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                // Moving 0.05 along the normal puts the point just outside the face, so snapping
                // lands in the cell in front of the face rather than inside the hit block.
                Vector3 offsetPoint = hit.point + hit.normal * 0.05f; 
                Vector3 localPoint = multiBlock.transform.InverseTransformPoint(offsetPoint);
                // Floor((v + 0.25) * 2) / 2 rounds to the nearest multiple of 0.5, e.g. 0.7 gives
                // Floor(1.9) / 2 = 0.5 and 0.8 gives Floor(2.1) / 2 = 1.0.
                Vector3 snappedLocal = new Vector3(Mathf.Floor((localPoint.x + 0.25f) * 2) / 2, Mathf.Floor((localPoint.y + 0.25f) * 2) / 2, Mathf.Floor((localPoint.z + 0.25f) * 2) / 2);
                offsetPoint = multiBlock.transform.TransformPoint(snappedLocal);
                Vector3 snappedPoint = offsetPoint;
                Vector3 placePosition = snappedPoint;
                Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                PreviewObject.transform.rotation = normalRotation;
                // Projecting the aim onto the face plane makes the preview face along the surface,
                // with the face normal as its up direction.
                Vector3 projectedForward = Vector3.ProjectOnPlane(AimTransform.forward, hit.normal);
                PreviewObject.transform.rotation = Quaternion.LookRotation(projectedForward, hit.normal);
                Vector3 previewForward = PreviewObject.transform.forward;
                Vector3 hitUp = hit.transform.up;
                Vector3 hitRight = hit.transform.right;
                Vector3 hitForward = hit.transform.forward;
                Vector3 faceNormal = hit.normal;
                // These permuted-normal axes are used only if the normal matches none of the hit
                // transform's axes.
                Vector3 faceTangent = new Vector3(faceNormal.x, -faceNormal.z, faceNormal.y);
                Vector3 faceBitangent = new Vector3(-faceNormal.y, faceNormal.x, faceNormal.z);
                // When the normal is parallel to an axis of the hit object's transform, in either
                // sign, the basis switches to that transform's axes, so snapping follows the hit
                // object's rotation.
                if(DirectionUtility.IsSameDirection(faceNormal, hitUp) || DirectionUtility.IsSameDirection(faceNormal, -hitUp)) {
                    faceNormal = hitUp;
                    faceTangent = hitRight;
                    faceBitangent = hitForward;
                } else if(DirectionUtility.IsSameDirection(faceNormal, hitRight) || DirectionUtility.IsSameDirection(faceNormal, -hitRight)) {
                    faceNormal = -hitRight;
                    faceTangent = hitUp;
                    faceBitangent = hitForward;
                } else if(DirectionUtility.IsSameDirection(faceNormal, hitForward) || DirectionUtility.IsSameDirection(faceNormal, -hitForward)) {
                    faceNormal = -hitForward;
                    faceTangent = hitRight;
                    faceBitangent = hitUp;
                } 
                // The forward is passed through ToLocalFrameAxes with the face basis, snapped, and
                // then passed through TransformByAxisBasis with the same basis.
                previewForward = ToLocalFrameAxes(previewForward, faceTangent, faceNormal, faceBitangent);
                float absX = Mathf.Abs(previewForward.x);
                float absY = Mathf.Abs(previewForward.y);
                float absZ = Mathf.Abs(previewForward.z);
                // Only the largest component is kept, set to ±1, and ties go to x, then y, then z,
                // e.g. (0.3, -0.8, 0.5) becomes (0, -1, 0).
                if(absX >= absY &&
                   absX >= absZ) { 
                    previewForward.x /= absX;
                    previewForward.z = previewForward.y = 0;
                } else if(absY >= absX &&
                          absY >= absZ) {
                    previewForward.y /= absY;
                    previewForward.z = previewForward.x = 0;
                } else if (absZ >= absX &&
                        absZ >= absY) {
                    previewForward.z /= absZ;
                    previewForward.x = previewForward.y = 0;
                }
                previewForward = TransformByAxisBasis(previewForward, faceTangent, faceNormal, faceBitangent);
                PreviewObject.transform.rotation = Quaternion.LookRotation(previewForward, hit.normal);
                // RotationAngle is applied in world space about the normal after snapping, so it
                // turns the already snapped facing.
                PreviewObject.transform.Rotate(hit.normal, RotationAngle, Space.World);
                PreviewObject.transform.position = placePosition;
                PreviewObject.SetActive(true); 
                // The root multiblock chooses the block that the hit belongs to, and a null result
                // hides the preview.
                Block targetBlock =  multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal); 
                if (targetBlock == null) { 
                    PreviewObject.SetActive(false);
                    AttachedTransform = null;
                } else { 
                    // The preview stays visible only if IsAlignedWithTransform accepts the hit for
                    // the target block.
                    if (IsAlignedWithTransform(hit.point, hit.normal, targetBlock.transform)) { 
                        AttachedTransform = targetBlock.transform;
                    } else {
                        PreviewObject.SetActive(false);
                        AttachedTransform = null;
                    }
                }
            } else if (hit.collider.tag.Equals("Terrain")) {
                // Terrain colliders must carry a TerrainRootProxy, and snapping uses its root's
                // transform.
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform; 
                // The offset here is straight up in world space rather than along the hit normal.
                Vector3 terrainPoint = hit.point + Vector3.up * 0.05f; 
                Vector3 localTerrainPoint = terrainRoot.transform.InverseTransformPoint(terrainPoint);
                // Floor(v * 2) / 2 + 0.25 gives the centre of the half-unit cell, e.g. 1.3 gives
                // Floor(2.6) / 2 + 0.25 = 1.25.
                Vector3 snappedTerrainLocal = new Vector3(Mathf.Floor(localTerrainPoint.x * 2) / 2 + 0.25f, Mathf.Floor(localTerrainPoint.y * 2) / 2 + 0.25f, Mathf.Floor(localTerrainPoint.z * 2) / 2 + 0.25f);
                terrainPoint = terrainRoot.transform.TransformPoint(snappedTerrainLocal);
                Vector3 snappedTerrainPoint = terrainPoint;
                Vector3 terrainPosition = snappedTerrainPoint; 
                Vector3 flatForward = Vector3.ProjectOnPlane(AimTransform.forward, Vector3.up);
                PreviewObject.transform.rotation = Quaternion.LookRotation(flatForward, Vector3.up);
                // Here RotationAngle is applied before snapping, so it changes which axis wins,
                // unlike the multiblock branch.
                PreviewObject.transform.Rotate(Vector3.up, RotationAngle);
                Vector3 terrainForward = PreviewObject.transform.forward;
                Vector3 rootUp = terrainRoot.up;
                Vector3 rootRight = terrainRoot.right;
                Vector3 rootForward = terrainRoot.forward;
                Vector3 upAxis = Vector3.up;
                Vector3 tangentAxis = new Vector3(upAxis.x, -upAxis.z, upAxis.y);
                Vector3 bitangentAxis = new Vector3(-upAxis.y, upAxis.x, upAxis.z);
                // Unlike the multiblock branch, this compares with Vector3 == and its small
                // tolerance instead of DirectionUtility.
                if(upAxis == rootUp || upAxis == -rootUp) {
                   upAxis = rootUp;
                   tangentAxis = rootRight;
                   bitangentAxis = rootForward;
                } else if(upAxis == rootRight || upAxis == -rootRight) {
                   upAxis = -rootRight;
                   tangentAxis = rootUp;
                   bitangentAxis = rootForward;
                } else if(upAxis == rootForward || upAxis == -rootForward) {
                   upAxis = -rootForward;
                   tangentAxis = rootRight;
                   bitangentAxis = rootUp;
                }
                terrainForward = ToLocalFrameAxes(terrainForward, tangentAxis, upAxis, bitangentAxis);
                float terrainAbsX = Mathf.Abs(terrainForward.x);
                float terrainAbsY = Mathf.Abs(terrainForward.y);
                float terrainAbsZ = Mathf.Abs(terrainForward.z);
                if(terrainAbsX >= terrainAbsY &&
                   terrainAbsX >= terrainAbsZ) { 
                    terrainForward.x /= terrainAbsX;
                    terrainForward.z = terrainForward.y = 0;
                } else if(terrainAbsY >= terrainAbsX &&
                          terrainAbsY >= terrainAbsZ) {
                    terrainForward.y /= terrainAbsY;
                    terrainForward.z = terrainForward.x = 0;
                } else if (terrainAbsZ >= terrainAbsX &&
                        terrainAbsZ >= terrainAbsY) {
                    terrainForward.z /= terrainAbsZ;
                    terrainForward.x = terrainForward.y = 0;
                }
                terrainForward = TransformByAxisBasis(terrainForward, tangentAxis, upAxis, bitangentAxis);
                // The up direction stays world up whatever the terrain root's rotation.
                PreviewObject.transform.rotation = Quaternion.LookRotation(terrainForward, Vector3.up);
                PreviewObject.transform.position = terrainPosition; 
                PreviewObject.SetActive(true);
                // The attachment is the hit collider's transform, not the terrain root.
                AttachedTransform = hit.collider.transform; 
            } else {
                // Any hit that is neither a multiblock nor terrain leaves nothing to attach to.
                PreviewObject.SetActive(false);
                AttachedTransform = null;
            }
        } else {
            PreviewObject.SetActive(false);
            AttachedTransform = null; 
        }
    }
}
