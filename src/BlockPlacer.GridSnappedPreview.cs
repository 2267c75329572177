/*
 * Casts a ray up to 8 units along the aim direction and snaps a preview object to a half-unit grid
 * in the local space of whatever was hit. Blocks, whether hit directly or through a BlockProxy,
 * share one snapping rule with Terrain-tagged colliders. Multi-blocks use a shifted rule and must
 * also resolve to a block. HitTransform is assigned only on paths that leave the preview shown.
 */
using System;
using UnityEngine;

public partial class BlockPlacer
{
	public void UpdateGridSnappedPreview()
	{
		Vector3 forward = this.AimTransform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.AimTransform.position, forward, out raycastHit, 8f, this.PlacementMask))
		{
			Block block = raycastHit.collider.transform.GetComponent<Block>();
			// A collider without its own Block may carry a BlockProxy that points to one.
			if (block == null)
			{
				BlockProxy blockProxy = raycastHit.collider.transform.GetComponent<BlockProxy>();
				if (blockProxy != null)
				{
					block = blockProxy.Block;
				}
			}
			if (block != null)
			{
				// Offsetting 0.05 along the normal moves the point just outside the hit face, so
				// flooring picks the neighbouring cell instead of the hit block's own.
				Vector3 a = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 v = block.Root.transform.InverseTransformPoint(a);
				// Snaps each axis to a half-unit cell centre: local x 0.8 gives floor(1.6)/2 +
				// 0.25 = 0.75.
				Vector3 vector = new Vector3(Mathf.Floor(v.x * 2f) / 2f + 0.25f, Mathf.Floor(v.y * 2f) / 2f + 0.25f, Mathf.Floor(v.z * 2f) / 2f + 0.25f);
				a = block.Root.transform.TransformPoint(vector);
				this.PreviewObject.transform.position = a;
				this.PreviewObject.transform.rotation = block.Root.transform.rotation;
				this.PreviewObject.SetActive(true);
				this.HitTransform = raycastHit.collider.transform;
			}
			else if (raycastHit.collider.tag.Equals("Terrain"))
			{
				Transform transform = raycastHit.collider.GetComponent<TerrainRootProxy>().Root.transform;
				Vector3 pos = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 v2 = transform.InverseTransformPoint(pos);
				Vector3 vector2 = new Vector3(Mathf.Floor(v2.x * 2f) / 2f + 0.25f, Mathf.Floor(v2.y * 2f) / 2f + 0.25f, Mathf.Floor(v2.z * 2f) / 2f + 0.25f);
				pos = transform.TransformPoint(vector2);
				this.PreviewObject.transform.position = pos;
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
				Vector3 a = raycastHit.point + raycastHit.normal * 0.05f;
				Vector3 v3 = multiBlock.transform.InverseTransformPoint(a);
				// Here each axis rounds to the nearest multiple of 0.5 instead: local x 0.8 gives
				// floor(2.1)/2 = 1.0.
				Vector3 vector3 = new Vector3(Mathf.Floor((v3.x + 0.25f) * 2f) / 2f, Mathf.Floor((v3.y + 0.25f) * 2f) / 2f, Mathf.Floor((v3.z + 0.25f) * 2f) / 2f);
				a = multiBlock.transform.TransformPoint(vector3);
				this.PreviewObject.transform.position = a;
				this.PreviewObject.transform.rotation = multiBlock.transform.rotation;
				this.PreviewObject.SetActive(true);
				// The preview stays visible only if this returns a block and the normal check
				// against that block's transform passes.
				block = multiBlock.Root.GetBlockFromMultiBlock(raycastHit.point, raycastHit.normal);
				if (block == null)
				{
					this.PreviewObject.SetActive(false);
				}
				else if (this.IsNormalOnAnyAxis(raycastHit.point, raycastHit.normal, block.transform))
				{
					this.HitTransform = block.transform;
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
}
