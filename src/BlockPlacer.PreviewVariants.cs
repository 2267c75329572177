/*
 * Five public methods run the same placement-preview pass: each casts a ray up to 8 units along
 * AimTransform's forward through PlacementMask, snaps the hit onto a half-unit grid in the space
 * of whatever was hit, and moves PreviewObject there with that object's rotation. A Block, found
 * directly or through a BlockProxy, and a collider tagged Terrain both snap to cell centres and
 * record the hit collider in HitTransform. A MultiBlock, found directly or through a
 * MultiBlockProxy, snaps to grid points and records the Block that GetBlockFromMultiBlock
 * resolves, once IsNormalOnAxis accepts the face. Any other outcome hides PreviewObject without
 * writing HitTransform, which therefore keeps its last value.
 */
using UnityEngine;

public partial class BlockPlacer : MonoBehaviour
{
	/// <summary>
	/// Meant to be called repeatedly while aiming; each call leaves PreviewObject either active at
	/// a snapped position or inactive, and only the successful branches write HitTransform.
	/// </summary>
	public void UpdateMainPlacementPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		// The 8-unit range is the reach: anything farther, or on a layer outside PlacementMask,
		// falls to the final else and hides the preview.
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
		{
			// A Block on the collider wins; otherwise a BlockProxy on the collider can name the
			// Block it stands for, so a collider carrying only a proxy still resolves to its
			// Block.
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
				// Moving 0.05 along the normal puts the sample point just outside the face, so a
				// face lying exactly on a grid line floors into the empty cell in front of it: a
				// face at local x = 1.0 with normal -x samples 0.95, floor(1.9) = 1, giving 0.75
				// instead of the 1.25 cell behind the face.
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				// Snapping happens in the Root's local space, so the grid follows the whole
				// structure's position and rotation rather than the world axes.
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Each axis is floored to a multiple of 0.5 and shifted by 0.25 to the centre of
				// that half-unit cell: local (1.3, 0.7, -0.2) gives floor(2.6)/2 + 0.25 = 1.25,
				// floor(1.4)/2 + 0.25 = 0.75 and floor(-0.4)/2 + 0.25 = -0.25.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				// Back to world space; the preview also takes the Root's rotation, so it sits
				// square with the same grid it was snapped to.
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				// The raw collider transform is stored, so when the Block was reached through a
				// BlockProxy this is the proxy's object, not the Block's.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				// The Terrain-tagged collider is expected to carry a TerrainRootProxy; its Root
				// supplies the frame for the grid, with the same offset and cell-centre snapping
				// as the block branch.
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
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
					// The condition above guarantees that one of the two components exists, so the
					// proxy is read only when the MultiBlock itself is absent.
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Adding 0.25 before flooring rounds to the nearest multiple of 0.5, so a
				// MultiBlock target lands on a grid point, not a cell centre: local x = 1.3 gives
				// floor(3.1)/2 = 1.5, and x = 0.7 gives floor(1.9)/2 = 0.5.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				// The preview is switched on before validation; the checks below can switch it
				// back off, so its state at the end of the call depends on them.
				this.PreviewObject.SetActive(true);
				// The exact hit point and normal, not the snapped position, are passed to the
				// MultiBlock's Root to pick a single Block.
				component = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (component == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAxis(raycastHit.point, raycastHit.normal, component.transform))
				{
					// Recorded only when IsNormalOnAxis accepts the hit normal for that Block;
					// HitTransform then names the resolved Block, not the collider that was hit.
					this.HitTransform = component.transform;
				}
				else
				{
					this.PreviewObject.SetActive(false);
				}
			}
			else
			{
				// A hit on an unrecognised collider hides the preview but leaves HitTransform as
				// it was.
				this.PreviewObject.SetActive(false);
			}
		}
		else
		{
			this.PreviewObject.SetActive(false);
		}
	}

	/// <summary>
	/// True only when normal compares equal to -target.forward; Unity's Vector3 == uses a small
	/// tolerance rather than exact float equality, and the five preceding tests first rule out the
	/// other signed local axes.
	/// </summary>
	private bool IsNormalOnlyBackward(Vector3 point, Vector3 normal, Transform target)
	{
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Same steps and results as UpdateMainPlacementPreview; a change to the snapping rules has to
	/// be repeated in each of the five passes to keep them in step.
	/// </summary>
	public void UpdatePlayerSpawnPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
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
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Cell-centre snapping with a negative coordinate: local y = -0.6 gives
				// floor(-1.2) = -2, then -2/2 + 0.25 = -0.75, the centre of the cell from -1.0 to
				// -0.5.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				// GetComponent is called on the collider itself, so the TerrainRootProxy must sit
				// on the same object as the terrain collider.
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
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
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Nearest-grid-point rounding again; a value exactly halfway, such as 0.25,
				// becomes floor(1.0)/2 = 0.5, so ties round upward.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// If the resolver returns null the preview ends hidden and HitTransform is not
				// updated.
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
	/// Same test as IsNormalOnlyBackward, again relying on Unity's tolerant Vector3 equality, so a
	/// normal within that tolerance of -target.forward still passes.
	/// </summary>
	private bool IsNormalOnlyBackwardSecondary(Vector3 point, Vector3 normal, Transform target)
	{
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Same pass again; the three successful branches differ only in the frame used for snapping:
	/// the Block's Root, the terrain's Root, or the MultiBlock's own transform.
	/// </summary>
	public void UpdateTvPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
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
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				// The preview copies the Root's rotation, not the face normal, so it is never
				// tilted to match a sloped face.
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				// For terrain, HitTransform is the collider's transform, not the
				// TerrainRootProxy's Root used for the grid.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// Resolution and validation run after the preview was activated, exactly as in the
				// other passes.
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
	/// Same raycast, proxy resolution, snapping and validation as the other preview passes.
	/// </summary>
	public void UpdateTvAttachPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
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
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Cell-centre example on the positive side: local z = 2.9 gives floor(5.8) = 5,
				// then 5/2 + 0.25 = 2.75.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				// Terrain hits are never checked against a face normal, so any terrain surface in
				// range is accepted.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// A null Block or a normal rejected by IsNormalOnAxis both end with the preview
				// hidden and HitTransform unchanged.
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
	/// Same preview pass as UpdateMainPlacementPreview.
	/// </summary>
	public void UpdateJetPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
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
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// The 0.25 shift means snapped cell-centre coordinates always end in .25 or .75,
				// never on a grid line.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				// HitTransform is written for terrain even though snapping used the
				// TerrainRootProxy's Root.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// MultiBlock snapping in its own transform's space, so the grid follows that
				// MultiBlock's rotation rather than its Root's.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
				position5 = multiBlock.transform.TransformPoint(position6);
				this.PreviewObject.transform.position = position5;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// The lookup goes through multiBlock.Root, whichever of MultiBlock or
				// MultiBlockProxy supplied the MultiBlock.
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
	/// Same comparison as the other two IsNormalOnlyBackward helpers.
	/// </summary>
	private bool IsNormalOnlyBackwardTertiary(Vector3 point, Vector3 normal, Transform target)
	{
		return !(normal == target.up) && !(normal == target.right) && !(normal == target.forward) && !(normal == -target.up) && !(normal == -target.right) && normal == -target.forward;
	}

	/// <summary>
	/// Same preview pass as the other four.
	/// </summary>
	public void UpdateTotalBytesPreview()
	{
		Vector3 lhs = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, lhs, out raycastHit, 8f, this.PlacementMask))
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
				Vector3 position = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point = component.Root.transform.InverseTransformPoint(position);
				// Snapping in the Root's local space means a rotated structure gets a rotated
				// grid; the 0.05 normal offset is applied in world space before the conversion.
				Vector3 position2 = new Vector3(Mathf.Floor(point.x * 2f) / 2f + 0.25f, Mathf.Floor(point.y * 2f) / 2f + 0.25f, Mathf.Floor(point.z * 2f) / 2f + 0.25f);
				position = component.Root.transform.TransformPoint(position2);
				this.PreviewObject.transform.position = position;
				this.PreviewObject.transform.rotation = component.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 position3 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point2 = transform.InverseTransformPoint(position3);
				Vector3 position4 = new Vector3(Mathf.Floor(point2.x * 2f) / 2f + 0.25f, Mathf.Floor(point2.y * 2f) / 2f + 0.25f, Mathf.Floor(point2.z * 2f) / 2f + 0.25f);
				position3 = transform.TransformPoint(position4);
				this.PreviewObject.transform.position = position3;
				this.PreviewObject.transform.rotation = transform.rotation;
				this.PreviewObject.SetActive(true);
				// Terrain hit accepted: preview active at the snapped cell centre, oriented to the
				// terrain root.
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.transform.GetComponent<MultiBlock>() != null || raycastHit.collider.transform.GetComponent<MultiBlockProxy>() != null)
			{
				MultiBlock multiBlock = raycastHit.collider.transform.GetComponent<MultiBlock>();
				if (multiBlock == null)
				{
					multiBlock = raycastHit.collider.transform.GetComponent<MultiBlockProxy>().MultiBlock;
				}
				Vector3 position5 = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 point3 = multiBlock.transform.InverseTransformPoint(position5);
				// Nearest half-unit grid point: local -0.6 gives floor(-0.7) = -1, then -1/2 =
				// -0.5.
				Vector3 position6 = new Vector3(Mathf.Floor((point3.x + 0.25f) * 2f) / 2f, Mathf.Floor((point3.y + 0.25f) * 2f) / 2f, Mathf.Floor((point3.z + 0.25f) * 2f) / 2f);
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
					// Only this path stores a Block that differs from the hit collider.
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
	/// Written by every successful branch: the collider hit for blocks and terrain, the resolved
	/// Block's transform for multiblocks; no pass resets it on a miss.
	/// </summary>
	public Transform HitTransform;

	/// <summary>
	/// Ray origin and direction for every pass; it has to be assigned before any Update preview
	/// method runs.
	/// </summary>
	public Transform AimTransform;

	/// <summary>
	/// The single object all five passes move, rotate and toggle, so whichever pass ran last
	/// decides its state.
	/// </summary>
	public GameObject PreviewObject;

	/// <summary>
	/// Layers the placement ray can hit; colliders on other layers are ignored by every raycast
	/// here.
	/// </summary>
	public LayerMask PlacementMask;
}
