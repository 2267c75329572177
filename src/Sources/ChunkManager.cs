/*
 * Groups multiblocks into fixed-size spatial chunks and forwards each change to one
 * BlockMeshController per chunk, which handles that chunk's meshes and renderers. A block's chunk
 * key comes from dividing its position by chunkSize, taken from either the first or the second
 * entry of the multiblock's Blocks. Add methods create the chunk on first use and register the
 * block there. Removal methods unregister it, and lookups return null when no chunk exists. Each
 * per-block call can rebuild the mesh for the block's item type at once, or leave it to one of the
 * loops that rebuild or toggle renderers across every chunk.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps no per-block record of where a block was placed: the chunk is recomputed from the block's
/// current PointInRoot on every call. A block whose position changes after it was added can
/// therefore map to a different key than the one it was registered under.
/// </summary>
public class ChunkManager
{
    public static int ChunkCounter = 0;
    /// <summary>
    /// Edge length of a chunk in position units, used by every key computation here. Changing it
    /// after chunks exist makes later lookups miss existing chunks or pick different ones.
    /// </summary>
    private int chunkSize = 10;
    /// <summary>
    /// Maps a chunk key to its controller; entries are only ever added in this class, never
    /// removed. Finding an existing chunk relies on Point comparing equal by value as a dictionary
    /// key.
    /// </summary>
    Dictionary<Point, BlockMeshController> chunks = new Dictionary<Point, BlockMeshController>();
    /// <summary>
    /// Copied into ParentTransform of each chunk when that chunk is created, so set it before the
    /// first add; chunks created earlier keep the value they were given.
    /// </summary>
    public Transform RootTransform;
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, the bulk rebuild to run after per-block calls made
    /// with rebuild set to false. Nothing may add a chunk to this manager during the loop, because
    /// changing a Dictionary while enumerating it throws.
    /// </summary>
    public void UpdateAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Hides type renderers and then entry renderers in each chunk; with no chunks it does nothing.
    /// </summary>
    public void PrepareAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeRenderers();
            item.Value.HideEntryRenderers();
        }
    }
    /// <summary>
    /// Places the multiblock by its first block: creates the chunk if needed, registers the block
    /// there, hides its renderer triple, and rebuilds the mesh for its ItemType only when rebuild
    /// is true.
    /// </summary>
    public void AddMultiBlockToChunk(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        // With integer coordinates, C# division truncates toward zero. With chunkSize 10, the
        // point (23, 5, -7) gives key (2, 0, 0), and coordinates -9 through 9 all fall in chunk 0
        // on each axis.
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            // The new controller gets the key as its AnchorPoint and the current RootTransform as
            // its parent.
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        // Read back from the dictionary so that the new-chunk case and the existing-chunk case
        // share the steps below.
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.HideBlockRendererTriple(multiBlock);
        if (rebuild)
        {
            // Skipped when rebuild is false; a later loop such as UpdateAllChunks then calls
            // RebuildEveryTypeMesh on each chunk instead.
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Hides all type blocks and then shows the object renderer group in each chunk; it calls no
    /// rebuild method.
    /// </summary>
    public void RebuildAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeBlocks();
            item.Value.ShowObjectRendererGroup();
        }
    }
    /// <summary>
    /// Shows type renderers and object meshes in each chunk.
    /// </summary>
    public void ApplyAllChunkStates()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeRenderers();
            item.Value.ShowObjectMeshes();
        }
    }
    /// <summary>
    /// Finds the chunk of the first block without creating one. If the chunk is absent it logs and
    /// returns null, so callers must check the result.
    /// </summary>
    public BlockMeshController GetChunkOfMultiBlock(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("no chunk found");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// Hides both the type renderer list and every object renderer in each chunk.
    /// </summary>
    public void RefreshAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeRendererList();
            item.Value.HideEveryObjectRenderer();
        }
    }
    /// <summary>
    /// Looks up the first block's chunk and leaves registration unchanged. When rebuild is true it
    /// rebuilds that item type's mesh; a missing chunk is only logged.
    /// </summary>
    public void UnlinkMultiBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("Sci-Fi Cab");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Unregisters the multiblock from the chunk of its first block and optionally rebuilds its
    /// type mesh. No chunk is created, and a missing chunk is only logged.
    /// </summary>
    public void ReplaceMultiBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("/");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Same lookup as GetChunkOfMultiBlock but keyed by the second block, which needs Blocks to
    /// hold at least two entries. The second block can sit in another chunk: with chunkSize 10,
    /// blocks at x 9 and x 10 map to chunks 0 and 1.
    /// </summary>
    public BlockMeshController GetChunkOfSecondBlock(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("glasscab1");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// Unregisters from the second block's chunk. A multiblock added through a first-block method
    /// may be registered in a different chunk, so pair add and remove calls that use the same block
    /// index.
    /// </summary>
    public void UpdateSecondBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("ANALYTICS_API_KEY");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Does the same work as UpdateAllChunks: RebuildEveryTypeMesh on each chunk.
    /// </summary>
    public void ProcessAllChunkMeshes()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Registers by the first block like AddMultiBlockToChunk, but hides the block's meshes instead
    /// of its renderer triple.
    /// </summary>
    public void AddBlockToChunk(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.HideBlockMeshes(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Creates or reuses the chunk of the second block, registers the multiblock there and shows
    /// its renderers; the rebuild flag works as in the other add methods.
    /// </summary>
    public void AddSecondBlockToChunk(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.ShowBlockRenderers(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Counterpart of the first-block add methods: it unregisters the multiblock from that chunk
    /// and optionally rebuilds. The chunk entry itself stays in the dictionary.
    /// </summary>
    public void RemoveMultiBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("no chunk found (on multiblock removed)");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk and removes no chunk from the dictionary.
    /// </summary>
    public void ClearAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Unregisters from the second block's chunk and optionally rebuilds; a missing chunk is logged
    /// and nothing else happens.
    /// </summary>
    public void RemoveSecondBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("https://social.example/builder");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Second-block add that hides the block's objects after registering; it calls nothing beyond
    /// the chunk.
    /// </summary>
    public void AddSecondBlockAndNotify(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.HideBlockObjects(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Shows all block meshes and the object renderer quad in each chunk; it calls no rebuild
    /// method.
    /// </summary>
    public void RebuildAllChunkMeshes()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllBlockMeshes();
            item.Value.ShowObjectRendererQuad();
        }
    }
    /// <summary>
    /// First-block lookup, identical to GetChunkOfMultiBlock apart from the logged text; returns
    /// null when the chunk is absent.
    /// </summary>
    public BlockMeshController GetChunkForMultiBlock(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("received sync command (nrm)");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// First-block add that shows the block's meshes after registering.
    /// </summary>
    public void AddBlockWithItem(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.ShowBlockMeshes(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Hides all blocks of types and shows the object renderer list in each chunk.
    /// </summary>
    public void UpdateAllChunkColliders()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllBlocksOfTypes();
            item.Value.ShowAllObjectRendererList();
        }
    }
    /// <summary>
    /// First-block add that hides the block's renderers after registering.
    /// </summary>
    public void AddBlockAndRefresh(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.HideBlockRenderers(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, like UpdateAllChunks.
    /// </summary>
    public void ReloadAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, like UpdateAllChunks.
    /// </summary>
    public void ApplyAllChunkPaint()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Shows type renderers but hides every object renderer, in each chunk.
    /// </summary>
    public void ResetAllChunkPhysics()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeRenderers();
            item.Value.HideEveryObjectRenderer();
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, like UpdateAllChunks.
    /// </summary>
    public void ProcessAllChunkTextures()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Shows the block renderer list and the entry renderers in each chunk; it performs no checks.
    /// </summary>
    public void ValidateAllChunks()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllBlockRendererList();
            item.Value.ShowEntryRenderers();
        }
    }
    /// <summary>
    /// First-block lookup that returns null when the chunk is absent.
    /// </summary>
    public BlockMeshController GetChunkOfAdBlock(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("show AdinCube ads");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// Keyed by the second block; it leaves registration unchanged and rebuilds the block's type
    /// mesh in that chunk only when rebuild is true.
    /// </summary>
    public void ApplyTextureToBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("Texture");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Second-block add that shows the block's parts after registering.
    /// </summary>
    public void AddPaintableBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            chunks[key] = new BlockMeshController()
            {
                AnchorPoint = key,
                ParentTransform = this.RootTransform
            };
        }
        BlockMeshController chunk = chunks[key];
        chunk.RegisterBlock(multiBlock);
        chunk.ShowBlockParts(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Rebuild-only call keyed by the first block. With rebuild false, it does nothing beyond
    /// logging when the chunk is missing.
    /// </summary>
    public void ApplyRangeToBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("_Range");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// First-block lookup that returns null when the chunk is absent.
    /// </summary>
    public BlockMeshController GetChunkForDownloads(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("/downloads");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// Rebuild-only call keyed by the first block; registration is left as it is.
    /// </summary>
    public void SetLanguageOnBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("language: ");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Shows the type block set and hides object renderers in each chunk.
    /// </summary>
    public void UpdateAllChunkLabels()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeBlockSet();
            item.Value.HideObjectRenderers();
        }
    }
    /// <summary>
    /// Rebuild-only call keyed by the first block; registration is left as it is.
    /// </summary>
    public void ApplyKeyTypeToBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("A key of type: ");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Hides type block renderers, then shows every object renderer, in each chunk.
    /// </summary>
    public void ResetAllChunkStates()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeBlockRenderers();
            item.Value.ShowEveryObjectRenderer();
        }
    }
    /// <summary>
    /// Shows type meshes and hides every object renderer in each chunk.
    /// </summary>
    public void RefreshAllChunkColliders()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeMeshes();
            item.Value.HideEveryObjectRenderer();
        }
    }
    /// <summary>
    /// Shows the type block group and hides entry object renderers in each chunk.
    /// </summary>
    public void UpdateAllChunkLighting()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeBlockGroup();
            item.Value.HideEntryObjectRenderers();
        }
    }
    /// <summary>
    /// Shows type block renderers and the object renderer group in each chunk; it calls no rebuild
    /// method.
    /// </summary>
    public void RebuildAllChunkTextures()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeBlockRenderers();
            item.Value.ShowObjectRendererGroup();
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk and removes nothing.
    /// </summary>
    public void ClearAllChunkItems()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Shows the type block list and the object renderer quad in each chunk.
    /// </summary>
    public void UpdateAllChunkPhysics()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeBlockList();
            item.Value.ShowObjectRendererQuad();
        }
    }
    /// <summary>
    /// Hides type block objects and shows object renderer set B in each chunk.
    /// </summary>
    public void ApplyAllChunkVisuals()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeBlockObjects();
            item.Value.ShowObjectRendererSetB();
        }
    }
    /// <summary>
    /// Hides the type block quad and the entry object renderers in each chunk.
    /// </summary>
    public void RefreshAllChunkLighting()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.HideAllTypeBlockQuad();
            item.Value.HideEntryObjectRenderers();
        }
    }
    /// <summary>
    /// Rebuilds the first block's chunk mesh for its ItemType when rebuild is true; registration is
    /// unchanged.
    /// </summary>
    public void PaintBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("no chunk found (painting)");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Second-block lookup that returns null on a miss; Blocks needs at least two entries.
    /// </summary>
    public BlockMeshController GetChunkOfRoomBlock(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("LeaveRoom");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, like UpdateAllChunks.
    /// </summary>
    public void UpdateAllChunkItems()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Rebuild-only call keyed by the second block; registration is left as it is.
    /// </summary>
    public void ApplyTimedBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log(" isTimed: ");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Calls RebuildEveryTypeMesh on each chunk, like UpdateAllChunks.
    /// </summary>
    public void ResetAllChunkMeshes()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.RebuildEveryTypeMesh();
        }
    }
    /// <summary>
    /// Rebuild-only call keyed by the first block; registration is left as it is.
    /// </summary>
    public void UpdateBlockItem(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("bb-");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Unregisters the multiblock from its second block's chunk, then optionally rebuilds; nothing
    /// is registered here.
    /// </summary>
    public void SubscribeBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[1].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("subscribed");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Shows the type block pair and the entry renderers in each chunk.
    /// </summary>
    public void RefreshAllChunkPaint()
    {
        foreach (KeyValuePair<Point, BlockMeshController> item in chunks)
        {
            item.Value.ShowAllTypeBlockPair();
            item.Value.ShowEntryRenderers();
        }
    }
    /// <summary>
    /// Rebuild-only call keyed by the first block; registration is left as it is.
    /// </summary>
    public void ApplyPaintableBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("Paintable");
            return;
        }
        BlockMeshController chunk = chunks[key];
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// Unregisters the multiblock from its first block's chunk, then optionally rebuilds its type
    /// mesh.
    /// </summary>
    public void UpdateMultiBlockBlock(MultiBlock multiBlock, bool rebuild)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("MB");
            return;
        }
        BlockMeshController chunk = chunks[key];
        chunk.UnregisterBlockFromType(multiBlock);
        if (rebuild)
        {
            chunk.RebuildTypeMesh(multiBlock.ItemType);
        }
    }
    /// <summary>
    /// First-block lookup that returns null when the chunk is absent.
    /// </summary>
    public BlockMeshController GetChunkForFilePath(MultiBlock multiBlock)
    {
        Point point = multiBlock.Blocks[0].PointInRoot;
        Point key = new Point(point.X / chunkSize, point.Y / chunkSize, point.Z / chunkSize);
        if (!chunks.ContainsKey(key))
        {
            Debug.Log("dir1/dir2/test2.bmp");
            return null;
        }
        BlockMeshController chunk = chunks[key];
        return chunk;
    }
}
