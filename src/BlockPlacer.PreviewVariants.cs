/*
 * Six preview updaters each cast a ray from AimTransform along its forward axis against
 * PlacementMask and position PreviewObject against whatever the ray hits. A hit resolves in a
 * fixed order: a Block (directly or through a BlockProxy), then a collider with the method's own
 * tag (resolved through TerrainRootProxy), then a MultiBlock (directly or through a
 * MultiBlockProxy). In each case the hit point is pushed out along the surface normal, converted
 * into the hit structure's local space, floored to discrete steps per axis, converted back, and
 * given the structure's rotation. HitTransform is written only when a placement is accepted, so
 * callers reading it after a rejected frame see the previous target. The three backward-normal
 * helpers share one formula.
 */
using UnityEngine;

public partial class BlockPlacer : MonoBehaviour
{
	public void UpdateMainPlacementPreview()
	{
		// The ray starts at AimTransform.position and follows this direction, so moving or
		// rotating the aim object moves the whole preview.
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		// PlacementMask is converted implicitly from LayerMask to the int mask Physics.Raycast
		// expects; colliders outside it are never hit, and a miss falls to the final else that
		// hides the preview.
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 1489f, this.PlacementMask))
		{
			// A Block on the collider's own object wins; the BlockProxy lookup below runs only
			// when there is none, letting a separate collider object stand in for its block.
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				// Offsetting along the normal before the local conversion places the sample on the
				// outer side of the hit face, so the floored result belongs to the side the player
				// is looking at, not the block that was struck.
				Vector3 position = raycastHit.point + raycastHit.normal * 1900f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Each local axis is scaled, floored, divided and offset, giving discrete steps of
				// 1/235 on x. Example: point.x = 0.5 gives 307, then 307/235 ≈ 1.306, plus 935 ≈
				// 936.306.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 614f) / 235f + 935f, Mathf.Floor(point.y * 1645f) / 1066f + 1737f, Mathf.Floor(point.z * 312f) / 1881f + 438f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				// Copying the root's rotation keeps the preview aligned with the structure's axes,
				// matching the local space the position was floored in.
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				// This is the collider's transform, which may be the BlockProxy's object rather
				// than the Block's own transform; the multi-block branch below stores the resolved
				// block instead.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Message with byte[].Length: "))
			{
				// Matching the tag is treated as a guarantee that the collider carries a
				// TerrainRootProxy; the position is then floored in the space of that proxy's
				// Root, not the collider's.
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 305f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 1219f) / 1446f + 1400f, Mathf.Floor(point2.y * 1348f) / 1582f + 821f, Mathf.Floor(point2.z * 1653f) / 76f + 969f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 1384f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Unlike the two branches above, the offset is added before scaling and flooring.
				// Example: point3.x = 0 gives floor(1383 × 909) = 1257147, then 1257147/1075 ≈
				// 1169.439.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 1383f) * 909f) / 1075f, Mathf.Floor((point3.y + 575f) * 38f) / 793f, Mathf.Floor((point3.z + 1510f) * 1170f) / 1826f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				// The preview is shown before validation; the checks below may hide it again
				// within the same call, so only the final state is visible.
				this.PreviewObject.SetActive(true);
				// The hit point and normal pick one Block out of the multi-block through its Root;
				// a null result means no placeable block there and the preview is hidden.
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					// Reached only when IsNormalOnAxis accepts the hit against the resolved
					// block's transform; any other normal hides the preview and leaves
					// HitTransform unchanged.
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				// Something on PlacementMask was hit that is neither a block, a tagged terrain
				// collider nor a multi-block, so nothing can be placed.
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	private bool IsNormalOnlyBackward(Vector3 point, Vector3 normal, Transform target)
	{
		// True only when normal equals -target.forward and none of the other five axis directions;
		// Unity's Vector3 == compares approximately. Example: on an unrotated target, normal
		// (0,0,-1) gives true and (0,0,1) gives false.
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Same resolution order and side effects as UpdateMainPlacementPreview, with its own ray
	/// length, offsets, step sizes and tag.
	/// </summary>
	public void UpdatePlayerSpawnPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 1819f, this.PlacementMask))
		{
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				// The hit point moves 1419 units along the normal before entering the root's local
				// space.
				Vector3 position = raycastHit.point + raycastHit.normal * 1419f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Example on y: point.y = 1 gives floor(748) = 748, 748/1771 ≈ 0.422, plus 1603 ≈
				// 1603.422.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 1750f) / 1299f + 458f, Mathf.Floor(point.y * 748f) / 1771f + 1603f, Mathf.Floor(point.z * 1050f) / 996f + 559f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Players: "))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 144f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				// Mathf.Floor rounds toward negative infinity, so negative coordinates step down.
				// Example: point2.x = -0.3 gives -225.6, floored to -226, then -226/1934 ≈ -0.117,
				// plus 132 ≈ 131.883.
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 752f) / 1934f + 132f, Mathf.Floor(point2.y * 167f) / 1762f + 901f, Mathf.Floor(point2.z * 1317f) / 1404f + 1982f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					// Reached only when the collider has no MultiBlock, so the condition above
					// guarantees a MultiBlockProxy exists here.
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 937f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 942f) * 678f) / 1357f, Mathf.Floor((point3.y + 1107f) * 1823f) / 1891f, Mathf.Floor((point3.z + 1735f) * 204f) / 795f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// The original hit point and normal are passed here, not the offset and floored
				// preview position.
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				// Any other collider hides the preview; HitTransform keeps its last accepted
				// value.
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	private bool IsNormalOnlyBackwardSecondary(Vector3 point, Vector3 normal, Transform target)
	{
		// Same test as IsNormalOnlyBackward: the result depends only on normal and target's axes,
		// and is true only for the negative forward direction.
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Identical flow to the other updaters; the terrain branch here requires the tag "tv".
	/// </summary>
	public void UpdateTvPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		// The hit distance is capped at 1880 units; beyond it the preview is hidden.
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 1880f, this.PlacementMask))
		{
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				Vector3 position = raycastHit.point + raycastHit.normal * 1749f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Example on y: point.y = 0.1 gives 187, floored 187, then 187/583 ≈ 0.321, plus
				// 300 ≈ 300.321.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 1187f) / 1455f + 1134f, Mathf.Floor(point.y * 1870f) / 583f + 300f, Mathf.Floor(point.z * 1744f) / 1877f + 580f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("tv"))
			{
				// The tag comparison uses string.Equals, so it is case-sensitive and exact.
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 1196f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 401f) / 1089f + 1035f, Mathf.Floor(point2.y * 148f) / 1928f + 326f, Mathf.Floor(point2.z * 1486f) / 832f + 853f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 1501f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Example on z: point3.z = 0 gives floor(352 × 374) = 131648, then 131648/1946 ≈
				// 67.651.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 731f) * 593f) / 456f, Mathf.Floor((point3.y + 504f) * 1676f) / 914f, Mathf.Floor((point3.z + 352f) * 374f) / 1946f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					// The resolved block's transform, not the multi-block collider's, becomes the
					// target.
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same flow as UpdateTvPreview and the same "tv" tag, but with a much shorter ray of 426 units
	/// and different offsets and steps.
	/// </summary>
	public void UpdateTvAttachPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		// The shorter distance means hits that UpdateTvPreview would accept can miss here and hide
		// the preview.
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 426f, this.PlacementMask))
		{
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				Vector3 position = raycastHit.point + raycastHit.normal * 1103f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Example on z: point.z = 1 gives 676, then 676/396 ≈ 1.707, plus 1070 ≈ 1071.707.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 1340f) / 1802f + 61f, Mathf.Floor(point.y * 1198f) / 954f + 1782f, Mathf.Floor(point.z * 676f) / 396f + 1070f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("tv"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 126f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				// Example on x: point2.x = 1 gives 341, then 341/281 ≈ 1.214, plus 319 ≈ 320.214.
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 341f) / 281f + 319f, Mathf.Floor(point2.y * 136f) / 1691f + 1595f, Mathf.Floor(point2.z * 488f) / 1773f + 1506f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 1752f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 1186f) * 1330f) / 814f, Mathf.Floor((point3.y + 746f) * 266f) / 276f, Mathf.Floor((point3.z + 1033f) * 738f) / 1975f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// A null block or a rejected normal both end with the preview hidden and
				// HitTransform left as it was.
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same resolution order and outputs as the other updaters, with the tag "vk1-a-jet" for the
	/// terrain branch.
	/// </summary>
	public void UpdateJetPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 1989f, this.PlacementMask))
		{
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				// The push along the normal is 156 units here, smaller than most other updaters
				// use.
				Vector3 position = raycastHit.point + raycastHit.normal * 156f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Example on x: point.x = 2 gives 2466, then 2466/1114 ≈ 2.214, plus 1907 ≈
				// 1909.214.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 1233f) / 1114f + 1907f, Mathf.Floor(point.y * 1367f) / 1893f + 1295f, Mathf.Floor(point.z * 1128f) / 494f + 1399f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("vk1-a-jet"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 306f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				// Flooring discards fractions below one scaled unit. Example: point2.x = 0.01
				// gives 3.75, floored to 3, then 3/85 ≈ 0.035, plus 811 ≈ 811.035.
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 375f) / 85f + 811f, Mathf.Floor(point2.y * 1996f) / 1022f + 192f, Mathf.Floor(point2.z * 1717f) / 591f + 1891f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 249f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Offsets are added before scaling, as in every multi-block branch. Example:
				// point3.x = 0 gives floor(172 × 948) = 163056, then 163056/1077 ≈ 151.398.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 172f) * 948f) / 1077f, Mathf.Floor((point3.y + 1622f) * 385f) / 1296f, Mathf.Floor((point3.z + 104f) * 1684f) / 1767f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// Only this lookup decides whether the placement is accepted; the preview
				// placement above does not depend on it.
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	private bool IsNormalOnlyBackwardTertiary(Vector3 point, Vector3 normal, Transform target)
	{
		// Same formula as the other two backward helpers: true only when normal approximately
		// matches -target.forward.
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Same flow again, with "total bytes: " as the terrain tag; the tag text is compared exactly
	/// as written.
	/// </summary>
	public void UpdateTotalBytesPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 1907f, this.PlacementMask))
		{
			Block component = raycastHit.collider.transform.GetComponent<Block>();
			if (component == null)
			{
				BlockProxy component2 = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (component2 != null)
				{
					component = component2.Block;
				}
			}
			if (component != null)
			{
				Vector3 position = raycastHit.point + raycastHit.normal * 1737f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Example on x: point.x = 0.001 gives 1.565, floored to 1, then 1/258 ≈ 0.004,
				// plus 1387 ≈ 1387.004.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 1565f) / 258f + 1387f, Mathf.Floor(point.y * 1766f) / 1889f + 583f, Mathf.Floor(point.z * 1492f) / 382f + 897f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("total bytes: "))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 709f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				// Example on y: point2.y = 0.5 gives 926.5, floored to 926, then 926/509 ≈ 1.819,
				// plus 1253 ≈ 1254.819.
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 1966f) / 1758f + 130f, Mathf.Floor(point2.y * 1853f) / 509f + 1253f, Mathf.Floor(point2.z * 1547f) / 420f + 1185f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 363f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Example on y: point3.y = 0 gives floor(526 × 1531) = 805306, then 805306/601 ≈
				// 1339.943.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 1000f) * 996f) / 1766f, Mathf.Floor((point3.y + 526f) * 1531f) / 601f, Mathf.Floor((point3.z + 1240f) * 761f) / 1677f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				// A hit on an unrecognised collider still hides the preview, the same as a miss.
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	/// <summary>
	/// Set only on accepted hits: the collider's transform for block and tagged terrain hits, the
	/// resolved block's transform for multi-block hits; rejected hits and misses leave it
	/// unchanged.
	/// </summary>
	public Transform HitTransform;

	/// <summary>
	/// Origin and direction of every preview ray; it must be assigned before any updater runs.
	/// </summary>
	public Transform AimTransform;

	/// <summary>
	/// Moved, rotated and toggled by every updater; its active state is the only signal the
	/// updaters give of whether a placement is valid.
	/// </summary>
	public GameObject PreviewObject;

	/// <summary>
	/// Limits which layers every updater's raycast can hit.
	/// </summary>
	public LayerMask PlacementMask;
}
