/*
 * Keeps the root's grid of blocks, the blocksByPoint map from grid point to block, in step with
 * the multiblocks that are built onto or removed from it. Put registers a multiblock's blocks only
 * if none of their points are already taken, then passes the multiblock to MeshCombiner;
 * PutAndRecalculateMass also updates the rigidbody's mass and centre of mass afterwards. Removal
 * drops every point of a multiblock at once. The neighbour queries read the same map to find
 * surface blocks and to test whether a block's connected neighbours stay linked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class Root : MonoBehaviour
{
    public bool IsActive
    {
        get
        {
            return isActive;
        }
        private set
        {
            isActive = value;
        }
    }

    public void RecalculateMass()
    {
        // Mass is one unit per registered block, so 12 blocks give a mass of 12; nothing changes
        // if there is no Rigidbody.
        var rb = GetComponent<Rigidbody>();
        if (rb != null)
            rb.mass = blocksByPoint.Count * 1;
    }

    private void ConnectJointTo(ConfigurableJoint joint, Rigidbody body)
    {
        if (joint != null)
            joint.connectedBody = body;
    }

    public void RemoveMultiBlockAt(Point point)
    {
        Block block = blocksByPoint[point];
        MultiBlock multiBlock = block.MultiBlock;
        List<Block> blocks = multiBlock.Blocks;
        // Every block of the multiblock is unregistered, not only the one at point, so its points
        // are gathered before the object is destroyed.
        Point[] points = blocks.Select(b => b.PointInRoot).ToArray();
        Destroy(multiBlock.gameObject);
        foreach (Point blockPoint in points)
        {
            blocksByPoint.Remove(blockPoint);
        }
    }

    public Block GetBlockFromMultiBlock(Vector3 position, Vector3 normal)
    {
        // Steps 0.05 units back against the surface normal so a hit on a face resolves to the cell
        // of the block that was hit. For example, a hit at x = 1.0 with normal (1,0,0) samples x =
        // 0.95.
        Vector3 insidePosition = position - normal * 0.05f;
        Point point = CalculatePoint(transform, insidePosition);
        if (blocksByPoint.ContainsKey(point))
        {
            // A face reported as blocked for this normal yields no block.
            if (blocksByPoint[point].IsNormalBlocked(normal))
                return null;
            return blocksByPoint[point];
        }
        return null;
    }

    public PointBlockDictionary GetPointBlocks()
    {
        // Returns the live map, so changes made by callers act on this root directly.
        return blocksByPoint;
    }

    private bool HasChainedNeighbors(Block block)
    {
        // Grounded blocks never count as chained. Zero or one neighbour counts as chained;
        // otherwise each consecutive pair of neighbours must pass HasPath2.
        if (block.IsGrounded)
            return false;
        List<Point> neighbours = GetConnectedNeighborsRaw(block);
        if (neighbours.Count <= 1)
            return true;
        for (int i = 0; i < neighbours.Count - 1; i++)
        {
            if (!HasPath2(neighbours[i], neighbours[i + 1]))
                return false;
        }
        return true;
    }

    private bool HasMissingNeighbor(Point point)
    {
        // True when any of the six axis neighbours is empty.
        return !blocksByPoint.ContainsKey(point.Left)
            || !blocksByPoint.ContainsKey(point.Right)
            || !blocksByPoint.ContainsKey(point.Up)
            || !blocksByPoint.ContainsKey(point.Down)
            || !blocksByPoint.ContainsKey(point.Forward)
            || !blocksByPoint.ContainsKey(point.Back);
    }

    private void OnSwitchChanged(System.EventArgs args)
    {
        var toggle = args as ToggleArgs;
        // A switched-on toggle resets all chunk states, and a switched-off one refreshes the chunk
        // labels.
        if (toggle.IsOn)
            MeshCombiner.ResetAllChunkStates();
        else
            MeshCombiner.UpdateAllChunkLabels();
    }

    private List<Point> GetConnectedNeighborsRaw(Block block)
    {
        var neigh = new List<Point>();
        Point blockPos = block.PointInRoot;

        if (block.ConnectsForward)
        {
            // The block's own axis is converted into root-local space so the offset is taken in
            // the root's grid, even when the block is rotated.
            Vector3 dir = transform.InverseTransformVector(block.transform.forward);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }

        if (block.ConnectsBack)
        {
            Vector3 dir = transform.InverseTransformVector(-block.transform.forward);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }

        if (block.ConnectsUp)
        {
            Vector3 dir = transform.InverseTransformVector(block.transform.up);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }

        if (block.ConnectsDown)
        {
            Vector3 dir = transform.InverseTransformVector(-block.transform.up);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }

        if (block.ConnectsRight)
        {
            Vector3 dir = transform.InverseTransformVector(block.transform.right);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }

        if (block.ConnectsLeft)
        {
            Vector3 dir = transform.InverseTransformVector(-block.transform.right);
            Point neighbourPos = OffsetPoint2(blockPos, dir);
            if (blocksByPoint.ContainsKey(neighbourPos))
            {
                neigh.Add(neighbourPos);
            }
        }
        // Points come in the order forward, back, up, down, right, left, and only occupied ones
        // are included; HasChainedNeighbors pairs them in this order.
        return neigh;
    }

    public void PutAndRecalculateMass(MultiBlock multiBlock, bool toUpdateMeshes)
    {
        // Mass and centre are recomputed even when Put destroys the multiblock instead of placing
        // it.
        Put(multiBlock, toUpdateMeshes);
        RecalculateMass();
        RecetCenterOfMass();
    }

    public void Put(MultiBlock multiBlock, bool toUpdateMeshes) //build
    {
        // The first pass checks every point before any is added, so an overlap leaves the map
        // unchanged.
        for (int i = 0; i < multiBlock.Blocks.Count; i++)
        {
            Point point = GetSmallGridPoint(multiBlock.Blocks[i].transform);
            if (blocksByPoint.ContainsKey(point))
            {
                Destroy(multiBlock.gameObject);
                Debug.Log("destroy instead of put");
                return;
            }
        }
        for (int i = 0; i < multiBlock.Blocks.Count; i++)
        {
            Point point = GetSmallGridPoint(multiBlock.Blocks[i].transform);
            // If two blocks of the same multiblock map to one point, the first is kept and the
            // object's name gets an "x" appended.
            if (!blocksByPoint.ContainsKey(point))
            {
                blocksByPoint.Add(point, multiBlock.Blocks[i]);
                multiBlock.Blocks[i].PointInRoot = point;
            }
            else
            {
                multiBlock.gameObject.name += "x";
                Debug.LogWarning("equal points in one multiblock? o_O " + multiBlock.gameObject.name);
            }
        }
        MeshCombiner.AddMultiBlockToChunk(multiBlock, toUpdateMeshes);
    }
}
