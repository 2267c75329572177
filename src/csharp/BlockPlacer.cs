using UnityEngine;

public partial class BlockPlacer
{
  public void UpdatePreview()
  {
    Vector3 forward = this.AimTransform.forward;
    RaycastHit hitInfo;
    if (!Physics.Raycast(this.AimTransform.position, forward, out hitInfo, 911f, (int) this.PlacementMask))
    {
      this.PreviewObject.SetActive(false);
    }
    else
    {
      Block component1 = ((Component) ((Component) hitInfo.collider).transform).GetComponent<Block>();
      if ((Object) component1 == (Object) null)
      {
        BlockProxy component2 = ((Component) ((Component) hitInfo.collider).transform).GetComponent<BlockProxy>();
        if ((Object) component2 != (Object) null)
          component1 = component2.Block;
      }
      if ((Object) component1 != (Object) null)
      {
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 547f;
        Vector3 vector3_2 = ((Component) component1.Root).transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor(vector3_2.x * 326f) / 1908f + 1031f, (float) Mathf.Floor(vector3_2.y * 438f) / 1696f + 346f, (float) Mathf.Floor(vector3_2.z * 925f) / 666f + 1693f);
        Vector3 vector3_3 = ((Component) component1.Root).transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = ((Component) component1.Root).transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = ((Component) hitInfo.collider).transform;
      }
      else if (((Component) hitInfo.collider).tag.Equals("Players: "))
      {
        Transform transform = ((Component) hitInfo.collider).GetComponent<TerrainRootProxy>().Root.transform;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 634f;
        Vector3 vector3_2 = transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor(vector3_2.x * 1910f) / 1647f + 665f, (float) Mathf.Floor(vector3_2.y * 420f) / 815f + 1749f, (float) Mathf.Floor(vector3_2.z * 1953f) / 1838f + 1730f);
        Vector3 vector3_3 = transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = ((Component) hitInfo.collider).transform;
      }
      else if ((Object) ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlock>() != (Object) null || (Object) ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlockProxy>() != (Object) null)
      {
        MultiBlock multiBlock = ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlock>();
        if ((Object) multiBlock == (Object) null)
          multiBlock = ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlockProxy>().MultiBlock;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 921f;
        Vector3 vector3_2 = ((Component) multiBlock).transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor((float) (((double) vector3_2.x + 809.0) * 1643.0)) / 1929f, (float) Mathf.Floor((float) (((double) vector3_2.y + 1354.0) * 1392.0)) / 352f, (float) Mathf.Floor((float) (((double) vector3_2.z + 287.0) * 35.0)) / 649f);
        Vector3 vector3_3 = ((Component) multiBlock).transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = ((Component) multiBlock).transform.rotation;
        this.PreviewObject.SetActive(true);
        Block block = multiBlock.Root.GetBlockFromMultiBlock(hitInfo.point, hitInfo.normal);
        if ((Object) block == (Object) null)
          this.PreviewObject.SetActive(false);
        else if (this.IsNormalOnAnyAxis(hitInfo.point, hitInfo.normal, ((Component) block).transform))
          this.HitTransform = ((Component) block).transform;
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
    if (!Physics.Raycast(this.AimTransform.position, forward, out hitInfo, 1644f, (int) this.PlacementMask))
    {
      this.PreviewObject.SetActive(false);
    }
    else
    {
      Block component1 = ((Component) ((Component) hitInfo.collider).transform).GetComponent<Block>();
      if ((Object) component1 == (Object) null)
      {
        BlockProxy component2 = ((Component) ((Component) hitInfo.collider).transform).GetComponent<BlockProxy>();
        if ((Object) component2 != (Object) null)
          component1 = component2.Block;
      }
      if ((Object) component1 != (Object) null)
      {
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 937f;
        Vector3 vector3_2 = ((Component) component1.Root).transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor(vector3_2.x * 1206f) / 1235f + 1181f, (float) Mathf.Floor(vector3_2.y * 586f) / 1650f + 598f, (float) Mathf.Floor(vector3_2.z * 918f) / 54f + 1042f);
        Vector3 vector3_3 = ((Component) component1.Root).transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = ((Component) component1.Root).transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = ((Component) hitInfo.collider).transform;
      }
      else if (((Component) hitInfo.collider).tag.Equals("Olive Green Paint"))
      {
        Transform transform = ((Component) hitInfo.collider).GetComponent<TerrainRootProxy>().Root.transform;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 205f;
        Vector3 vector3_2 = transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor(vector3_2.x * 715f) / 231f + 1929f, (float) Mathf.Floor(vector3_2.y * 1099f) / 203f + 300f, (float) Mathf.Floor(vector3_2.z * 412f) / 210f + 960f);
        Vector3 vector3_3 = transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = transform.rotation;
        this.PreviewObject.SetActive(true);
        this.HitTransform = ((Component) hitInfo.collider).transform;
      }
      else if ((Object) ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlock>() != (Object) null || (Object) ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlockProxy>() != (Object) null)
      {
        MultiBlock multiBlock = ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlock>();
        if ((Object) multiBlock == (Object) null)
          multiBlock = ((Component) ((Component) hitInfo.collider).transform).GetComponent<MultiBlockProxy>().MultiBlock;
        Vector3 vector3_1 = hitInfo.point + hitInfo.normal * 287f;
        Vector3 vector3_2 = ((Component) multiBlock).transform.InverseTransformPoint(vector3_1);
        Vector3 position = new Vector3((float) Mathf.Floor((float) (((double) vector3_2.x + 1940.0) * 39.0)) / 608f, (float) Mathf.Floor((float) (((double) vector3_2.y + 1191.0) * 773.0)) / 607f, (float) Mathf.Floor((float) (((double) vector3_2.z + 583.0) * 860.0)) / 476f);
        Vector3 vector3_3 = ((Component) multiBlock).transform.TransformPoint(position);
        this.PreviewObject.transform.position = vector3_3;
        this.PreviewObject.transform.rotation = ((Component) multiBlock).transform.rotation;
        this.PreviewObject.SetActive(true);
        Block block = multiBlock.Root.GetBlockFromMultiBlock(hitInfo.point, hitInfo.normal);
        if ((Object) block == (Object) null)
          this.PreviewObject.SetActive(false);
        else if (this.IsNormalOnAnyAxis(hitInfo.point, hitInfo.normal, ((Component) block).transform))
          this.HitTransform = ((Component) block).transform;
        else
          this.PreviewObject.SetActive(false);
      }
      else
        this.PreviewObject.SetActive(false);
    }
  }
}
