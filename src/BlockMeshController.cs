/// <summary>
/// Groups MultiBlock parts by BlockType and bakes each group into one combined mesh per type, on a
/// GameObject placed under ParentTransform, with one submesh per material key. Registering or
/// unregistering a block updates blocksByType and then calls RebuildTypeMesh for that type.
/// RebuildTypeMesh creates the type's GameObject on first use and replaces its mesh on later calls.
/// The remaining methods toggle MeshRenderer.enabled on two separate sets: the original renderers
/// of registered blocks (one block, one type or all types) and the combined renderers held in
/// meshObjects; rebuilding changes the enabled state of neither set. ChunkManager.ChunkCounter is
/// raised for each mesh created here and lowered for each one destroyed.
/// </summary>
public class BlockMeshController
{
    /// <summary>
    /// Parent of every combined-mesh GameObject. It also supplies the worldToLocalMatrix that maps
    /// world-space geometry back into its own space, so it must be assigned before rebuilding any
    /// type that has a block list.
    /// </summary>
    public UnityEngine.Transform ParentTransform;
    /// <summary>
    /// Registered blocks per type. A type's list is created on its first registration and stays,
    /// possibly empty, after its blocks are removed. List.Add doesn't check for duplicates, so a
    /// block registered twice is combined twice.
    /// </summary>
    private System.Collections.Generic.Dictionary<BlockType,System.Collections.Generic.List<MultiBlock>> blocksByType = new System.Collections.Generic.Dictionary<BlockType,System.Collections.Generic.List<MultiBlock>>();
    public Point AnchorPoint;
    /// <summary>
    /// One combined-mesh GameObject per type, created lazily by RebuildTypeMesh and never removed
    /// here. Each carries a MeshRenderer from construction and a MeshFilter added right after, and
    /// the object-level Show/Hide methods and the rebuild both rely on these components.
    /// </summary>
    private System.Collections.Generic.Dictionary<BlockType,UnityEngine.GameObject> meshObjects = new System.Collections.Generic.Dictionary<BlockType,UnityEngine.GameObject>();
    /// <summary>
    /// Disables every renderer of one block; the block needn't be registered.
    /// </summary>
    public void HideBlockRenderers(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Enables the renderers of every block registered under type; an unknown type is ignored.
    /// </summary>
    public void ShowTypeRenderers(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables one block's renderers, with the same loop as HideBlockRenderers.
    /// </summary>
    public void HideBlockMeshes(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Disables the combined renderer of each type that has been rebuilt at least once; before any
    /// rebuild meshObjects is empty and nothing happens.
    /// </summary>
    public void HideEntryRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Disables the renderers of all registered blocks across every type.
    /// </summary>
    public void HideAllTypeRenderers()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Toggles the block renderers, not the combined meshes: it disables every registered block's
    /// renderers.
    /// </summary>
    public void HideAllTypeMeshes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Re-enables every renderer of one block, registered or not.
    /// </summary>
    public void ShowBlockRenderers(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = true;
    }
    /// <summary>
    /// Enables the block renderers registered under type; it leaves the combined mesh object alone.
    /// </summary>
    public void ShowTypeMeshes(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables each registered block's renderers for all types.
    /// </summary>
    public void HideAllTypeBlocks()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Adds the block under its ItemType, creating the list on first use, and immediately rebuilds
    /// that type. Each registration therefore recombines every block of the type, not just the new
    /// one.
    /// </summary>
    public void RegisterBlock(MultiBlock block)
    {
        if (!blocksByType.ContainsKey(block.ItemType))
            blocksByType[block.ItemType] = new System.Collections.Generic.List<MultiBlock>();
        blocksByType[block.ItemType].Add(block);
        RebuildTypeMesh(block.ItemType);
    }
    /// <summary>
    /// Disables every combined-mesh renderer in meshObjects.
    /// </summary>
    public void HideEntryObjectRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// RebuildTypeMesh adds no keys to blocksByType, so enumerating its Keys here doesn't change
    /// the collection mid-loop. Types that exist only in meshObjects are not rebuilt.
    /// </summary>
    public void RebuildAllTypeObjects()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            RebuildTypeMesh(blockType);
        }
    }
    /// <summary>
    /// Disables the block renderers of one type; an unregistered type is skipped.
    /// </summary>
    public void HideTypeRenderers(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables the registered block renderers of one type, not its combined object.
    /// </summary>
    public void HideTypeMeshes(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables one block's renderers.
    /// </summary>
    public void ShowBlockMeshes(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = true;
    }
    /// <summary>
    /// Enables all block renderers of the given type if it has a list.
    /// </summary>
    public void ShowTypeBlocks(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables every combined-mesh renderer created so far.
    /// </summary>
    public void ShowEntryRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Despite the name, enables the block renderers of type rather than its combined object.
    /// </summary>
    public void ShowTypeObjects(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Rebuilds a type's combined mesh in two stages. First, parts are merged per material key into
    /// single-submesh meshes. Then those meshes are combined without merging, so submesh i lines up
    /// with materials[i]. It runs even when the type has no block list; then the GameObject is
    /// created, or its old mesh destroyed, and no new mesh is assigned.
    /// </summary>
    public void RebuildTypeMesh(BlockType type)
    {
        // The first call for a type builds the GameObject. An identity local transform under
        // ParentTransform makes its local space equal to the parent's, which the
        // worldToLocalMatrix step below depends on.
        if (!meshObjects.ContainsKey(type))
        {
            meshObjects[type] = new UnityEngine.GameObject("Mesh-" + type.ToString(), typeof(UnityEngine.MeshRenderer));
            meshObjects[type].AddComponent<UnityEngine.MeshFilter>();
            UnityEngine.Transform meshTransform = meshObjects[type].transform;
            meshTransform.parent = ParentTransform;
            meshTransform.localPosition = UnityEngine.Vector3.zero;
            meshTransform.localRotation = UnityEngine.Quaternion.identity;
            meshTransform.localScale = UnityEngine.Vector3.one;
        }
        else
        {
            // Later calls free the previous combined mesh before building its replacement, and
            // take it off ChunkCounter to balance the increment made when it was created.
            UnityEngine.Object.DestroyImmediate(meshObjects[type].GetComponent<UnityEngine.MeshFilter>().sharedMesh);
            ChunkManager.ChunkCounter--;
        }
        if (blocksByType.ContainsKey(type))
        {
            System.Collections.Generic.List<MultiBlock> blocks = blocksByType[type];
            // Part meshes grouped by material key. The order of this dictionary's keys sets both
            // the submesh order and the material order below.
            System.Collections.Generic.Dictionary<MaterialKey,System.Collections.Generic.List<UnityEngine.CombineInstance>> instancesByMaterial = new System.Collections.Generic.Dictionary<MaterialKey,System.Collections.Generic.List<UnityEngine.CombineInstance>>();
            foreach (MultiBlock block in blocks)
            {
                for (int i = 0; i < block.MeshRenderers.Count; i++)
                {
                    UnityEngine.MeshRenderer renderer = block.MeshRenderers[i];
                    // MaterialTypes is read with the same index as MeshRenderers, so it needs an
                    // entry for every renderer index.
                    MaterialKind kind = block.MaterialTypes[i];
                    // In Unity, reading renderer.material returns the renderer's own material
                    // instance, creating it from the shared material on first access.
                    MaterialKey key = new MaterialKey(kind, renderer.material);
                    // The first renderer seen for a key stores a copy of its material in the
                    // cache. Later renderers whose keys compare equal reuse that entry, so the
                    // whole group is drawn with that first copy.
                    if (MaterialCache.Instance.GetMaterial(key) == null)
                        MaterialCache.Instance.CacheMaterial(key, new UnityEngine.Material(renderer.material));
                    // Each renderer needs a MeshFilter on the same GameObject; otherwise
                    // GetComponent returns null and reading sharedMesh throws.
                    UnityEngine.MeshFilter filter = renderer.GetComponent<UnityEngine.MeshFilter>();
                    UnityEngine.CombineInstance instance;
                    instance = new UnityEngine.CombineInstance();
                    instance.mesh = filter.sharedMesh;
                    // Baking with localToWorldMatrix puts every part's vertices in world space, so
                    // parts from differently placed blocks share one coordinate space.
                    instance.transform = filter.transform.localToWorldMatrix;
                    if (!instancesByMaterial.ContainsKey(key))
                        instancesByMaterial[key] = new System.Collections.Generic.List<UnityEngine.CombineInstance>();
                    instancesByMaterial[key].Add(instance);
                }
            }
            System.Collections.Generic.List<UnityEngine.CombineInstance> subMeshes = new System.Collections.Generic.List<UnityEngine.CombineInstance>();
            System.Collections.Generic.List<UnityEngine.Material> materials = new System.Collections.Generic.List<UnityEngine.Material>();
            foreach (MaterialKey materialKey in instancesByMaterial.Keys)
            {
                UnityEngine.Mesh subMesh = new UnityEngine.Mesh();
                // Each mesh created here adds one to ChunkCounter, and each destroyed one
                // subtracts one. With two material keys a rebuild goes +2, then +1, then −2; with
                // the −1 for the old mesh, the counter nets +1 on a type's first build and 0 on
                // later ones.
                ChunkManager.ChunkCounter++;
                // The default CombineMeshes overload applies each instance's matrix and merges the
                // group's parts into a single submesh.
                subMesh.CombineMeshes(instancesByMaterial[materialKey].ToArray());
                UnityEngine.CombineInstance subInstance;
                subInstance = new UnityEngine.CombineInstance();
                subInstance.mesh = subMesh;
                // worldToLocalMatrix carries world-space vertices into ParentTransform's space.
                // Example: a part at world (10,0,5) with an unrotated, unscaled parent at (8,0,0)
                // lands at local (2,0,5); the mesh object sits at the parent's origin, so it draws
                // at world (10,0,5) again.
                subInstance.transform = ParentTransform.worldToLocalMatrix;
                subMeshes.Add(subInstance);
                // Appended in the same loop as subMeshes, which keeps material i paired with
                // submesh i.
                materials.Add(MaterialCache.Instance.GetMaterial(materialKey));
            }
            UnityEngine.Mesh combined = new UnityEngine.Mesh();
            ChunkManager.ChunkCounter++;
            // Passing false for mergeSubMeshes keeps one submesh per material key: keys A and B
            // give submeshes 0 and 1, drawn with materials[0] and materials[1]. An empty block
            // list yields an empty mesh and an empty material array.
            combined.CombineMeshes(subMeshes.ToArray(),false);
            // The new combined mesh is the one the next rebuild destroys in the else branch above.
            meshObjects[type].GetComponent<UnityEngine.MeshFilter>().sharedMesh = combined;
            meshObjects[type].GetComponent<UnityEngine.MeshRenderer>().materials = materials.ToArray();
            // The intermediate meshes can be freed only now, because CombineMeshes has already
            // copied their data into combined; destroying them earlier would leave nothing to
            // copy.
            foreach (UnityEngine.CombineInstance subInstanceEntry in subMeshes)
            {
                UnityEngine.Object.DestroyImmediate(subInstanceEntry.mesh);
                ChunkManager.ChunkCounter--;
            }
        }
    }
    /// <summary>
    /// Disables every registered block renderer of every type.
    /// </summary>
    public void HideAllBlocksOfTypes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables the block renderers registered under type, if any.
    /// </summary>
    public void HideTypeBlockRenderers(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables the block renderers registered under type, if any.
    /// </summary>
    public void ShowTypeBlockRenderers(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllTypeBlockRenderers()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables every registered block's renderers; combined objects are untouched.
    /// </summary>
    public void HideAllTypeBlockMeshes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables the block renderers of one registered type.
    /// </summary>
    public void ShowTypeBlockMeshes(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables the renderers of every registered block, not the combined GameObjects.
    /// </summary>
    public void HideAllTypeBlockObjects()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables all block renderers across all types.
    /// </summary>
    public void HideEveryBlockRenderer()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables one block's renderers; its GameObjects stay active.
    /// </summary>
    public void HideBlockObjects(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Disables the block renderers of type; unknown types are skipped.
    /// </summary>
    public void HideTypeBlockObjects(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables every renderer of every block of the given type.
    /// </summary>
    public void ShowTypeRendererSet(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllBlockRendererList()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables every registered block renderer in all types.
    /// </summary>
    public void ShowAllBlockRenderers()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables all registered block renderers.
    /// </summary>
    public void ShowAllBlockRendererList()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables the renderer on each combined-mesh object.
    /// </summary>
    public void HideAllObjectRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Enables the renderer on each combined-mesh object.
    /// </summary>
    public void ShowAllObjectRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Disables every renderer of a single block.
    /// </summary>
    public void HideBlockParts(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllTypeRendererList()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables the block renderers of one type, if it is registered.
    /// </summary>
    public void HideTypeRendererSet(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables every renderer of a single block.
    /// </summary>
    public void ShowBlockParts(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = true;
    }
    /// <summary>
    /// Disables all block renderers registered under type.
    /// </summary>
    public void HideTypeParts(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Rebuilds each type that has a block list, the same way RebuildAllTypeObjects does.
    /// </summary>
    public void RebuildEveryTypeMesh()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            RebuildTypeMesh(blockType);
        }
    }
    /// <summary>
    /// Enables all combined-mesh renderers.
    /// </summary>
    public void ShowEveryObjectRenderer()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Removes the first matching entry, if the type has a list, and then rebuilds. The rebuild
    /// runs even for a never-registered type and creates that type's GameObject.
    /// </summary>
    public void UnregisterBlockAndRebuildType(MultiBlock block)
    {
        if (blocksByType.ContainsKey(block.ItemType))
            blocksByType[block.ItemType].Remove(block);
        RebuildTypeMesh(block.ItemType);
    }
    /// <summary>
    /// Enables all registered block renderers.
    /// </summary>
    public void ShowAllTypeRenderers()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables block renderers for all types, leaving the combined objects as they are.
    /// </summary>
    public void ShowAllTypeMeshes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables all combined-mesh renderers.
    /// </summary>
    public void HideAllObjectRendererList()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Enables the block renderers of one type.
    /// </summary>
    public void ShowTypeRendererList(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables all combined-mesh renderers.
    /// </summary>
    public void ShowAllObjectRendererList()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Enables the block renderers registered under type.
    /// </summary>
    public void ShowTypeBlockSet(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables each registered block renderer.
    /// </summary>
    public void ShowAllTypeBlockRenderers()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables every combined-mesh renderer.
    /// </summary>
    public void HideEveryObjectRenderer()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Enables every registered block renderer, not the combined meshes.
    /// </summary>
    public void ShowAllTypeBlockMeshes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Turns off the combined objects' renderers; their meshes remain assigned.
    /// </summary>
    public void HideEveryObjectMesh()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Disables all combined-mesh renderers.
    /// </summary>
    public void HideObjectRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Takes no type and disables the block renderers of every registered type.
    /// </summary>
    public void HideTypeBlockEntries()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables all combined-mesh renderers.
    /// </summary>
    public void ShowObjectRenderers()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Enables the block renderers of one type, if registered.
    /// </summary>
    public void ShowTypeBlockEntries(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables the combined objects' renderers; no mesh is rebuilt.
    /// </summary>
    public void ShowAllObjectMeshes()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Enables every registered block renderer.
    /// </summary>
    public void ShowAllBlockMeshes()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables every combined-mesh renderer.
    /// </summary>
    public void ShowObjectRendererSet()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Disables the block renderers registered under type.
    /// </summary>
    public void HideTypeBlockList(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables all block renderers in every type.
    /// </summary>
    public void ShowAllTypeBlockList()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables the combined-mesh renderers.
    /// </summary>
    public void ShowObjectMeshes()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Same steps as RegisterBlock: add under ItemType, then rebuild that type's whole mesh.
    /// </summary>
    public void RegisterBlockForType(MultiBlock block)
    {
        if (!blocksByType.ContainsKey(block.ItemType))
            blocksByType[block.ItemType] = new System.Collections.Generic.List<MultiBlock>();
        blocksByType[block.ItemType].Add(block);
        RebuildTypeMesh(block.ItemType);
    }
    /// <summary>
    /// Disables one block's renderers.
    /// </summary>
    public void HideBlockRendererSet(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Same steps as UnregisterBlockAndRebuildType, including the rebuild for a type with no list.
    /// </summary>
    public void UnregisterBlockFromType(MultiBlock block)
    {
        if (blocksByType.ContainsKey(block.ItemType))
            blocksByType[block.ItemType].Remove(block);
        RebuildTypeMesh(block.ItemType);
    }
    /// <summary>
    /// Enables every registered block renderer.
    /// </summary>
    public void ShowAllBlockRendererSet()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables one block's renderers.
    /// </summary>
    public void ShowBlockRendererSet(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = true;
    }
    /// <summary>
    /// Disables one block's renderers; its meshes are untouched.
    /// </summary>
    public void HideBlockMeshSet(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Disables every renderer of one block.
    /// </summary>
    public void HideBlockRendererPair(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Enables all registered block renderers.
    /// </summary>
    public void ShowAllBlockRendererPair()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables the block renderers of type; an unknown type does nothing.
    /// </summary>
    public void HideTypeBlockSet(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables every combined-mesh renderer.
    /// </summary>
    public void ShowObjectRendererPair()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllTypeBlockPair()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables all registered block renderers.
    /// </summary>
    public void ShowAllTypeBlockPair()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables every block renderer across all types.
    /// </summary>
    public void ShowAllTypeBlockSet()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables every registered block renderer.
    /// </summary>
    public void ShowAllTypeBlockTriple()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables one block's renderers.
    /// </summary>
    public void HideBlockRendererTriple(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Enables the block renderers of the given type.
    /// </summary>
    public void ShowTypeBlockTriple(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables every combined-mesh renderer.
    /// </summary>
    public void HideObjectRendererPair()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
    /// <summary>
    /// Enables every combined-mesh renderer.
    /// </summary>
    public void ShowObjectRendererTriple()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Enables the combined renderer of each type built so far.
    /// </summary>
    public void ShowObjectRendererQuad()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Disables one block's renderers.
    /// </summary>
    public void HideBlockRendererQuad(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = false;
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllTypeBlockQuad()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables all combined-mesh renderers.
    /// </summary>
    public void ShowObjectRendererSetB()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Enables the block renderers of type, if it has a list.
    /// </summary>
    public void ShowTypeBlockGroup(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables the block renderers of type, with the same loop as ShowTypeBlockGroup.
    /// </summary>
    public void ShowTypeBlockGroupTwo(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Enables the combined-mesh renderers.
    /// </summary>
    public void ShowObjectRendererGroup()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
    }
    /// <summary>
    /// Disables all registered block renderers.
    /// </summary>
    public void HideAllTypeBlockGroup()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Disables the block renderers of one type.
    /// </summary>
    public void HideTypeBlockGroup(BlockType type)
    {
        if (blocksByType.ContainsKey(type))
        {
            foreach (MultiBlock block in blocksByType[type])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = false;
        }
    }
    /// <summary>
    /// Enables every renderer of one block.
    /// </summary>
    public void ShowBlockRendererGroup(MultiBlock block)
    {
        foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
            renderer.enabled = true;
    }
    /// <summary>
    /// Enables all registered block renderers.
    /// </summary>
    public void ShowAllTypeBlockGroup()
    {
        foreach (BlockType blockType in blocksByType.Keys)
        {
            foreach (MultiBlock block in blocksByType[blockType])
                foreach (UnityEngine.MeshRenderer renderer in block.MeshRenderers)
                    renderer.enabled = true;
        }
    }
    /// <summary>
    /// Disables the combined renderer of every type built so far.
    /// </summary>
    public void HideObjectRendererGroup()
    {
        foreach (System.Collections.Generic.KeyValuePair<BlockType,UnityEngine.GameObject> entry in meshObjects)
            entry.Value.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
    }
}
