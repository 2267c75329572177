/*
 * Keeps a grid of blocks keyed by integer points in the root's local space and answers
 * connectivity questions over it: a bounded best-first search between two points, neighbour
 * lookups that follow each block's connecting faces, and a flood fill that records whether the
 * structure touches the ground or the bearing's multiblock. Connection directions come from each
 * block's transform, converted into root space and rounded to grid points. It also adds blocks,
 * with mass recalculation and optional network sync, tears down bearing joints, and forwards mesh
 * events to the mesh combiner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Root : MonoBehaviour
{
	/// <summary>
	/// Best-first search from start toward target, scored by Manhattan distance; it gives up once
	/// more than 20 nodes have been expanded, so distant targets report false even when connected.
	/// </summary>
	private bool HasPath2(Point start, Point target)
	{
		HashSet<PathNode> hashSet = new HashSet<PathNode>();
		HashSet<PathNode> hashSet2 = new HashSet<PathNode>();
		hashSet.Add(new PathNode
		{
			Position = start,
			Heuristic = Math.Abs(target.X - start.X) + Math.Abs(target.Y - start.Y) + Math.Abs(target.Z - start.Z),
			Distance = 0
		});
		do
		{
			// The linear scan below picks the open node with the lowest TotalCost.
			PathNode current = hashSet.First<PathNode>();
			using (HashSet<PathNode>.Enumerator enumerator = hashSet.GetEnumerator())
			{
				enumerator.MoveNext();
				current = enumerator.Current;
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.TotalCost < current.TotalCost)
					{
						current = enumerator.Current;
					}
				}
			}
			hashSet2.Add(current);
			// Expansion cap: the check runs before the target test, so the 21st expanded node
			// fails even if it is the target.
			if (hashSet2.Count > 20)
			{
				return false;
			}
			hashSet.Remove(current);
			if (current.Position.Equals(target))
			{
				return true;
			}
			// Assumes every expanded position is a key in blocksByPoint.
			List<Point> neighbours = this.GetConnectedNeighborsRaw(this.blocksByPoint[current.Position]);
			for (int i = 0; i < neighbours.Count; i++)
			{
				// Closed nodes are matched by position, not reference, so each point is expanded
				// at most once.
				if (hashSet2.FirstOrDefault((PathNode node) => node.Position == neighbours[i]) == null)
				{
					PathNode existing = hashSet.FirstOrDefault((PathNode node) => node.Position == neighbours[i]);
					if (existing == null)
					{
						hashSet.Add(new PathNode
						{
							Position = neighbours[i],
							Heuristic = Math.Abs(target.X - neighbours[i].X) + Math.Abs(target.Y - neighbours[i].Y) + Math.Abs(target.Z - neighbours[i].Z),
							Distance = current.Distance + 1,
							Parent = current
						});
					}
					else if (current.Distance + 1 < existing.Distance)
					{
						// A shorter route replaces the open node with a new node parented to the
						// current one.
						hashSet.Remove(existing);
						hashSet.Add(new PathNode
						{
							Position = neighbours[i],
							Heuristic = Math.Abs(target.X - neighbours[i].X) + Math.Abs(target.Y - neighbours[i].Y) + Math.Abs(target.Z - neighbours[i].Z),
							Distance = current.Distance + 1,
							Parent = current
						});
					}
				}
			}
		}
		while (hashSet.Count > 0);
		return false;
	}

	/// <summary>
	/// Each axis is rounded to the nearest integer after adding, e.g. (1,2,3) plus (0.02,-0.98,0)
	/// gives (1,1,3); Mathf.Round sends exact halves to the even integer.
	/// </summary>
	private Point AddRoundedOffset(Point point, Vector3 offset)
	{
		Point result = new Point((int)Mathf.Round(point.X + offset.x), (int)Mathf.Round(point.Y + offset.y), (int)Mathf.Round(point.Z + offset.z));
		return result;
	}

	/// <summary>
	/// Must be called before each PropagateGroundedFlags run, since that method only ever sets the
	/// flags to true and skips visited points.
	/// </summary>
	private void ClearConnectivity()
	{
		this.visitedPoints.Clear();
		this.groundConnected = false;
		this.bearingConnected = false;
	}

	private IEnumerator PollConnectivity()
	{
		// The iterator holds this root so it can read its connectivity state as it is advanced.
		return new Root.BlockUpdateIterator
		{
			owner = this
		};
	}

	private void OnMeshToggle(EventArgs args)
	{
		// Switching on refreshes chunk colliders; switching off refreshes chunk labels instead.
		if ((args as ToggleArgs).IsOn)
		{
			this.MeshCombiner.UpdateAllChunkColliders();
			return;
		}
		this.MeshCombiner.UpdateAllChunkLabels();
	}

	/// <summary>
	/// Returns only occupied neighbours on the faces this block connects through; back and left
	/// offsets go through AddRoundedOffsetBack, the others through OffsetPoint2.
	/// </summary>
	private List<Point> GetConnectedNeighbours2(Block block)
	{
		List<Point> list = new List<Point>();
		Point pointInRoot = block.PointInRoot;
		if (block.ConnectsForward)
		{
			// The block's world direction is brought into root space so it matches grid keys.
			Vector3 pos = base.transform.InverseTransformVector(block.transform.forward);
			Point point = this.OffsetPoint2(pointInRoot, pos);
			if (this.blocksByPoint.ContainsKey(point))
			{
				list.Add(point);
			}
		}
		if (block.ConnectsBack)
		{
			Vector3 pos2 = base.transform.InverseTransformVector(-block.transform.forward);
			Point point2 = this.AddRoundedOffsetBack(pointInRoot, pos2);
			if (this.blocksByPoint.ContainsKey(point2))
			{
				list.Add(point2);
			}
		}
		if (block.ConnectsUp)
		{
			Vector3 pos3 = base.transform.InverseTransformVector(block.transform.up);
			Point point3 = this.OffsetPoint2(pointInRoot, pos3);
			if (this.blocksByPoint.ContainsKey(point3))
			{
				list.Add(point3);
			}
		}
		if (block.ConnectsDown)
		{
			Vector3 pos4 = base.transform.InverseTransformVector(-block.transform.up);
			Point point4 = this.OffsetPoint2(pointInRoot, pos4);
			if (this.blocksByPoint.ContainsKey(point4))
			{
				list.Add(point4);
			}
		}
		if (block.ConnectsRight)
		{
			Vector3 pos5 = base.transform.InverseTransformVector(block.transform.right);
			Point point5 = this.OffsetPoint2(pointInRoot, pos5);
			if (this.blocksByPoint.ContainsKey(point5))
			{
				list.Add(point5);
			}
		}
		if (block.ConnectsLeft)
		{
			Vector3 pos6 = base.transform.InverseTransformVector(-block.transform.right);
			Point point6 = this.AddRoundedOffsetBack(pointInRoot, pos6);
			if (this.blocksByPoint.ContainsKey(point6))
			{
				list.Add(point6);
			}
		}
		return list;
	}

	public IEnumerator DeleteMultiblock(Point[] points)
	{
		// Nothing is deleted here; the points are processed as the returned enumerator advances.
		return new Root.BlockPointIterator
		{
			points = points,
			owner = this
		};
	}

	public void PutAndRecalculateMassNetwork(MultiBlock multiBlock, bool flag)
	{
		// Local state is updated first; the sync command is sent only when a NetworkRoot sits on
		// the same GameObject.
		this.PutAndRecalculateMass(multiBlock, flag);
		NetworkRoot component = base.gameObject.GetComponent<NetworkRoot>();
		if (component)
		{
			component.SendSyncCommandAddMultiblock(multiBlock);
		}
	}

	/// <summary>
	/// Depth-first fill over connected faces; empty neighbour points are pushed but skipped when
	/// popped, and visitedPoints stops revisits in cycles.
	/// </summary>
	private void PropagateGroundedFlags(Point start)
	{
		Stack<Point> stack = new Stack<Point>();
		stack.Push(start);
		while (stack.Count > 0)
		{
			Point point = stack.Pop();
			if (this.blocksByPoint.ContainsKey(point))
			{
				if (!this.visitedPoints.Contains(point))
				{
					this.visitedPoints.Add(point);
					Block block = this.blocksByPoint[point];
					if (block.IsGrounded)
					{
						this.groundConnected = true;
					}
					MultiBlock multiBlock = block.MultiBlock;
					// Any reached block belonging to the bearing's multiblock marks the structure
					// as bearing-connected.
					if (multiBlock == this.MultiblockAttachedToBearing)
					{
						this.bearingConnected = true;
					}
					if (block.ConnectsForward)
					{
						Vector3 pos = base.transform.InverseTransformVector(block.transform.forward);
						stack.Push(this.OffsetPoint2(point, pos));
					}
					if (block.ConnectsBack)
					{
						Vector3 pos2 = base.transform.InverseTransformVector(-block.transform.forward);
						stack.Push(this.OffsetPoint2(point, pos2));
					}
					if (block.ConnectsUp)
					{
						Vector3 pos3 = base.transform.InverseTransformVector(block.transform.up);
						stack.Push(this.OffsetPoint2(point, pos3));
					}
					if (block.ConnectsDown)
					{
						Vector3 pos4 = base.transform.InverseTransformVector(-block.transform.up);
						stack.Push(this.OffsetPoint2(point, pos4));
					}
					if (block.ConnectsRight)
					{
						Vector3 pos5 = base.transform.InverseTransformVector(block.transform.right);
						stack.Push(this.OffsetPoint2(point, pos5));
					}
					if (block.ConnectsLeft)
					{
						Vector3 pos6 = base.transform.InverseTransformVector(-block.transform.right);
						stack.Push(this.OffsetPoint2(point, pos6));
					}
				}
			}
		}
	}

	public void Put(Block block)
	{
		// The grid key is derived from the transform and stored back on the block so later lookups
		// can use PointInRoot.
		Point key = this.GetSmallGridPoint(block.transform);
		this.blocksByPoint.Add(key, block);
		block.PointInRoot = key;
		// Mass is recalculated after every single placement.
		this.RecalculateMass();
	}

	private void RemoveBearingJoint(ConfigurableJoint joint)
	{
		if (joint != null)
		{
			// The Root on the joint's own GameObject loses its bearing references.
			Root component = joint.gameObject.GetComponent<Root>();
			component.BlockAttachedToBearing = null;
			component.MultiblockAttachedToBearing = null;
			// Only a joint with a connected body is listed in that body's Root.BearingJoints.
			if (joint.connectedBody)
			{
				joint.connectedBody.GetComponent<Root>().BearingJoints.Remove(joint);
			}
			UnityEngine.Object.Destroy(joint);
			// Flags that bearing state changed after the joint is destroyed.
			this.bearingDirty = true;
		}
	}

	private void OnRebuildMeshes(EventArgs args)
	{
		this.MeshCombiner.ReloadAllChunks();
	}

	private void OnCloseInventory(EventArgs args)
	{
		this.MeshCombiner.ClearAllChunks();
	}

	private Point AddRoundedOffsetBack(Point point, Vector3 offset)
	{
		Point result = new Point((int)Mathf.Round(point.X + offset.x), (int)Mathf.Round(point.Y + offset.y), (int)Mathf.Round(point.Z + offset.z));
		return result;
	}

	private static Point GetPointInRoot(Block block)
	{
		return block.PointInRoot;
	}

	private void RemoveBearingJoints(Block block)
	{
		// All six face joints are passed to BreakBearingJoint.
		this.BreakBearingJoint(block.BackBearingJoint);
		this.BreakBearingJoint(block.ForwardBearingJoint);
		this.BreakBearingJoint(block.LeftBearingJoint);
		this.BreakBearingJoint(block.RightBearingJoint);
		this.BreakBearingJoint(block.UpBearingJoint);
		this.BreakBearingJoint(block.DownBearingJoint);
	}

	private IEnumerator SettleRigidbody(Rigidbody body)
	{
		// The routine receives only the body; any settling happens as it is advanced.
		return new Root.BodyRoutine
		{
			body = body
		};
	}
}
