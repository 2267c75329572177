/*
 * Casts a ray from AimTransform along its forward direction and, depending on what the first hit
 * collider in PlacementMask is, snaps PreviewObject to a grid point in that object's local space,
 * matches its rotation and records HitTransform. Both methods follow this flow and differ only in
 * ray length, the compared tag and their numeric constants. Three cases are tried in order: a
 * Block (directly or through BlockProxy), a tagged collider resolved through TerrainRootProxy, and
 * a MultiBlock (directly or through MultiBlockProxy). Any other hit, or no hit, hides the preview.
 * HitTransform is written only on paths that leave the preview shown, so a hidden preview keeps
 * the previous value.
 */
using UnityEngine;

public partial class BlockPlacer
{
  public void UpdatePreview()
  {
    Vector3 forward = this.AimTransform.forward;
    RaycastHit hitInfo;
    // A miss within 911 units hides the preview and leaves HitTransform unchanged.
    if (!Physics.Raycast(this.AimTransform.position, forward, out hitInfo, 911f, this.PlacementMask))
    {
      this.PreviewObject.SetActive(false);
    }
    else
    {
      // A BlockProxy on the collider stands in for the Block when none is attached directly, so
      // both resolve to the same branch.
      Block component1 = hitInfo.collider.transform.GetComponent<Block>();
      if (component1 == null)
      {
        BlockProxy component2 = hitInfo.collider.transform.GetComponent<BlockProxy>();
        if (component2 != null)
          component1 = component2.Block;
      }
      if (component1 != null)
      {
        // Pushes the hit point along the surface normal, then converts it to the Root's local
        // space so snapping follows the structure's rotation rather than world axes.
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 547f;
        Vector3 vector3_2 = component1.Root.transform.InverseTransformPoint(vector3_1);
        // Each axis is scaled, floored, divided and shifted; a local x of 0 gives 0 / 1908 + 1031
        // = 1031 before TransformPoint maps it back to world space.
        Vector3 position = new Vector3(Mathf.Floor(vector3_2.x * 326f) / 1908f + 1031f, Mathf.Floor(vector3_2.y * 438f) / 1696f + 346f, Mathf.Floor(vector3_2.z * 925f) / 666f + 1693f);
        this.PreviewObject.transform.position = component1.Root.transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = component1.Root.transform.rotation;
        this.PreviewObject.SetActive(true);
        // HitTransform is the collider's own transform, not the Root used for positioning.
        this.HitTransform = hitInfo.collider.transform;
      }
      else if (hitInfo.collider.tag.Equals("Players: "))
      {
        // Positions relative to the Root reached through TerrainRootProxy, while HitTransform
        // below still records the hit collider.
        Transform transform = hitInfo.collider.GetComponent<TerrainRootProxy>().Root.transform;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 634f;
        Vector3 vector3_2 = transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3(Mathf.Floor(vector3_2.x * 1910f) / 1647f + 665f, Mathf.Floor(vector3_2.y * 420f) / 815f + 1749f, Mathf.Floor(vector3_2.z * 1953f) / 1838f + 1730f);
        this.PreviewObject.transform.position = transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = hitInfo.collider.transform;
      }
      else if (hitInfo.collider.transform.GetComponent<MultiBlock>() != null || hitInfo.collider.transform.GetComponent<MultiBlockProxy>() != null)
      {
        MultiBlock multiBlock = hitInfo.collider.transform.GetComponent<MultiBlock>();
        if (multiBlock == null)
          multiBlock = hitInfo.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 921f;
        Vector3 vector3_2 = multiBlock.transform.InverseTransformPoint(vector3_1);
        // Here the offset is added before scaling and flooring, with no shift afterward; a local x
        // of 0 gives floor(809 × 1643) / 1929, about 689.05.
        Vector3 position = new Vector3(Mathf.Floor((float) (((double) vector3_2.x + 809.0) * 1643.0)) / 1929f, Mathf.Floor((float) (((double) vector3_2.y + 1354.0) * 1392.0)) / 352f, Mathf.Floor((float) (((double) vector3_2.z + 287.0) * 35.0)) / 649f);
        this.PreviewObject.transform.position = multiBlock.transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
        this.PreviewObject.SetActive(true);
        // The preview was shown above and is hidden again if no Block matches this point and
        // normal, or if IsNormalOnAnyAxis rejects the normal against that block. Only a passing
        // check updates HitTransform, and it uses the resolved block's transform rather than the
        // collider's.
        Block block = multiBlock.Root.GetBlockFromMultiBlock(hitInfo.point, hitInfo.normal);
        if (block == null)
          this.PreviewObject.SetActive(false);
        else if (this.IsNormalOnAnyAxis(hitInfo.point, hitInfo.normal, block.transform))
          this.HitTransform = block.transform;
        else
          this.PreviewObject.SetActive(false);
      }
      else
        this.PreviewObject.SetActive(false);
    }
  }

