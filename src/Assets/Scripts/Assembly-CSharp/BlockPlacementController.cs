/*
 * Turns player input into placed blocks. A press either places one block at once (when UseGrid is
 * on) or starts a drag, and a later press ends the drag. While dragging, SetDragging(true) makes a
 * temporary copy of the cursor preview, LineRoot. SpawnBlocks uses LineRoot's local space to lay
 * out a box of BlockPrefab copies between DragStart and DragEnd. PlaceBlocks then joins those
 * copies to a Root, or builds a new jointed Root when they attach to a bearing. IsDragging,
 * LineRoot and lastActionTime are shared between these steps, so LineRoot must exist before
 * SpawnBlocks runs and is destroyed by SetDragging(false).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockPlacementController : ChainedPartBase
{
    public UnityEngine.GameObject PlacementPreview;
    public UnityEngine.GameObject PlacedPreview;
    public UnityEngine.GameObject MirrorProxy;
    public UnityEngine.Transform LineRoot;
    public UnityEngine.GameObject BlockPrefab;
    public UnityEngine.AudioSource PlaceAudio;
    public BlockPlacer2 Placer;
    public DraggingPreviewUpdater DragUpdater;
    public UnityEngine.Vector3 DragStart;
    public UnityEngine.Vector3 DragEnd;
    public bool IsDragging;
    /// <summary>
    /// Time of the last ResetActionTimer or RestartActionTimer call; ProcessPlacementInput ignores
    /// presses within 0.1 seconds of it.
    /// </summary>
    private float lastActionTime;

    /// <summary>
    /// Per-frame step: while dragging it advances the drag preview, otherwise it lets the placer
    /// turn the cursor preview; HandleLateUpdate has the same body.
    /// </summary>
    public override void UpdatePlacement()
    {
        if (IsDragging)
        {
            DragUpdater.Update();
        }
        else
        {
            Placer.RotateQuarterTurn();
        }
    }

    public override void ProcessPlacementInput()
    {
        // Debounce: with lastActionTime at 5.00, a press at 5.05 gives 0.05 < 0.1 and is dropped.
        if (UnityEngine.Time.time - lastActionTime < 0.1f)
        {
            return;
        }
        // The press that ends a drag only places blocks if the drag preview is visible and not
        // colliding, but SetDragging(false) runs either way, so LineRoot is destroyed even when
        // nothing is placed.
        if (IsDragging)
        {
            if (PlacedPreview.activeSelf && !PlacedPreview.GetComponent<Preview>().IsCollided)
            {
                GameObject _Mb;
                // UseGrid is passed as singleBlock, so with the grid on only one block, at
                // DragStart, is spawned; otherwise a whole box is.
                GameObject[] _Boxes = SpawnBlocks(out _Mb, UseGrid);
                PlaceBlocks(_Mb, _Boxes);
            }
            SetDragging(false);
        }
        else
        {
            // In grid mode one press does the whole cycle. It enters drag mode to create LineRoot,
            // records the start point, spawns and places, then leaves drag mode. Without the grid
            // the press only starts a drag.
            if (UseGrid)
            {
                if (PlacementPreview.activeSelf && !PlacementPreview.GetComponent<Preview>().IsCollided)
                {
                    SetDragging(true);
                    // Set after SetDragging(true) because SpawnBlocks converts DragStart into the
                    // local space of the LineRoot created there.
                    DragStart = PlacementPreview.transform.position;
                    GameObject _Mb;
                    GameObject[] _Boxes = SpawnBlocks(out _Mb, UseGrid);
                    PlaceBlocks(_Mb, _Boxes);
                    SetDragging(false);
                }
            }
            else
            {
                SetDragging(true);
            }
        }
    }

    /// <summary>
    /// Static, so every instance shares one grid setting.
    /// </summary>
    public static bool UseGrid = false;

    /// <summary>
    /// Hides the cursor preview, the drag preview and the mirror proxy; HidePreviews and
    /// ResetPreviews do exactly the same and leave IsDragging and LineRoot untouched.
    /// </summary>
    public void HideAllPreviews()
    {
        PlacementPreview.SetActive(false);
        PlacedPreview.SetActive(false);
        MirrorProxy.SetActive(false);
    }

    public void HidePreviews()
    {
        PlacementPreview.SetActive(false);
        PlacedPreview.SetActive(false);
        MirrorProxy.SetActive(false);
    }

    public override void ResetPreviews()
    {
        PlacementPreview.SetActive(false);
        PlacedPreview.SetActive(false);
        MirrorProxy.SetActive(false);
    }

    /// <summary>
    /// Shows only the cursor preview.
    /// </summary>
    public void ShowStartPreview()
    {
        PlacementPreview.SetActive(true);
        PlacedPreview.SetActive(false);
        MirrorProxy.SetActive(false);
    }

    /// <summary>
    /// Same logic as HandleFixedUpdate: if LineRoot has been destroyed while still dragging, drag
    /// mode is left instead of updating the drag preview.
    /// </summary>
    public void ConfirmDragPreview()
    {
        if (IsDragging)
        {
            if (!LineRoot)
            {
                SetDragging(false);
            }
            else
            {
                DragUpdater.FixedUpdate();
            }
        }
        else
        {
            Placer.UpdatePlacementPreview();
        }
    }

    /// <summary>
    /// Shows the cursor and drag previews together, with the mirror proxy hidden.
    /// </summary>
    public void ShowPreviewPair()
    {
        PlacementPreview.SetActive(true);
        PlacedPreview.SetActive(true);
        MirrorProxy.SetActive(false);
    }

    /// <summary>
    /// Converts both drag ends into LineRoot local space and steps one unit per axis from a toward
    /// b. Each axis spawns RoundToInt(|b−a|)+1 positions. For example, a=(0,0,0) and b=(2,0,−1)
    /// give x 0,1,2, z 0,−1 and a single y row, so six blocks, all using LineRoot's rotation.
    /// </summary>
    private UnityEngine.GameObject[] SpawnBlocks(out UnityEngine.GameObject firstBlock, bool singleBlock)
    {
        UnityEngine.Vector3 a = LineRoot.transform.InverseTransformPoint(DragStart);
        UnityEngine.Vector3 b = LineRoot.transform.InverseTransformPoint(DragEnd);
        float _SubX = b.x - a.x;
        float _NumCols = Mathf.Abs(b.x - a.x);
        // Guards the division: an axis with no extent gets step 0/1 = 0 and its loop runs once.
        if (_NumCols == 0) {
            _NumCols = 1;
        }
        // Step is the sign of the difference (±1) whenever the difference is non-zero, so
        // fractional extents still step whole units.
        float _StepX = _SubX / _NumCols;
        List<GameObject> spawned = new List<GameObject>();
        firstBlock = null;
        
        if (singleBlock == false)
        {
            for (int _CountX = 0; _CountX <= Mathf.RoundToInt(Mathf.Abs(b.x - a.x)); _CountX++)
            {
                float _X = a.x + (_CountX * _StepX);
                float _SubZ = b.z - a.z;
                float _NumLines = Mathf.Abs(b.z - a.z);
                if (_NumLines == 0) {
                    _NumLines = 1;
                }
                float _StepZ = _SubZ / _NumLines;
                for (int _CountZ = 0; _CountZ <= Mathf.RoundToInt(Mathf.Abs(b.z - a.z)); _CountZ++)
                {
                    float _Z = a.z + (_CountZ * _StepZ);
                    // Rows, Y (Vertical)
                    float _SubY = b.y - a.y;
                    float _NumRows = Mathf.Abs(b.y - a.y);
                    if (_NumRows == 0) {
                        _NumRows = 1;
                    }
                    float _StepY = _SubY / _NumRows;
                    // Innermost loop fills the vertical axis for each x/z column.
                    for (int _CountRow = 0; _CountRow <= Mathf.RoundToInt(Mathf.Abs(b.y - a.y)); _CountRow++)
                    {
                        float _Y = a.y + (_CountRow * _StepY);
                        Vector3 point = new Vector3(_X, _Y, _Z);
                        UnityEngine.Debug.Log("point: " + point);
                        Vector3 worldPoint = LineRoot.transform.TransformPoint(point);
                        UnityEngine.GameObject neww = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(BlockPrefab, worldPoint, LineRoot.transform.rotation);
                        spawned.Add(neww); // add spawned cube to array list
                        // The block with all counters at zero sits at a and is the first element
                        // of the returned array; PlaceBlocks uses it for sound and bearing checks.
                        if (_CountX == 0 && _CountZ == 0 && _CountRow == 0)
                        {
                            firstBlock = neww;
                        }
                    }
                }
            }
        }
        else
        {
            // Single-block mode ignores DragEnd and spawns only at the start point.
            Vector3 _X = a;
            Vector3 worldPoint = LineRoot.transform.TransformPoint(_X);
            UnityEngine.GameObject neww = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(BlockPrefab, worldPoint, LineRoot.transform.rotation);
            spawned.Add(neww); // add spawned cube to array list
            firstBlock = neww;
        }
        return spawned.ToArray();
    }

    /// <summary>
    /// Switches drag mode. MirrorProxy is active exactly when dragging and follows LineRoot during
    /// a drag, or the cursor preview otherwise.
    /// </summary>
    private void SetDragging(bool dragging)
    {
        IsDragging = dragging;
        if (dragging == true)
        {
            // LineRoot is only created when the placer is attached to something; it is parented to
            // that object unless it carries a TerrainRootProxy, so the drag frame moves with the
            // body it is built on.
            if (Placer.AttachedTransform)
            {
                PlacementPreview.SetActive(false);
                LineRoot = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(PlacementPreview, PlacementPreview.transform.position, PlacementPreview.transform.rotation).transform;
                TerrainRootProxy component = Placer.AttachedTransform.GetComponent<TerrainRootProxy>();
                if (!component)
                {
                    LineRoot.transform.parent = Placer.AttachedTransform.transform;
                }
                MirrorProxy.GetComponent<MirrorPositionRotation>().Target = LineRoot.transform;
            }
        }
        else
        {
            // Leaving drag mode hides the drag preview and destroys LineRoot, but does not
            // reactivate the cursor preview.
            PlacedPreview.SetActive(false);
            MirrorProxy.GetComponent<MirrorPositionRotation>().Target = PlacementPreview.transform;
            if (LineRoot)
            {
                UnityEngine.Object.Destroy(LineRoot.gameObject);
            }
        }
        MirrorProxy.SetActive(dragging);
    }

    public override void ResetActionTimer(string actionName)
    {
        // Starts the 0.1-second input lockout checked by ProcessPlacementInput.
        lastActionTime = UnityEngine.Time.time;
    }

    public void RestartActionTimer(string actionName)
    {
        lastActionTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Attaches spawned blocks to a Root, sets up bearing physics when needed, then registers the
    /// blocks, syncs them and rebuilds meshes and mass. It returns early if the drag preview has no
    /// Preview, is colliding, or the placer has no attached transform.
    /// </summary>
    private void PlaceBlocks(UnityEngine.GameObject firstBlock, UnityEngine.GameObject[] blocks)
    {
        Preview _Pre = PlacedPreview.GetComponentInChildren<Preview>();
        if (_Pre == null)
        {
            return;
        }
        if (_Pre.IsCollided)
        {
            return;
        }
        // Parent choice: the attached transform itself, replaced by the terrain's root for
        // Terrain-tagged objects, or by the block's root when a Block is hit; the Block check runs
        // last.
        UnityEngine.Transform parent = Placer.AttachedTransform;
        if (Placer.AttachedTransform == null)
        {
            return;
        }

        if (parent.tag.Equals("Terrain")) {
            parent = parent.GetComponent<TerrainRootProxy>().Root.transform;
        }
        Block _B = Placer.AttachedTransform.GetComponent<Block>();
        if (_B != null)
        {
            parent = _B.Root.transform;
        }
        PlacedPreview.SetActive(false);
        MultiBlock firstMultiBlock = firstBlock.GetComponent<MultiBlock>();
        foreach (GameObject gameObject in blocks)
        {
            gameObject.transform.parent = parent;
        }
        // The sound comes from the first block's MultiBlock, so that component must be on
        // BlockPrefab.
        PlaceAudio.clip = firstMultiBlock.PlaceSound;
        PlaceAudio.Play();
        if (_B != null)
        {
            // Without a bearing at the first block, the new blocks simply join the hit block's
            // root.
            if (!_B.IsThereBearing(firstBlock))
            {
                foreach (GameObject gameObject3 in blocks)
                {
                    MultiBlock multiBlock = gameObject3.GetComponent<MultiBlock>();
                    multiBlock.SetRoot(_B.Root);
                }
            } else {
                // A bearing gets the blocks their own Root and Rigidbody, placed at the hit root's
                // position with the hit block's rotation, so they can spin relative to it.
                GameObject gameObject = new GameObject("object");
                Root _R = gameObject.AddComponent<Root>();
                // The event fires before the Rigidbody, blocks and joint are added to the new
                // root.
                EventBus.DispatchEvent("OnNewRootCreated", new GameObjectArgs { Prefab = gameObject });
                Rigidbody rb = gameObject.AddComponent<Rigidbody>();
                gameObject.transform.position = _B.Root.transform.position;
                gameObject.transform.rotation = _B.transform.rotation;
                firstBlock.transform.parent = _R.transform;
                foreach (GameObject gameObject3 in blocks)
                {
                    gameObject3.transform.parent = _R.transform;
                    MultiBlock multiBlock = gameObject3.GetComponent<MultiBlock>();
                    multiBlock.SetRoot(_R);
                }
                ConfigurableJoint joint = gameObject.AddComponent<ConfigurableJoint>();
                joint.massScale = 1f;
                _R.MultiblockAttachedToBearing = firstMultiBlock;
                if (_B.Root.GetComponent<Rigidbody>() != null)
                {
                    Rigidbody rigidbody = _B.Root.GetComponent<Rigidbody>();
                    joint.connectedBody = rigidbody;
                    // A kinematic parent body means the new rotating body is registered as a
                    // static part with the chain controller.
                    if (rigidbody.isKinematic) {
                        PartChainController.Instance.AddStaticPart(rb);
                    }
                }
                else
                {
                    joint.connectedBody = null;
                }
                GameObject bearingObject = _B.GetBearing(Placer.HitPoint + Placer.HitNormal);
                
                // All rotation is locked first, then the switch frees one axis: Z for
                // Forward/Back, X for Right/Left, Y for Up/Bottom. It also records the joint on
                // that side of the block and in its root's list; a side matching no case leaves
                // every axis locked and the joint unrecorded.
                joint.angularXMotion = ConfigurableJointMotion.Locked;
                joint.angularYMotion = ConfigurableJointMotion.Locked;
                joint.angularZMotion = ConfigurableJointMotion.Locked;
                switch (_B.GetSideByPosition(Placer.HitPoint + Placer.HitNormal))
                {
                    case BearingSide.Forward:
                        joint.angularZMotion = ConfigurableJointMotion.Free;
                        _B.ForwardBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                    case BearingSide.Back:
                        joint.angularZMotion = ConfigurableJointMotion.Free;
                        _B.BackBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                    case BearingSide.Right:
                        joint.angularXMotion = ConfigurableJointMotion.Free;
                        _B.RightBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                    case BearingSide.Left:
                        joint.angularXMotion = ConfigurableJointMotion.Free;
                        _B.LeftBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                    case BearingSide.Up:
                        joint.angularYMotion = ConfigurableJointMotion.Free;
                        _B.UpBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                    case BearingSide.Bottom:
                        joint.angularYMotion = ConfigurableJointMotion.Free;
                        _B.DownBearingJoint = joint;
                        _B.Root.BearingJoints.Add(joint);
                        break;
                }
                // Linear motion is locked so the new body can only turn about the freed axis.
                joint.xMotion = (joint.yMotion = (joint.zMotion = ConfigurableJointMotion.Locked));
                joint.angularXDrive = GameConfig.LooseJointDrive;
                joint.angularYZDrive = GameConfig.LooseJointDrive;
                Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
                // Drives default to loose; the first true flag wins in the order engine (stiff),
                // seat (spring), controller (heavy).
                if (bearing.IsControlledByEngine)
                {
                    joint.angularXDrive = GameConfig.StiffJointDrive;
                    joint.angularYZDrive = GameConfig.StiffJointDrive;
                }
                else if (bearing.IsControlledBySeat)
                {
                    joint.angularXDrive = GameConfig.SpringJointDrive;
                    joint.angularYZDrive = GameConfig.SpringJointDrive;
                }
                else if (bearing.IsControlledByController)
                {
                    joint.angularXDrive = GameConfig.HeavyJointDrive;
                    joint.angularYZDrive = GameConfig.HeavyJointDrive;
                }
                joint.enableCollision = true;
                // The pivot is placed at the bearing block's centre, expressed in the new root's
                // local space.
                joint.anchor = gameObject.transform.InverseTransformPoint(_B.transform.position);
                InitialRotation initialRotation = gameObject.AddComponent<InitialRotation>();
                // The stored starting pose is relative to the connected body when there is one,
                // otherwise the object's local pose.
                if (joint.connectedBody == null) {
                    initialRotation.Rotation = gameObject.transform.localRotation;
                    initialRotation.Position = gameObject.transform.localPosition;
                } else {
                    initialRotation.Position = joint.connectedBody.transform.InverseTransformPoint(gameObject.transform.position);
                    initialRotation.Rotation = UnityEngine.Quaternion.Inverse(joint.connectedBody.transform.rotation) * gameObject.transform.rotation;
                }
            }
        }
        else
        {
            // On terrain the first block is marked grounded and every block joins the terrain's
            // root; other non-block targets get no SetRoot call here.
            if (Placer.AttachedTransform.tag.Equals("Terrain"))
            {
                firstMultiBlock.SetGrounded(true);
                foreach (GameObject gameObject4 in blocks)
                {
                    MultiBlock multiBlock = gameObject4.GetComponent<MultiBlock>();
                    multiBlock.SetRoot(Placer.AttachedTransform.GetComponent<TerrainRootProxy>().Root.GetComponent<Root>());
                }
            }
        }
        // The root comes from the first block, whose root was assigned by one of the branches
        // above.
        Root root = firstMultiBlock.Root;
        UnityEngine.Debug.Log("put in root");
        // A HashSet collects each touched mesh chunk once, so a chunk shared by many new blocks is
        // rebuilt only once.
        HashSet<BlockMeshController> chunks = new HashSet<BlockMeshController>();
        List<MultiBlock> _List = new List<MultiBlock>();
        foreach (GameObject gameObject5 in blocks)
        {
            MultiBlock multiBlock = gameObject5.GetComponent<MultiBlock>();
            _List.Add(multiBlock);
            root.Put(multiBlock, false);
            BlockMeshController _Chunk = root.MeshCombiner.GetChunkOfMultiBlock(multiBlock);
            if (_Chunk != null)
            {
                chunks.Add(_Chunk);
            }
            else
            {
                UnityEngine.Debug.Log("chunk is NULL");
            }
        }
        // In multiplayer all new blocks are sent in one sync command rather than one per block.
        if (MultiplayerManager.Instance) {
            root.GetComponent<NetworkRoot>().SendSyncCommandAddManyMultiblocks(_List.ToArray());
        }
        foreach (BlockMeshController _Chunk2 in chunks)
        {
            _Chunk2.RebuildEveryTypeMesh();
        }
        // Mass and centre of mass are recomputed only after every block has been put into the
        // root.
        root.RecalculateMass();
        root.RecetCenterOfMass();
    }

    /// <summary>
    /// Physics-step update: while dragging it updates the drag preview or leaves drag mode if
    /// LineRoot is gone, otherwise it refreshes the cursor preview.
    /// </summary>
    public override void HandleFixedUpdate()
    {
        if (IsDragging)
        {
            if (!LineRoot)
            {
                SetDragging(false);
            }
            else
            {
                DragUpdater.FixedUpdate();
            }
        }
        else
        {
            Placer.UpdatePlacementPreview();
        }
    }

    /// <summary>
    /// Same body as UpdatePlacement, for the late-update phase.
    /// </summary>
    public void HandleLateUpdate()
    {
        if (IsDragging)
        {
            DragUpdater.Update();
        }
        else
        {
            Placer.RotateQuarterTurn();
        }
    }
}
