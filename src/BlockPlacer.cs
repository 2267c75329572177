/*
 * Casts a ray from AimTransform along its forward direction and, depending on what the first
 * collider hit on PlacementMask belongs to, snaps PreviewObject to a grid in that object's local
 * space, copies its rotation, shows it and records a transform in HitTransform; any other outcome
 * hides the preview. Five public methods run the same pipeline, each with its own ray length,
 * normal offset, grid factors and tag string. All of them write the same shared PreviewObject and
 * HitTransform, so whichever runs last in a frame decides what is shown. The private normal tests
 * compare a surface normal with a transform's six signed axes, and the multi-block branch uses one
 * of them to reject faces. Whenever the preview is hidden, HitTransform is left untouched and
 * keeps its earlier value.
 */
using UnityEngine;

public partial class BlockPlacer
{
	/// <summary>
	/// Returns true only when the normal matches -target.forward and none of the other five signed
	/// axes. Unity's Vector3 == compares approximately, so a normal within about 1e-5 of the back
	/// axis still counts as a match.
	/// </summary>
	private bool IsNormalBackward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
    /// <summary>
    /// Resolves the hit in a fixed order: a Block, found directly or through a BlockProxy, wins
    /// first. Next comes the tag match, then a MultiBlock, found directly or through a
    /// MultiBlockProxy. The first branch that applies decides the preview, so a collider that is
    /// both a block and tagged takes the block path.
    /// </summary>
    public void UpdatePlacementPreview()
    {
        Vector3 forward = AimTransform.forward;
        RaycastHit hit;
        // A false result means nothing on PlacementMask lies within the ray length, and the
        // preview is hidden in the final else.
        if (Physics.Raycast(AimTransform.position, forward, out hit, 876f, PlacementMask))
        {
            Block block = hit.collider.transform.GetComponent<Block>();
            if (block == null)
            {
                // Unity's GetComponent yields null when the component is absent, so a collider
                // with neither Block nor BlockProxy leaves block null and falls through to the
                // later checks.
                BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null)
                {
                    block = proxy.Block;
                }
            }
            if (block != null)
            {
                // Moves the hit point out of the surface along the unit normal by a fixed distance
                // before snapping, so the result depends on which face was struck.
                Vector3 blockWorld = hit.point + hit.normal * 729f;
                // Snapping happens in Root's local space so the grid follows the root's position,
                // rotation and scale instead of world axes.
                Vector3 blockLocal = block.Root.transform.InverseTransformPoint(blockWorld);
                // Each axis is scaled, floored, divided and shifted; e.g. local x 0.5 gives
                // floor(25) = 25, 25/1660 ≈ 0.01506, plus 1562 ≈ 1562.015. Floor rounds toward
                // negative infinity, so -0.31 becomes floor(-15.5) = -16, not -15.
                Vector3 blockProcessed = new Vector3(Mathf.Floor(blockLocal.x * 50f) / 1660f + 1562f, Mathf.Floor(blockLocal.y * 1670f) / 864f + 1383f, Mathf.Floor(blockLocal.z * 971f) / 1286f + 1960f);
                // The snapped local point is turned back into world space with the same root
                // transform, keeping both conversions consistent.
                blockWorld = block.Root.transform.TransformPoint(blockProcessed);
                PreviewObject.transform.position = blockWorld;
                PreviewObject.transform.rotation = block.Root.transform.rotation;
                PreviewObject.SetActive(true);
                // Records the collider's own transform, which may be a proxy child rather than the
                // Block's transform.
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.tag.Equals("server "))
            {
                // Assumes every collider carrying this tag also carries a TerrainRootProxy whose
                // Root is set; the grid then follows that root's transform.
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 terrainWorld = hit.point + hit.normal * 1847f;
                Vector3 terrainLocal = terrainRoot.InverseTransformPoint(terrainWorld);
                // Same floor-and-shift snapping with the terrain factors; e.g. local x 1 gives
                // floor(1491) = 1491, 1491/1418 ≈ 1.0515, plus 509 ≈ 510.05.
                Vector3 terrainProcessed = new Vector3(Mathf.Floor(terrainLocal.x * 1491f) / 1418f + 509f, Mathf.Floor(terrainLocal.y * 678f) / 249f + 1103f, Mathf.Floor(terrainLocal.z * 1942f) / 1627f + 927f);
                terrainWorld = terrainRoot.TransformPoint(terrainProcessed);
                PreviewObject.transform.position = terrainWorld;
                PreviewObject.transform.rotation = terrainRoot.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                // The branch condition guarantees a MultiBlock or a MultiBlockProxy is present, so
                // the proxy lookup below is reached only when the proxy exists.
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 multiBlockWorld = hit.point + hit.normal * 1676f;
                Vector3 multiBlockLocal = multiBlock.transform.InverseTransformPoint(multiBlockWorld);
                // Unlike the other branches, the offset is added before scaling and flooring and
                // nothing is added afterwards; e.g. local x 1 gives (327 × 1502) = 491154, /1936 ≈
                // 253.70.
                Vector3 multiBlockProcessed = new Vector3((Mathf.Floor((multiBlockLocal.x + 326f) * 1502f) / 1936f), (Mathf.Floor((multiBlockLocal.y + 1234f) * 1630f) / 1616f), (Mathf.Floor((multiBlockLocal.z + 556f) * 508f) / 1763f));
                multiBlockWorld = multiBlock.transform.TransformPoint(multiBlockProcessed);
                PreviewObject.transform.position = multiBlockWorld;
                PreviewObject.transform.rotation = multiBlock.transform.rotation;
                // The preview is shown here first and may be hidden again below in the same call;
                // only its final state counts.
                PreviewObject.SetActive(true);
                // Looks up the individual block behind the hit from the point and normal; a null
                // result means no block, and the preview is hidden.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(hit.point, hit.normal, block.transform))
                {
                    // Stores the resolved block's transform rather than the collider's, unlike the
                    // block and tag branches.
                    HitTransform = block.transform;
                }
                else
                {
                    // A face whose normal matches none of the block's six signed axes hides the
                    // preview and leaves HitTransform unchanged.
                    PreviewObject.SetActive(false);
                }
            }
            else
            {
                // Hit something that is neither a block, the tagged surface, nor a multi-block.
                PreviewObject.SetActive(false);
            }
        }
        else
        {
            PreviewObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same resolution order and branches as UpdatePlacementPreview, with a longer ray and its own
    /// factors and tag string.
    /// </summary>
    public void RefreshPlacementPreview()
    {
        Vector3 forward = AimTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, forward, out hit, 1292f, PlacementMask))
        {
            Block block = hit.collider.transform.GetComponent<Block>();
            if (block == null)
            {
                BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null)
                {
                    // The proxy's Block is used as if the block itself had been hit, so snapping
                    // uses that block's Root.
                    block = proxy.Block;
                }
            }
            if (block != null)
            {
                // The normal offset is applied in world units before conversion, so a scaled root
                // sees a different local distance.
                Vector3 blockWorld = hit.point + hit.normal * 648f;
                Vector3 blockLocal = block.Root.transform.InverseTransformPoint(blockWorld);
                // E.g. local x 1 gives floor(354) = 354, 354/1951 ≈ 0.1814, plus 1583 ≈ 1583.18.
                Vector3 blockProcessed = new Vector3(Mathf.Floor(blockLocal.x * 354f) / 1951f + 1583f, Mathf.Floor(blockLocal.y * 395f) / 613f + 601f, Mathf.Floor(blockLocal.z * 465f) / 1925f + 817f);
                blockWorld = block.Root.transform.TransformPoint(blockProcessed);
                PreviewObject.transform.position = blockWorld;
                PreviewObject.transform.rotation = block.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.tag.Equals("Mouse Y"))
            {
                // Requires a TerrainRootProxy on any collider with this tag, as in the other
                // methods.
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 terrainWorld = hit.point + hit.normal * 60f;
                Vector3 terrainLocal = terrainRoot.InverseTransformPoint(terrainWorld);
                // E.g. local x 2 gives floor(234) = 234, 234/390 = 0.6, plus 128 = 128.6.
                Vector3 terrainProcessed = new Vector3(Mathf.Floor(terrainLocal.x * 117f) / 390f + 128f, Mathf.Floor(terrainLocal.y * 837f) / 1481f + 156f, Mathf.Floor(terrainLocal.z * 546f) / 1054f + 555f);
                terrainWorld = terrainRoot.TransformPoint(terrainProcessed);
                PreviewObject.transform.position = terrainWorld;
                PreviewObject.transform.rotation = terrainRoot.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    // Reached only when the collider has no MultiBlock, so the proxy's MultiBlock
                    // stands in for it.
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 multiBlockWorld = hit.point + hit.normal * 1101f;
                Vector3 multiBlockLocal = multiBlock.transform.InverseTransformPoint(multiBlockWorld);
                // Offset before scaling; e.g. local x 0 gives 1978 × 592 = 1170976, /441 ≈
                // 2655.27.
                Vector3 multiBlockProcessed = new Vector3((Mathf.Floor((multiBlockLocal.x + 1978f) * 592f) / 441f), (Mathf.Floor((multiBlockLocal.y + 550f) * 1505f) / 526f), (Mathf.Floor((multiBlockLocal.z + 340f) * 1319f) / 1336f));
                multiBlockWorld = multiBlock.transform.TransformPoint(multiBlockProcessed);
                PreviewObject.transform.position = multiBlockWorld;
                PreviewObject.transform.rotation = multiBlock.transform.rotation;
                PreviewObject.SetActive(true);
                // The block search uses the raw hit point and normal, not the snapped position.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(hit.point, hit.normal, block.transform))
                {
                    // Only faces aligned with one of the resolved block's axes keep the preview
                    // and update HitTransform.
                    HitTransform = block.transform;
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
            // No hit within range on PlacementMask.
            PreviewObject.SetActive(false);
        }
    }
	/// <summary>
	/// Returns true when the normal approximately equals any of target's six signed axes (up,
	/// right, forward and their negatives). Any tilted or off-axis face returns false.
	/// </summary>
	private bool IsNormalOnAxis (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
	/// <summary>
	/// Same six-axis test as IsNormalOnAxis, returning true on the first approximate match.
	/// </summary>
	private bool IsNormalOnAnyAxis (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
    /// <summary>
    /// Same pipeline again, with its own ray length, offsets, grid factors and tag string.
    /// </summary>
    public void UpdatePreviewPosition()
    {
        Vector3 forward = AimTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, forward, out hit, 1175f, PlacementMask))
        {
            Block block = hit.collider.transform.GetComponent<Block>();
            if (block == null)
            {
                BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null)
                {
                    // A BlockProxy with a null Block leaves block null, so the code falls through
                    // to the tag and multi-block checks.
                    block = proxy.Block;
                }
            }
            if (block != null)
            {
                // Pushes the point out along the normal before converting to local space.
                Vector3 blockWorld = hit.point + hit.normal * 1010f;
                Vector3 blockLocal = block.Root.transform.InverseTransformPoint(blockWorld);
                // E.g. local x 0.5 gives floor(457) = 457, 457/1218 ≈ 0.3752, plus 427 ≈ 427.375.
                Vector3 blockProcessed = new Vector3(Mathf.Floor(blockLocal.x * 914f) / 1218f + 427f, Mathf.Floor(blockLocal.y * 347f) / 1496f + 1447f, Mathf.Floor(blockLocal.z * 1836f) / 1185f + 1534f);
                blockWorld = block.Root.transform.TransformPoint(blockProcessed);
                PreviewObject.transform.position = blockWorld;
                PreviewObject.transform.rotation = block.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.tag.Equals(" version: "))
            {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 terrainWorld = hit.point + hit.normal * 197f;
                Vector3 terrainLocal = terrainRoot.InverseTransformPoint(terrainWorld);
                // Negative inputs floor downward; e.g. local x -0.5 gives floor(-502.5) = -503,
                // -503/1286 ≈ -0.391, plus 862 ≈ 861.61.
                Vector3 terrainProcessed = new Vector3(Mathf.Floor(terrainLocal.x * 1005f) / 1286f + 862f, Mathf.Floor(terrainLocal.y * 486f) / 824f + 714f, Mathf.Floor(terrainLocal.z * 1304f) / 509f + 112f);
                terrainWorld = terrainRoot.TransformPoint(terrainProcessed);
                PreviewObject.transform.position = terrainWorld;
                PreviewObject.transform.rotation = terrainRoot.rotation;
                PreviewObject.SetActive(true);
                // The tag branch stores the collider's transform, the same as the block branch.
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 multiBlockWorld = hit.point + hit.normal * 1549f;
                Vector3 multiBlockLocal = multiBlock.transform.InverseTransformPoint(multiBlockWorld);
                // E.g. local x 0 gives 56 × 704 = 39424, /106 ≈ 371.92.
                Vector3 multiBlockProcessed = new Vector3((Mathf.Floor((multiBlockLocal.x + 56f) * 704f) / 106f), (Mathf.Floor((multiBlockLocal.y + 1572f) * 1455f) / 819f), (Mathf.Floor((multiBlockLocal.z + 27f) * 467f) / 842f));
                multiBlockWorld = multiBlock.transform.TransformPoint(multiBlockProcessed);
                PreviewObject.transform.position = multiBlockWorld;
                PreviewObject.transform.rotation = multiBlock.transform.rotation;
                PreviewObject.SetActive(true);
                // GetBlockFromMultiBlock is called on the MultiBlock's Root, not on the MultiBlock
                // itself.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(hit.point, hit.normal, block.transform))
                {
                    HitTransform = block.transform;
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
	/// <summary>
	/// True when the normal approximately equals one of the six signed axes of target; the check
	/// that keeps a multi-block hit in most of the public methods.
	/// </summary>
	private bool IsNormalAxisAligned (Vector3 point, Vector3 normal, Transform target)
	{
		return normal == target.up || normal == target.right || normal == target.forward ||
			   normal == -target.up || normal == -target.right || normal == -target.forward;
    }
	/// <summary>
	/// True only for a normal matching -target.forward; the five inequality checks exclude the
	/// other axes first.
	/// </summary>
	private bool IsNormalFacingBack (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
	/// <summary>
	/// Gives the same result as IsNormalFacingBack and IsNormalBackward for every input.
	/// </summary>
	private bool IsNormalOppositeForward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
    /// <summary>
    /// Same pipeline with the shortest ray of the five methods, so only nearby surfaces produce a
    /// preview.
    /// </summary>
    public void RefreshPreviewPosition()
    {
        Vector3 forward = AimTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, forward, out hit, 113f, PlacementMask))
        {
            Block block = hit.collider.transform.GetComponent<Block>();
            if (block == null)
            {
                BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null)
                {
                    // The proxy redirects the hit to its owning Block.
                    block = proxy.Block;
                }
            }
            if (block != null)
            {
                // Normal offset in world units, applied before the local conversion.
                Vector3 blockWorld = hit.point + hit.normal * 532f;
                Vector3 blockLocal = block.Root.transform.InverseTransformPoint(blockWorld);
                // E.g. local x 10 gives floor(210) = 210, 210/542 ≈ 0.3875, plus 1604 ≈ 1604.39.
                Vector3 blockProcessed = new Vector3(Mathf.Floor(blockLocal.x * 21f) / 542f + 1604f, Mathf.Floor(blockLocal.y * 1400f) / 415f + 1436f, Mathf.Floor(blockLocal.z * 791f) / 362f + 1515f);
                blockWorld = block.Root.transform.TransformPoint(blockProcessed);
                PreviewObject.transform.position = blockWorld;
                PreviewObject.transform.rotation = block.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.tag.Equals("ReadString() too long: "))
            {
                // A tagged collider without a TerrainRootProxy cannot get past this line, since
                // Root is read from the component.
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 terrainWorld = hit.point + hit.normal * 496f;
                Vector3 terrainLocal = terrainRoot.InverseTransformPoint(terrainWorld);
                // E.g. local x 1 gives floor(1227) = 1227, 1227/1104 ≈ 1.111, plus 823 ≈ 824.11.
                Vector3 terrainProcessed = new Vector3(Mathf.Floor(terrainLocal.x * 1227f) / 1104f + 823f, Mathf.Floor(terrainLocal.y * 216f) / 1951f + 1119f, Mathf.Floor(terrainLocal.z * 539f) / 266f + 1040f);
                terrainWorld = terrainRoot.TransformPoint(terrainProcessed);
                PreviewObject.transform.position = terrainWorld;
                PreviewObject.transform.rotation = terrainRoot.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 multiBlockWorld = hit.point + hit.normal * 32f;
                Vector3 multiBlockLocal = multiBlock.transform.InverseTransformPoint(multiBlockWorld);
                // E.g. local z 0 gives 1031 × 393 = 405183, /87 ≈ 4657.28.
                Vector3 multiBlockProcessed = new Vector3((Mathf.Floor((multiBlockLocal.x + 925f) * 1150f) / 1312f), (Mathf.Floor((multiBlockLocal.y + 1494f) * 1163f) / 1434f), (Mathf.Floor((multiBlockLocal.z + 1031f) * 393f) / 87f));
                multiBlockWorld = multiBlock.transform.TransformPoint(multiBlockProcessed);
                PreviewObject.transform.position = multiBlockWorld;
                PreviewObject.transform.rotation = multiBlock.transform.rotation;
                PreviewObject.SetActive(true);
                // The preview is already active at this point, so a null block below hides it
                // again.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalOnAxis(hit.point, hit.normal, block.transform))
                {
                    // Only this method checks alignment with IsNormalOnAxis; it accepts the same
                    // normals as IsNormalAxisAligned.
                    HitTransform = block.transform;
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
    /// <summary>
    /// Runs the same ray-and-snap pipeline and updates PreviewObject and HitTransform just like the
    /// other four methods.
    /// </summary>
    public void UpdateTarget()
    {
        Vector3 forward = AimTransform.forward;
        RaycastHit hit;
        if (Physics.Raycast(AimTransform.position, forward, out hit, 1230f, PlacementMask))
        {
            Block block = hit.collider.transform.GetComponent<Block>();
            if (block == null)
            {
                BlockProxy proxy = hit.collider.transform.GetComponent<BlockProxy>();
                if (proxy != null)
                {
                    // The proxy's Block replaces the missing direct component.
                    block = proxy.Block;
                }
            }
            if (block != null)
            {
                // Normal offset applied before snapping, as in the other branches.
                Vector3 blockWorld = hit.point + hit.normal * 722f;
                Vector3 blockLocal = block.Root.transform.InverseTransformPoint(blockWorld);
                // E.g. local x 0.1 gives floor(40.8) = 40, 40/1657 ≈ 0.0241, plus 1685 ≈ 1685.02.
                Vector3 blockProcessed = new Vector3(Mathf.Floor(blockLocal.x * 408f) / 1657f + 1685f, Mathf.Floor(blockLocal.y * 144f) / 1269f + 171f, Mathf.Floor(blockLocal.z * 1993f) / 884f + 956f);
                blockWorld = block.Root.transform.TransformPoint(blockProcessed);
                PreviewObject.transform.position = blockWorld;
                PreviewObject.transform.rotation = block.Root.transform.rotation;
                PreviewObject.SetActive(true);
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.tag.Equals("/testZip.zip"))
            {
                Transform terrainRoot = hit.collider.GetComponent<TerrainRootProxy>().Root.transform;
                Vector3 terrainWorld = hit.point + hit.normal * 1989f;
                Vector3 terrainLocal = terrainRoot.InverseTransformPoint(terrainWorld);
                // E.g. local z 0.1 gives floor(127.6) = 127, 127/127 = 1, plus 1795 = 1796.
                Vector3 terrainProcessed = new Vector3(Mathf.Floor(terrainLocal.x * 1185f) / 1047f + 896f, Mathf.Floor(terrainLocal.y * 1324f) / 1954f + 403f, Mathf.Floor(terrainLocal.z * 1276f) / 127f + 1795f);
                terrainWorld = terrainRoot.TransformPoint(terrainProcessed);
                PreviewObject.transform.position = terrainWorld;
                PreviewObject.transform.rotation = terrainRoot.rotation;
                PreviewObject.SetActive(true);
                // HitTransform becomes the tagged collider's transform.
                HitTransform = hit.collider.transform;
            }
            else if (hit.collider.transform.GetComponent<MultiBlock>() != null || hit.collider.transform.GetComponent<MultiBlockProxy>() != null)
            {
                MultiBlock multiBlock = hit.collider.transform.GetComponent<MultiBlock>();
                if (multiBlock == null)
                {
                    multiBlock = hit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
                }
                Vector3 multiBlockWorld = hit.point + hit.normal * 963f;
                Vector3 multiBlockLocal = multiBlock.transform.InverseTransformPoint(multiBlockWorld);
                // E.g. local x 0 gives 227 × 1292 = 293284, /1573 ≈ 186.45.
                Vector3 multiBlockProcessed = new Vector3((Mathf.Floor((multiBlockLocal.x + 227f) * 1292f) / 1573f), (Mathf.Floor((multiBlockLocal.y + 1490f) * 1605f) / 1669f), (Mathf.Floor((multiBlockLocal.z + 114f) * 430f) / 796f));
                multiBlockWorld = multiBlock.transform.TransformPoint(multiBlockProcessed);
                PreviewObject.transform.position = multiBlockWorld;
                PreviewObject.transform.rotation = multiBlock.transform.rotation;
                PreviewObject.SetActive(true);
                // Converts the hit on the multi-block into one member block, which decides whether
                // the preview stays visible.
                block = multiBlock.Root.GetBlockFromMultiBlock(hit.point, hit.normal);
                if (block == null)
                {
                    PreviewObject.SetActive(false);
                }
                else if (IsNormalAxisAligned(hit.point, hit.normal, block.transform))
                {
                    // The resolved block, not the multi-block collider, becomes the target.
                    HitTransform = block.transform;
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
            // No hit within range, so the preview is hidden and HitTransform keeps its old value.
            PreviewObject.SetActive(false);
        }
    }
	/// <summary>
	/// True only for a normal approximately equal to -target.forward, the same rule as the other
	/// back-facing tests.
	/// </summary>
	private bool IsNormalAgainstForward (Vector3 point, Vector3 normal, Transform target)
	{
		return normal != target.up && normal != target.right && normal != target.forward &&
			   normal != -target.up && normal != -target.right && normal == -target.forward;
    }
}