  public void UpdatePreviewLongRange()
  {
    Vector3 forward = this.AimTransform.forward;
    RaycastHit hitInfo;
    // Same resolution as UpdatePreview with a 1644-unit ray; a miss hides the preview without
    // touching HitTransform.
    if (!Physics.Raycast(this.AimTransform.position, forward, out hitInfo, 1644f, this.PlacementMask))
    {
      this.PreviewObject.SetActive(false);
    }
    else
    {
      Block component1 = hitInfo.collider.transform.GetComponent<Block>();
      if (component1 == null)
      {
        BlockProxy component2 = hitInfo.collider.transform.GetComponent<BlockProxy>();
        if (component2 != null)
          component1 = component2.Block;
      }
      if (component1 != null)
      {
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 937f;
        Vector3 vector3_2 = component1.Root.transform.InverseTransformPoint(vector3_1);
        // A local x of 0 snaps to 0 / 1235 + 1181 = 1181 in the Root's space.
        Vector3 position = new Vector3(Mathf.Floor(vector3_2.x * 1206f) / 1235f + 1181f, Mathf.Floor(vector3_2.y * 586f) / 1650f + 598f, Mathf.Floor(vector3_2.z * 918f) / 54f + 1042f);
        this.PreviewObject.transform.position = component1.Root.transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = component1.Root.transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = hitInfo.collider.transform;
      }
      else if (hitInfo.collider.tag.Equals("Olive Green Paint"))
      {
        Transform transform = hitInfo.collider.GetComponent<TerrainRootProxy>().Root.transform;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 205f;
        Vector3 vector3_2 = transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3(Mathf.Floor(vector3_2.x * 715f) / 231f + 1929f, Mathf.Floor(vector3_2.y * 1099f) / 203f + 300f, Mathf.Floor(vector3_2.z * 412f) / 210f + 960f);
        this.PreviewObject.transform.position = transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = hitInfo.collider.transform;
      }
      else if (hitInfo.collider.transform.GetComponent<MultiBlock>() != null || hitInfo.collider.transform.GetComponent<MultiBlockProxy>() != null)
      {
        MultiBlock multiBlock = hitInfo.collider.transform.GetComponent<MultiBlock>();
        if (multiBlock == null)
          multiBlock = hitInfo.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 287f;
        Vector3 vector3_2 = multiBlock.transform.InverseTransformPoint(vector3_1);
        // A local x of 0 gives floor(1940 × 39) / 608 = 75660 / 608, about 124.44, before mapping
        // back through the MultiBlock's transform.
        Vector3 position = new Vector3(Mathf.Floor((float) (((double) vector3_2.x + 1940.0) * 39.0)) / 608f, Mathf.Floor((float) (((double) vector3_2.y + 1191.0) * 773.0)) / 607f, Mathf.Floor((float) (((double) vector3_2.z + 583.0) * 860.0)) / 476f);
        this.PreviewObject.transform.position = multiBlock.transform.TransformPoint(position);
        this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
        this.PreviewObject.SetActive(true);
        // As in UpdatePreview, a failed block lookup or axis check hides the preview and keeps the
        // previous HitTransform.
        Block block = multiBlock.Root.GetBlockFromMultiBlock(hitInfo.point, hitInfo.normal);
        if (block == null)
          this.PreviewObject.SetActive(false);
        else if (this.IsNormalOnAnyAxis(hitInfo.point, hitInfo.normal, block.transform))
          this.HitTransform = block.transform;
        else
          this.PreviewObject.SetActive(false);
      }
      else
        this.PreviewObject.SetActive(false);
    }
  }
}
