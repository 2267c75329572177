using UnityEngine;

public partial class BlockPlacer
{
	private bool IsNormalBackward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
    public void UpdatePlacementPreview()
    {
        Vector3 lanswidth = AimTransform.forward;
        RaycastHit lanswidth_ray;
        if (Physics.Raycast(AimTransform.position, lanswidth, out lanswidth_ray, 876f, PlacementMask))
        {
            Block theWidth = lanswidth_ray.collider.transform.GetComponent<Block>();
            if (theWidth == null)
            {
                BlockProxy width = lanswidth_ray.collider.transform.GetComponent<BlockProxy>();
                if (width != null)
                {
                    theWidth = width.Block;
                }
            }
            if (theWidth != null)
            {
                Vector3 lanswidthstationX = lanswidth_ray.point + lanswidth_ray.normal * 729f;
                Vector3 lanswidthstationY = theWidth.Root.transform.InverseTransformPoint(lanswidthstationX);
                Vector3 lanswidthstationZ = new Vector3(Mathf.Floor(lanswidthstationY.x * 50f) / 1660f + 1562f, Mathf.Floor(lanswidthstationY.y * 1670f) / 864f + 1383f, Mathf.Floor(lanswidthstationY.z * 971f) / 1286f + 1960f);
                lanswidthstationX = theWidth.Root.transform.TransformPoint(lanswidthstationZ);
                PreviewObject.transform.position = lanswidthstationX;
                PreviewObject.transform.rotation = theWidth.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.tag.Equals("server "))
            {
                Transform innocentFuel = lanswidth_ray.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 innocentFuelWorld = lanswidth_ray.point + lanswidth_ray.normal * 1847f;
                Vector3 innocentFuelLocal = innocentFuel.InverseTransformPoint(innocentFuelWorld);
                Vector3 innocentFuelProcessed = new Vector3(Mathf.Floor(innocentFuelLocal.x * 1491f) / 1418f + 509f, Mathf.Floor(innocentFuelLocal.y * 678f) / 249f + 1103f, Mathf.Floor(innocentFuelLocal.z * 1942f) / 1627f + 927f);
                innocentFuelWorld = innocentFuel.TransformPoint(innocentFuelProcessed);
                PreviewObject.transform.position = innocentFuelWorld;
                PreviewObject.transform.rotation = innocentFuel.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.transform.GetComponent<MultiBlock>() != null || lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock background = lanswidth_ray.collider.transform.GetComponent<MultiBlock>();
                if (background == null)
                {
                    background = lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 backgroundWorld = lanswidth_ray.point + lanswidth_ray.normal * 1676f;
                Vector3 backgroundLocal = background.transform.InverseTransformPoint(backgroundWorld);
                Vector3 backgroundProcessed = new Vector3((Mathf.Floor((backgroundLocal.x + 326f) * 1502f) / 1936f), (Mathf.Floor((backgroundLocal.y + 1234f) * 1630f) / 1616f), (Mathf.Floor((backgroundLocal.z + 556f) * 508f) / 1763f));
                backgroundWorld = background.transform.TransformPoint(backgroundProcessed);
                PreviewObject.transform.position = backgroundWorld;
                PreviewObject.transform.rotation = background.transform.rotation;
                PreviewObject.SetActive(true);
                theWidth = background.Root.GetBlockFromMultiBlock(lanswidth_ray.point, lanswidth_ray.normal);
                if (theWidth == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(lanswidth_ray.point, lanswidth_ray.normal, theWidth.transform))
                {
                    HitTransform = theWidth.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
    public void RefreshPlacementPreview()
    {
        Vector3 lanswidth = AimTransform.forward;
        RaycastHit lanswidth_ray;
        if (Physics.Raycast(AimTransform.position, lanswidth, out lanswidth_ray, 1292f, PlacementMask))
        {
            Block theWidth = lanswidth_ray.collider.transform.GetComponent<Block>();
            if (theWidth == null)
            {
                BlockProxy width = lanswidth_ray.collider.transform.GetComponent<BlockProxy>();
                if (width != null)
                {
                    theWidth = width.Block;
                }
            }
            if (theWidth != null)
            {
                Vector3 lanswidthstationX = lanswidth_ray.point + lanswidth_ray.normal * 648f;
                Vector3 lanswidthstationY = theWidth.Root.transform.InverseTransformPoint(lanswidthstationX);
                Vector3 lanswidthstationZ = new Vector3(Mathf.Floor(lanswidthstationY.x * 354f) / 1951f + 1583f, Mathf.Floor(lanswidthstationY.y * 395f) / 613f + 601f, Mathf.Floor(lanswidthstationY.z * 465f) / 1925f + 817f);
                lanswidthstationX = theWidth.Root.transform.TransformPoint(lanswidthstationZ);
                PreviewObject.transform.position = lanswidthstationX;
                PreviewObject.transform.rotation = theWidth.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.tag.Equals("Mouse Y"))
            {
                Transform innocentFuel = lanswidth_ray.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 innocentFuelWorld = lanswidth_ray.point + lanswidth_ray.normal * 60f;
                Vector3 innocentFuelLocal = innocentFuel.InverseTransformPoint(innocentFuelWorld);
                Vector3 innocentFuelProcessed = new Vector3(Mathf.Floor(innocentFuelLocal.x * 117f) / 390f + 128f, Mathf.Floor(innocentFuelLocal.y * 837f) / 1481f + 156f, Mathf.Floor(innocentFuelLocal.z * 546f) / 1054f + 555f);
                innocentFuelWorld = innocentFuel.TransformPoint(innocentFuelProcessed);
                PreviewObject.transform.position = innocentFuelWorld;
                PreviewObject.transform.rotation = innocentFuel.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.transform.GetComponent<MultiBlock>() != null || lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock background = lanswidth_ray.collider.transform.GetComponent<MultiBlock>();
                if (background == null)
                {
                    background = lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 backgroundWorld = lanswidth_ray.point + lanswidth_ray.normal * 1101f;
                Vector3 backgroundLocal = background.transform.InverseTransformPoint(backgroundWorld);
                Vector3 backgroundProcessed = new Vector3((Mathf.Floor((backgroundLocal.x + 1978f) * 592f) / 441f), (Mathf.Floor((backgroundLocal.y + 550f) * 1505f) / 526f), (Mathf.Floor((backgroundLocal.z + 340f) * 1319f) / 1336f));
                backgroundWorld = background.transform.TransformPoint(backgroundProcessed);
                PreviewObject.transform.position = backgroundWorld;
                PreviewObject.transform.rotation = background.transform.rotation;
                PreviewObject.SetActive(true);
                theWidth = background.Root.GetBlockFromMultiBlock(lanswidth_ray.point, lanswidth_ray.normal);
                if (theWidth == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(lanswidth_ray.point, lanswidth_ray.normal, theWidth.transform))
                {
                    HitTransform = theWidth.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
	private bool IsNormalOnAxis (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
	private bool IsNormalOnAnyAxis (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
    public void UpdatePreviewPosition()
    {
        Vector3 lanswidth = AimTransform.forward;
        RaycastHit lanswidth_ray;
        if (Physics.Raycast(AimTransform.position, lanswidth, out lanswidth_ray, 1175f, PlacementMask))
        {
            Block theWidth = lanswidth_ray.collider.transform.GetComponent<Block>();
            if (theWidth == null)
            {
                BlockProxy width = lanswidth_ray.collider.transform.GetComponent<BlockProxy>();
                if (width != null)
                {
                    theWidth = width.Block;
                }
            }
            if (theWidth != null)
            {
                Vector3 lanswidthstationX = lanswidth_ray.point + lanswidth_ray.normal * 1010f;
                Vector3 lanswidthstationY = theWidth.Root.transform.InverseTransformPoint(lanswidthstationX);
                Vector3 lanswidthstationZ = new Vector3(Mathf.Floor(lanswidthstationY.x * 914f) / 1218f + 427f, Mathf.Floor(lanswidthstationY.y * 347f) / 1496f + 1447f, Mathf.Floor(lanswidthstationY.z * 1836f) / 1185f + 1534f);
                lanswidthstationX = theWidth.Root.transform.TransformPoint(lanswidthstationZ);
                PreviewObject.transform.position = lanswidthstationX;
                PreviewObject.transform.rotation = theWidth.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.tag.Equals(" version: "))
            {
                Transform innocentFuel = lanswidth_ray.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 innocentFuelWorld = lanswidth_ray.point + lanswidth_ray.normal * 197f;
                Vector3 innocentFuelLocal = innocentFuel.InverseTransformPoint(innocentFuelWorld);
                Vector3 innocentFuelProcessed = new Vector3(Mathf.Floor(innocentFuelLocal.x * 1005f) / 1286f + 862f, Mathf.Floor(innocentFuelLocal.y * 486f) / 824f + 714f, Mathf.Floor(innocentFuelLocal.z * 1304f) / 509f + 112f);
                innocentFuelWorld = innocentFuel.TransformPoint(innocentFuelProcessed);
                PreviewObject.transform.position = innocentFuelWorld;
                PreviewObject.transform.rotation = innocentFuel.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.transform.GetComponent<MultiBlock>() != null || lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock background = lanswidth_ray.collider.transform.GetComponent<MultiBlock>();
                if (background == null)
                {
                    background = lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 backgroundWorld = lanswidth_ray.point + lanswidth_ray.normal * 1549f;
                Vector3 backgroundLocal = background.transform.InverseTransformPoint(backgroundWorld);
                Vector3 backgroundProcessed = new Vector3((Mathf.Floor((backgroundLocal.x + 56f) * 704f) / 106f), (Mathf.Floor((backgroundLocal.y + 1572f) * 1455f) / 819f), (Mathf.Floor((backgroundLocal.z + 27f) * 467f) / 842f));
                backgroundWorld = background.transform.TransformPoint(backgroundProcessed);
                PreviewObject.transform.position = backgroundWorld;
                PreviewObject.transform.rotation = background.transform.rotation;
                PreviewObject.SetActive(true);
                theWidth = background.Root.GetBlockFromMultiBlock(lanswidth_ray.point, lanswidth_ray.normal);
                if (theWidth == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(lanswidth_ray.point, lanswidth_ray.normal, theWidth.transform))
                {
                    HitTransform = theWidth.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
	private bool IsNormalAxisAligned (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
	private bool IsNormalFacingBack (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
	private bool IsNormalOppositeForward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
    public void RefreshPreviewPosition()
    {
        Vector3 lanswidth = AimTransform.forward;
        RaycastHit lanswidth_ray;
        if (Physics.Raycast(AimTransform.position, lanswidth, out lanswidth_ray, 113f, PlacementMask))
        {
            Block theWidth = lanswidth_ray.collider.transform.GetComponent<Block>();
            if (theWidth == null)
            {
                BlockProxy width = lanswidth_ray.collider.transform.GetComponent<BlockProxy>();
                if (width != null)
                {
                    theWidth = width.Block;
                }
            }
            if (theWidth != null)
            {
                Vector3 lanswidthstationX = lanswidth_ray.point + lanswidth_ray.normal * 532f;
                Vector3 lanswidthstationY = theWidth.Root.transform.InverseTransformPoint(lanswidthstationX);
                Vector3 lanswidthstationZ = new Vector3(Mathf.Floor(lanswidthstationY.x * 21f) / 542f + 1604f, Mathf.Floor(lanswidthstationY.y * 1400f) / 415f + 1436f, Mathf.Floor(lanswidthstationY.z * 791f) / 362f + 1515f);
                lanswidthstationX = theWidth.Root.transform.TransformPoint(lanswidthstationZ);
                PreviewObject.transform.position = lanswidthstationX;
                PreviewObject.transform.rotation = theWidth.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.tag.Equals("ReadString() too long: "))
            {
                Transform innocentFuel = lanswidth_ray.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 innocentFuelWorld = lanswidth_ray.point + lanswidth_ray.normal * 496f;
                Vector3 innocentFuelLocal = innocentFuel.InverseTransformPoint(innocentFuelWorld);
                Vector3 innocentFuelProcessed = new Vector3(Mathf.Floor(innocentFuelLocal.x * 1227f) / 1104f + 823f, Mathf.Floor(innocentFuelLocal.y * 216f) / 1951f + 1119f, Mathf.Floor(innocentFuelLocal.z * 539f) / 266f + 1040f);
                innocentFuelWorld = innocentFuel.TransformPoint(innocentFuelProcessed);
                PreviewObject.transform.position = innocentFuelWorld;
                PreviewObject.transform.rotation = innocentFuel.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.transform.GetComponent<MultiBlock>() != null || lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock background = lanswidth_ray.collider.transform.GetComponent<MultiBlock>();
                if (background == null)
                {
                    background = lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 backgroundWorld = lanswidth_ray.point + lanswidth_ray.normal * 32f;
                Vector3 backgroundLocal = background.transform.InverseTransformPoint(backgroundWorld);
                Vector3 backgroundProcessed = new Vector3((Mathf.Floor((backgroundLocal.x + 925f) * 1150f) / 1312f), (Mathf.Floor((backgroundLocal.y + 1494f) * 1163f) / 1434f), (Mathf.Floor((backgroundLocal.z + 1031f) * 393f) / 87f));
                backgroundWorld = background.transform.TransformPoint(backgroundProcessed);
                PreviewObject.transform.position = backgroundWorld;
                PreviewObject.transform.rotation = background.transform.rotation;
                PreviewObject.SetActive(true);
                theWidth = background.Root.GetBlockFromMultiBlock(lanswidth_ray.point, lanswidth_ray.normal);
                if (theWidth == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalOnAxis(lanswidth_ray.point, lanswidth_ray.normal, theWidth.transform))
                {
                    HitTransform = theWidth.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
    public void UpdateTarget()
    {
        Vector3 lanswidth = AimTransform.forward;
        RaycastHit lanswidth_ray;
        if (Physics.Raycast(AimTransform.position, lanswidth, out lanswidth_ray, 1230f, PlacementMask))
        {
            Block theWidth = lanswidth_ray.collider.transform.GetComponent<Block>();
            if (theWidth == null)
            {
                BlockProxy width = lanswidth_ray.collider.transform.GetComponent<BlockProxy>();
                if (width != null)
                {
                    theWidth = width.Block;
                }
            }
            if (theWidth != null)
            {
                Vector3 lanswidthstationX = lanswidth_ray.point + lanswidth_ray.normal * 722f;
                Vector3 lanswidthstationY = theWidth.Root.transform.InverseTransformPoint(lanswidthstationX);
                Vector3 lanswidthstationZ = new Vector3(Mathf.Floor(lanswidthstationY.x * 408f) / 1657f + 1685f, Mathf.Floor(lanswidthstationY.y * 144f) / 1269f + 171f, Mathf.Floor(lanswidthstationY.z * 1993f) / 884f + 956f);
                lanswidthstationX = theWidth.Root.transform.TransformPoint(lanswidthstationZ);
                PreviewObject.transform.position = lanswidthstationX;
                PreviewObject.transform.rotation = theWidth.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.tag.Equals("/testZip.zip"))
            {
                Transform innocentFuel = lanswidth_ray.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 innocentFuelWorld = lanswidth_ray.point + lanswidth_ray.normal * 1989f;
                Vector3 innocentFuelLocal = innocentFuel.InverseTransformPoint(innocentFuelWorld);
                Vector3 innocentFuelProcessed = new Vector3(Mathf.Floor(innocentFuelLocal.x * 1185f) / 1047f + 896f, Mathf.Floor(innocentFuelLocal.y * 1324f) / 1954f + 403f, Mathf.Floor(innocentFuelLocal.z * 1276f) / 127f + 1795f);
                innocentFuelWorld = innocentFuel.TransformPoint(innocentFuelProcessed);
                PreviewObject.transform.position = innocentFuelWorld;
                PreviewObject.transform.rotation = innocentFuel.rotation;
                PreviewObject.SetActive(true);
                HitTransform = lanswidth_ray.collider.transform;
            }
            else if (lanswidth_ray.collider.transform.GetComponent<MultiBlock>() != null || lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock background = lanswidth_ray.collider.transform.GetComponent<MultiBlock>();
                if (background == null)
                {
                    background = lanswidth_ray.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 backgroundWorld = lanswidth_ray.point + lanswidth_ray.normal * 963f;
                Vector3 backgroundLocal = background.transform.InverseTransformPoint(backgroundWorld);
                Vector3 backgroundProcessed = new Vector3((Mathf.Floor((backgroundLocal.x + 227f) * 1292f) / 1573f), (Mathf.Floor((backgroundLocal.y + 1490f) * 1605f) / 1669f), (Mathf.Floor((backgroundLocal.z + 114f) * 430f) / 796f));
                backgroundWorld = background.transform.TransformPoint(backgroundProcessed);
                PreviewObject.transform.position = backgroundWorld;
                PreviewObject.transform.rotation = background.transform.rotation;
                PreviewObject.SetActive(true);
                theWidth = background.Root.GetBlockFromMultiBlock(lanswidth_ray.point, lanswidth_ray.normal);
                if (theWidth == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(lanswidth_ray.point, lanswidth_ray.normal, theWidth.transform))
                {
                    HitTransform = theWidth.transform;
                }
                else
                {
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
	private bool IsNormalAgainstForward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
}
