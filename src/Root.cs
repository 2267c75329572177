/*
 * Keeps a map from integer grid cells to Block components for one physics body, with each cell a
 * half-unit step of the root's local space, and also manages that body's bearing joints. Single
 * blocks and multiblocks enter the map through world-to-cell conversion. Each placed block stores
 * its cell in PointInRoot, and removal later reads that value back. Multiblock placement is
 * all-or-nothing and then passes the multiblock to MeshCombiner. Mass follows the block count.
 * HasPath runs a bounded best-first search over connected neighbours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RotaryHeart.Lib.SerializableDictionary;
using UnityEngine;

public partial class Root : MonoBehaviour
{
    /// <summary>
    /// Returns the live dictionary, not a copy, so callers that add or remove entries change this
    /// root's map; GetBlockMap returns the same object.
    /// </summary>
    public PointBlockDictionary GetMatrix()
    {
        return blocksByPoint;
    }

    public PointBlockDictionary GetBlockMap()
    {
        return blocksByPoint;
    }

    /// <summary>
    /// An existing non-empty GUID is kept, so only a root whose GUID is still empty gets a fresh
    /// one.
    /// </summary>
    void Awake()
    {
        MeshCombiner.RootTransform = transform;
        if (GUID == Guid.Empty)
        {
            GUID = Guid.NewGuid();
        }

    }



    /// <summary>
    /// Expects the event args to be ToggleArgs, because the as-cast yields null for any other type.
    /// Switching the toggle on resets every chunk state, and switching it off prepares all chunks.
    /// </summary>
    void OnMeshCombineSwitched(EventArgs e)
    {
        var toggle = e as ToggleArgs;
        if (toggle.IsOn)
        {
            MeshCombiner.ResetAllChunkStates();
        }
        else
        {
            MeshCombiner.PrepareAllChunks();
        }
    }

    /// <summary>
    /// Unregisters this component's handlers from the two named bus events when the component is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        EventBus.RemoveListener("OnMeshCombineSwitched", OnSwitchChanged);
        EventBus.RemoveListener("OnRegenerateMeshesRequest", OnRebuildMeshes);
    }

    /// <summary>
    /// A null joint is ignored, so this can be called for a bearing that has no joint.
    /// </summary>
    void ConnectJointBody(ConfigurableJoint joint, Rigidbody rigidbody)
    {
        if (joint != null)
        {
            joint.connectedBody = rigidbody;
        }
    }
    /// <summary>
    /// Both the joint's own GameObject and the connected body's GameObject must carry a Root. The
    /// first loses its attachment references, and the second drops the joint from its BearingJoints
    /// list. The joint component is destroyed and bearingDirty is raised so the change is picked up
    /// later.
    /// </summary>
    private void BreakBearingJoint(ConfigurableJoint joint)
    {
        if (joint != null)
        {

            Root proxyRoot = joint.gameObject.GetComponent<Root>();
            proxyRoot.BlockAttachedToBearing = null;
            proxyRoot.MultiblockAttachedToBearing = null;
            if (joint.connectedBody)
            {
                joint.connectedBody.GetComponent<Root>().BearingJoints.Remove(joint);
            }
            Destroy(joint);
            bearingDirty = true;
        }
    }

    /// <summary>
    /// Moves a live joint from one root's list to the other's. The joint is added to self even when
    /// other's list did not contain it.
    /// </summary>
    private static void TransferBearingJoint2(Root self, ConfigurableJoint joint, Root other)
    {
        if (joint)
        {
            other.BearingJoints.Remove(joint);
            self.BearingJoints.Add(joint);
        }
    }

    /// <summary>
    /// Places the multiblock locally first, and only then sends the add command, and only when a
    /// NetworkRoot sits on the same object.
    /// </summary>
    public void AttachMultiblock(MultiBlock multiblock, bool spawnParticles)
    {
        PutAndRecalculateMass(multiblock, spawnParticles);
        NetworkRoot networkRoot = gameObject.GetComponent<NetworkRoot>();
        if (networkRoot)
        {
            networkRoot.SendSyncCommandAddMultiblock(multiblock);
        }
    }

    /// <summary>
    /// Occupancy is checked for every cell before any is written, so a clash leaves the map
    /// untouched and destroys the incoming multiblock instead.
    /// </summary>
    public void PlaceMultiblockCells(MultiBlock multiblock, bool spawnParticles)
    {
        for (int i = 0; i < multiblock.Blocks.Count; i++)
        {
            Point point4 = GetSmallGridPoint(multiblock.Blocks[i].transform);
            if (blocksByPoint.ContainsKey(point4))
            {
                Destroy(multiblock.gameObject);
                Debug.Log(".png");
                return;
            }
        }
        for (int i = 0; i < multiblock.Blocks.Count; i++)
        {
            Point point = GetSmallGridPoint(multiblock.Blocks[i].transform);
            if (!blocksByPoint.ContainsKey(point))
            {
                blocksByPoint.Add(point, multiblock.Blocks[i]);
                multiblock.Blocks[i].PointInRoot = point;
            }
            else
            {
                // After the first pass this branch is reached only when two blocks of the same
                // multiblock fall into the same cell; the later one is left out of the map.
                multiblock.gameObject.name += "x";
                Debug.LogWarning("tv" + multiblock.gameObject.name);
            }

        }
        // Runs only after all free cells are registered.
        MeshCombiner.AddPaintableBlock(multiblock, spawnParticles);
    }

    /// <summary>
    /// Same two-pass, all-or-nothing placement as PlaceMultiblockCells, but the multiblock is
    /// handed to MeshCombiner's chunk path instead.
    /// </summary>
    public void RotateMultiblock(MultiBlock multiblock, bool spawnParticles)
    {
        for (int i = 0; i < multiblock.Blocks.Count; i++)
        {
            Point point2 = GetSmallGridPoint(multiblock.Blocks[i].transform);
            if (blocksByPoint.ContainsKey(point2))
            {
                Destroy(multiblock.gameObject);
                Debug.Log("Rotate");
                return;
            }
        }

        for (int i = 0; i < multiblock.Blocks.Count; i++)
        {
            Point point = GetSmallGridPoint(multiblock.Blocks[i].transform);
            if (!blocksByPoint.ContainsKey(point))
            {
                blocksByPoint.Add(point, multiblock.Blocks[i]);
                multiblock.Blocks[i].PointInRoot = point;
            }
            else
            {
                multiblock.gameObject.name += "x";
                Debug.LogWarning("tv" + multiblock.gameObject.name);
            }

        }
        MeshCombiner.AddMultiBlockToChunk(multiblock, spawnParticles);
    }

    /// <summary>
    /// No occupancy check is made here, unlike in the multiblock methods, so the cell should be
    /// known to be free.
    /// </summary>
    public void AddBlockAndRecalculateMass(Block block)
    {

        Point point = GetSmallGridPoint(block.transform);
        blocksByPoint.Add(point, block);
        block.PointInRoot = point;

        RecalculateMass();

    }

    public void AddBlockAtTransform(Block block)
    {
        Point point = GetBlockPoint2(block.transform);
        blocksByPoint.Add(point, block);
        block.PointInRoot = point;
        RecalculateMass();
    }

    public void AddBlockAtPoint(Block block)
    {
        Point point = GetSmallGridPoint(block.transform);
        blocksByPoint.Add(point, block);
        block.PointInRoot = point;
        RecalculateMass();
    }

    /// <summary>
    /// Mass equals the block count at one unit per block, so 12 blocks give a mass of 12. Nothing
    /// happens without a Rigidbody.
    /// </summary>
    public void UpdateMassByBlockCount()
    {
        var rg = GetComponent<Rigidbody>();
        if (rg != null)
        {
            rg.mass = blocksByPoint.Count * 1f;
        }
    }

    /// <summary>
    /// Removes every cell of the multiblock that owns the block at this cell, but it does not
    /// update the mass, unlike DeleteMultiblock.
    /// </summary>
    public void DeleteMultiblockLight(Point point)
    {

        Block block = blocksByPoint[point];
        MultiBlock multiblock = block.MultiBlock;

        List<Block> list = multiblock.Blocks;

        // Cells are read from each block's stored PointInRoot before the destroy call, so they do
        // not depend on the blocks' transforms.
        Point[] points = list.Select(item => item.PointInRoot).ToArray();
        Destroy(multiblock.gameObject);
        foreach (var c in points)
        {
            blocksByPoint.Remove(c);
        }

    }
    /// <summary>
    /// A coroutine that spreads removal over frames: the destroy call on the first resume, map
    /// removal on the next, then mass, then the callback four frames after start. Between the
    /// destroy call and removal the map still points at destroyed blocks.
    /// </summary>
    public IEnumerator DeleteMultiblock(MultiBlock multiblock, Action callback)
    {
        List<Block> list = multiblock.Blocks;

        yield return null;

        Point[] points = list.Select(block => block.PointInRoot).ToArray();

        Destroy(multiblock.gameObject);

        yield return null;
        foreach (var c in points)
        {
            blocksByPoint.Remove(c);
        }

        yield return null;
        var rg = GetComponent<Rigidbody>();
        if (rg != null)
        {
            rg.mass = blocksByPoint.Count * 1;
        }
        yield return null;
        callback();
    }
    /// <summary>
    /// Collects occupied neighbour cells in each direction the block is flagged to connect to, so
    /// the result holds at most six cells. Each block direction is turned into the root's local
    /// space before offsetting.
    /// </summary>
    List<Point> GetConnectedPoints(Block block)
    {
        var neighbBlocks = new List<Point>();
        Point point = block.PointInRoot;

        if (block.ConnectsForward)
        {
            Vector3 pos = transform.InverseTransformVector(block.transform.forward);
            // For example, a block at (2,0,3) whose local forward is (0,0,0.98) gives (2,0,4)
            // through OffsetPoint2's rounding.
            Point neighborPoint = AddRoundedOffset(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }
        if (block.ConnectsBack)
        {
            Vector3 pos = transform.InverseTransformVector(-block.transform.forward);
            Point neighborPoint = OffsetPoint2(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }
        if (block.ConnectsUp)
        {
            Vector3 pos = transform.InverseTransformVector(block.transform.up);
            Point neighborPoint = OffsetPoint2(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }
        if (block.ConnectsDown)
        {
            Vector3 pos = transform.InverseTransformVector(-block.transform.up);
            Point neighborPoint = AddRoundedOffset(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }
        if (block.ConnectsRight)
        {
            Vector3 pos = transform.InverseTransformVector(block.transform.right);
            Point neighborPoint = OffsetPoint2(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }
        if (block.ConnectsLeft)
        {
            Vector3 pos = transform.InverseTransformVector(-block.transform.right);
            Point neighborPoint = AddRoundedOffsetBack(point, pos);
            if (blocksByPoint.ContainsKey(neighborPoint))
            {
                neighbBlocks.Add(neighborPoint);
            }
        }

        return neighbBlocks;
    }

    /// <summary>
    /// Best-first search using Manhattan distance as the heuristic and one unit of cost per step.
    /// PathNode has no equality override, so the sets compare by reference and positions are
    /// matched with explicit lookups.
    /// </summary>
    private bool HasPath(Point start, Point target)
    {
        HashSet<PathNode> openSet = new HashSet<PathNode>();
        HashSet<PathNode> closedSet = new HashSet<PathNode>();

        openSet.Add(new PathNode()
        {
            Position = start,
            Heuristic = Math.Abs(target.X - start.X) +
                        Math.Abs(target.Y - start.Y) + Math.Abs(target.Z - start.Z),
            Distance = 0
        });

        do
        {
            // The node with the lowest TotalCost is found by a linear scan; on a tie the set's
            // enumeration order decides.
            PathNode current = openSet.First();
            foreach (PathNode node in openSet)
                if (node.TotalCost < current.TotalCost) current = node;

            closedSet.Add(current);
            // This check runs before the target test, so a target reached as the 55th closed node
            // still returns false, and distant connected cells are reported as unreachable.
            if (closedSet.Count > 54) return false;
            openSet.Remove(current);

            if (current.Position.Equals(target))
            {
                return true;
            }

            // Every expanded position must be present in the map, or the indexer lookup fails, so
            // start must be an occupied cell.
            var neighbours = GetConnectedNeighbours(blocksByPoint[current.Position]);

            for (int i = 0; i < neighbours.Count; i++)
            {
                if (closedSet.FirstOrDefault(n => n.Position.Equals(neighbours[i])) != null) continue;

                PathNode existing = openSet.FirstOrDefault(n => n.Position.Equals(neighbours[i]));
                if (existing == null)
                {
                    openSet.Add(new PathNode()
                    {
                        Position = neighbours[i],
                        Heuristic = Math.Abs(target.X - neighbours[i].X) +
                                    Math.Abs(target.Y - neighbours[i].Y) + Math.Abs(target.Z - neighbours[i].Z),
                        Distance = current.Distance + 1,
                        Parent = current

                    });
                }
                else
                {
                    // A shorter route replaces the open node with a fresh one, because the node is
                    // keyed by reference, not position.
                    if (current.Distance + 1 < existing.Distance)
                    {
                        openSet.Remove(existing);
                        openSet.Add(new PathNode()
                        {
                            Position = neighbours[i],
                            Heuristic = Math.Abs(target.X - neighbours[i].X) +
                                        Math.Abs(target.Y - neighbours[i].Y) + Math.Abs(target.Z - neighbours[i].Z),
                            Distance = current.Distance + 1,
                            Parent = current
                        });
                    }
                }
            }
        } while (openSet.Count > 0);

        return false;
    }

    private Point GetBlockPoint2(Transform origin)
    {
        Vector3 localPosition = transform.InverseTransformPoint(origin.position);
        Point point = new Point(
            (int)Mathf.Floor(localPosition.x / 0.5f),
            (int)Mathf.Floor(localPosition.y / 0.5f),
            (int)Mathf.Floor(localPosition.z / 0.5f));

        return point;
    }

    /// <summary>
    /// Floor rather than truncation keeps negative cells distinct: a local x of 1.3 gives cell 2,
    /// and -0.2 gives -0.4, which floors to -1 instead of 0. GetBlockPoint2 computes the same
    /// result.
    /// </summary>
    private Point GetSmallGridPoint(Transform origin)
    {
        Vector3 localPosition = transform.InverseTransformPoint(origin.position);
        Point point = new Point(
            (int)Mathf.Floor(localPosition.x / 0.5f),
            (int)Mathf.Floor(localPosition.y / 0.5f),
            (int)Mathf.Floor(localPosition.z / 0.5f));

        return point;
    }

    /// <summary>
    /// Result ranges from 0 to 6, counting which of the point's six neighbour properties are
    /// occupied.
    /// </summary>
    int CountConnectedNeighbors(Point point)
    {
        int del = 0;
        if (blocksByPoint.ContainsKey(point.Left)) del++;
        if (blocksByPoint.ContainsKey(point.Right)) del++;
        if (blocksByPoint.ContainsKey(point.Down)) del++;
        if (blocksByPoint.ContainsKey(point.Up)) del++;
        if (blocksByPoint.ContainsKey(point.Back)) del++;
        if (blocksByPoint.ContainsKey(point.Forward)) del++;
        return del;
    }

    /// <summary>
    /// Rounding absorbs small float error from the rotated direction. Mathf.Round sends exact
    /// halves to the even integer.
    /// </summary>
    Point OffsetPoint2(Point startPoint, Vector3 normal)
    {
        Point point = new Point(
            (int)Mathf.Round(startPoint.X + normal.x),
            (int)Mathf.Round(startPoint.Y + normal.y),
            (int)Mathf.Round(startPoint.Z + normal.z)
        );

        return point;
    }

    /// <summary>
    /// A concrete non-generic subclass, which Unity's serializer needs in order to store the
    /// generic dictionary.
    /// </summary>
    [Serializable]
    public class PointBlockDictionary : SerializableDictionaryBase<Point, Block>
    {
    }

    private class PathNode
    {
        public Point Position;
        public int Heuristic;
        public int Distance;
        public PathNode Parent;

        /// <summary>
        /// Estimated total cost of a route through this node, for example Distance 2 plus Heuristic
        /// 3 gives 5.
        /// </summary>
        public int TotalCost
        {
            get
            {
                return Heuristic + Distance;
            }
        }
    }
}
