/*
 * Places a copy of blockPrefab at the pose of previewObject and attaches it to the root of
 * whatever the placement controller is pointing at. ResetActionTimer stores a time and a mod block
 * uuid. ProcessPlacementInput reads both: it ignores input for 0.1 seconds after that call, and it
 * later hands the uuid to the placed mod block. When the target block has a bearing, the new block
 * goes onto a new Root instead. A ConfigurableJoint links that Root to the block's root and leaves
 * one rotation axis free. The remaining public methods only show or hide the preview or forward to
 * placementController.
 */
using UnityEngine;
public class BlockPlacementHandler : ChainedPartBase
{
    public GameObject previewObject;
    public GameObject blockPrefab;
    public BlockPlacer2 placementController;
    public AudioSource placeAudioSource;
    /// <summary>
    /// Holds the Time.time of the last ResetActionTimer call, which opens the 0.1 second window in
    /// which ProcessPlacementInput ignores input.
    /// </summary>
    private float lastPreviewTime;
    /// <summary>
    /// Holds the uuid given to ResetActionTimer. It selects the mod preview, and
    /// ProcessPlacementInput assigns it to the placed SimpleModBlock before Init.
    /// </summary>
    private string modBlockUuid;
    /// <summary>
    /// ResetPlacement, ResetPlacementOnRelease, NotifyPlacerStepTwo and UpdatePlacement have the
    /// same body: each one only asks the controller to turn a quarter turn.
    /// </summary>
    public void ResetPlacement()
    {
        placementController.RotateQuarterTurn();
    }
    /// <summary>
    /// For simple and wheel mod block types, every model listed on the Preview is hidden. The
    /// preview that ModBlocksManager returns for the uuid is shown instead, but only if it is not
    /// null. Other block types keep their models as they are.
    /// </summary>
    public override void ResetActionTimer(string uuid)
    {
        lastPreviewTime = Time.time;
        modBlockUuid = uuid;
        if (blockPrefab.GetComponent<MultiBlock>().ItemType == BlockType.SimpleModBlock || blockPrefab.GetComponent<MultiBlock>().ItemType == BlockType.WheelModBlock)
        {
            foreach (Transform model in previewObject.GetComponent<Preview>().Models)
            {
                model.gameObject.SetActive(false);
            }
            GameObject modPreview = ModBlocksManager.Instance.GetPreview(modBlockUuid, previewObject);
            if (modPreview != null)
            {
                modPreview.SetActive(true);
            }
        }
    }
    public void ResetPlacementOnRelease()
    {
        placementController.RotateQuarterTurn();
    }
    public override void ResetPreviews()
    {
        previewObject.SetActive(false);
    }
    public override void ProcessPlacementInput()
    {
        // For example, if the timer is reset at 5.00 and input arrives at 5.05, the gap of 0.05 is
        // under 0.1 and nothing happens; input at 5.12 goes ahead.
        if (Time.time - lastPreviewTime < 0.1f)
        {
            return;
        }
        // Placement happens only while the preview is active. If there is no Preview component
        // below it, or the preview reports a collision, the method returns and nothing changes.
        if (previewObject.activeSelf)
        {
            Preview preview = previewObject.GetComponentInChildren<Preview>();
            if (preview == null)
            {
                return;
            }
            if (preview.IsCollided)
            {
                return;
            }
            // The parent starts as the hit transform. Terrain replaces it with the root of its
            // proxy, and a hit Block replaces it with that block's root.
            Transform Root = placementController.AttachedTransform;
            if (Root.tag.Equals("Terrain"))
            {
                Root = Root.GetComponent<TerrainRootProxy>().Root.transform;
            }
            Block NormalBlock = placementController.AttachedTransform.GetComponent<Block>();
            if (NormalBlock != null)
            {
                Root = NormalBlock.Root.transform;
            }
            // The preview is hidden before the copy is made. The new block takes the preview's
            // position and rotation.
            previewObject.SetActive(false);
            GameObject MultiBlock = Object.Instantiate(blockPrefab, previewObject.transform.position, previewObject.transform.rotation, Root);
            MultiBlock MultiBlockComponent = MultiBlock.GetComponent<MultiBlock>();
            placeAudioSource.clip = MultiBlockComponent.PlaceSound;
            placeAudioSource.Play();
            if (NormalBlock != null)
            {
                // If there is no bearing, the new block simply joins the hit block's root.
                // Otherwise it gets a root of its own that is jointed to that root.
                if (!NormalBlock.IsThereBearing(MultiBlock))
                {
                    MultiBlockComponent.SetRoot(NormalBlock.Root);
                }
                else
                {
                    // The new adapter Root is announced through OnNewRootCreated and given a
                    // Rigidbody. It uses the position of the hit block's root and the rotation of
                    // the hit block. The new block is then moved under it.
                    GameObject BearingAdapter = new GameObject("object");
                    Root BearingAdapterRoot = BearingAdapter.AddComponent<Root>();
                    EventBus.DispatchEvent("OnNewRootCreated", new GameObjectArgs { Prefab = BearingAdapter });
                    Rigidbody BearingAdapterRB = BearingAdapter.AddComponent<Rigidbody>();
                    BearingAdapter.transform.position = NormalBlock.Root.transform.position;
                    BearingAdapter.transform.rotation = NormalBlock.transform.rotation;
                    MultiBlock.transform.parent = BearingAdapterRoot.transform;
                    MultiBlockComponent.SetRoot(BearingAdapterRoot);
                    ConfigurableJoint Bearing = BearingAdapter.AddComponent<ConfigurableJoint>();
                    Bearing.massScale = 1;
                    BearingAdapterRoot.MultiblockAttachedToBearing = MultiBlockComponent;
                    // If the hit block's root has a Rigidbody, the joint connects to it, and a
                    // kinematic body also registers the adapter as a static part. With no
                    // Rigidbody, connectedBody is null, and Unity then anchors the joint to the
                    // world.
                    if (NormalBlock.Root.GetComponent<Rigidbody>() != null)
                    {
                        Rigidbody BearingRB = NormalBlock.Root.GetComponent<Rigidbody>();
                        Bearing.connectedBody = BearingRB;
                        if (BearingRB.isKinematic)
                        {
                            PartChainController.Instance.AddStaticPart(BearingAdapterRB);
                        }
                    }
                    else
                    {
                        Bearing.connectedBody = null;
                    }
                    // The bearing node and the side are both looked up at the point one normal
                    // length away from the hit point.
                    GameObject BearingNode = NormalBlock.GetBearing((placementController.HitPoint + placementController.HitNormal));
                    // All three rotation axes start locked and the switch frees one of them.
                    // Forward and Back free Z, Right and Left free X, and Up and Bottom free Y.
                    // The joint is then stored in the matching side slot and in the root's
                    // BearingJoints. A side that matches no case leaves the joint fully locked and
                    // not recorded.
                    Bearing.angularXMotion = ConfigurableJointMotion.Locked;
                    Bearing.angularYMotion = ConfigurableJointMotion.Locked;
                    Bearing.angularZMotion = ConfigurableJointMotion.Locked;
                    switch (NormalBlock.GetSideByPosition((placementController.HitPoint + placementController.HitNormal)))
                    {
                        case BearingSide.Forward:
                            Bearing.angularZMotion = ConfigurableJointMotion.Free;
                            NormalBlock.ForwardBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                        case BearingSide.Back:
                            Bearing.angularZMotion = ConfigurableJointMotion.Free;
                            NormalBlock.BackBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                        case BearingSide.Right:
                            Bearing.angularXMotion = ConfigurableJointMotion.Free;
                            NormalBlock.RightBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                        case BearingSide.Left:
                            Bearing.angularXMotion = ConfigurableJointMotion.Free;
                            NormalBlock.LeftBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                        case BearingSide.Up:
                            Bearing.angularYMotion = ConfigurableJointMotion.Free;
                            NormalBlock.UpBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                        case BearingSide.Bottom:
                            Bearing.angularYMotion = ConfigurableJointMotion.Free;
                            NormalBlock.DownBearingJoint = Bearing;
                            NormalBlock.Root.BearingJoints.Add(Bearing);
                            break;
                    }
                    // Locking every linear axis leaves rotation about the freed axis as the
                    // joint's only motion.
                    Bearing.yMotion = Bearing.xMotion = Bearing.zMotion = ConfigurableJointMotion.Locked;
                    // The drive defaults to loose. The bearing's flags can override it, and the
                    // first true flag wins in the order engine, seat, controller.
                    Bearing.angularXDrive = GameConfig.LooseJointDrive;
                    Bearing.angularYZDrive = GameConfig.LooseJointDrive;
                    Bearing ba = BearingNode.GetComponentInChildren<Bearing>();
                    if (ba.IsControlledByEngine)
                    {
                        Bearing.angularXDrive = GameConfig.StiffJointDrive;
                        Bearing.angularYZDrive = GameConfig.StiffJointDrive;
                    }
                    else if (ba.IsControlledBySeat)
                    {
                        Bearing.angularXDrive = GameConfig.SpringJointDrive;
                        Bearing.angularYZDrive = GameConfig.SpringJointDrive;
                    }
                    else if (ba.IsControlledByController)
                    {
                        Bearing.angularXDrive = GameConfig.HeavyJointDrive;
                        Bearing.angularYZDrive = GameConfig.HeavyJointDrive;
                    }
                    Bearing.enableCollision = true;
                    // The anchor is the hit block's position in the adapter's local space, so the
                    // pivot is at that block.
                    Vector3 BearingPosition = BearingAdapter.transform.InverseTransformPoint(NormalBlock.transform.position);
                    Bearing.anchor = BearingPosition;
                    // InitialRotation records the adapter's pose. Without a connected body it
                    // stores the local rotation and position. With one, it stores the pose
                    // relative to that body's transform.
                    InitialRotation ir = BearingAdapter.AddComponent<InitialRotation>();
                    if (Bearing.connectedBody == null)
                    {
                        ir.Rotation = BearingAdapter.transform.localRotation;
                        ir.Position = BearingAdapter.transform.localPosition;
                    }
                    else
                    {
                        ir.Position = Bearing.connectedBody.transform.InverseTransformPoint(BearingAdapter.transform.position);
                        ir.Rotation = Quaternion.Inverse(Bearing.connectedBody.transform.rotation) * BearingAdapter.transform.rotation;
                        Vector3 newPosition = Bearing.connectedBody.transform.TransformPoint(ir.Position);
                        Quaternion newRotation = Bearing.connectedBody.transform.rotation * ir.Rotation;
                    }
                }
            }
            else if (placementController.AttachedTransform.tag.Equals("Terrain"))
            {
                MultiBlockComponent.SetRoot(placementController.AttachedTransform.GetComponent<TerrainRootProxy>().Root.GetComponent<Root>());
                MultiBlockComponent.SetGrounded(true);
            }
            // Whatever branch ran, the new block is added to its root, and that root's mass
            // network is recalculated.
            MultiBlockComponent.Root.PutAndRecalculateMassNetwork(MultiBlockComponent, true);
            // Mod blocks get the stored uuid before Init. Lua OnPlace runs only if a
            // LuaScriptHolder is present.
            if (MultiBlockComponent.ItemType == BlockType.SimpleModBlock || MultiBlockComponent.ItemType == BlockType.WheelModBlock)
            {
                SimpleModBlock modBlock = MultiBlockComponent.GetComponent<SimpleModBlock>();
                modBlock.UUID = modBlockUuid;
                modBlock.Init();
                LuaScriptHolder LuaScripts = MultiBlockComponent.GetComponent<LuaScriptHolder>();
                if (LuaScripts)
                {
                    LuaScripts.OnPlace();
                }
            }
        }
    }
    /// <summary>
    /// Each call refreshes the preview pose through the controller.
    /// </summary>
    public override void HandleFixedUpdate()
    {
        placementController.UpdatePlacementPreview();
    }
    public void NotifyPlacerStepTwo()
    {
        placementController.RotateQuarterTurn();
    }
    public override void UpdatePlacement()
    {
        placementController.RotateQuarterTurn();
    }
    /// <summary>
    /// ClosePreview, HidePreviewAfterCancel and ResetPreviews all just deactivate the preview
    /// object.
    /// </summary>
    public void ClosePreview()
    {
        previewObject.SetActive(false);
    }
    /// <summary>
    /// NotifyPlacerStepFour through NotifyPlacerStepSeven each only refresh the placement preview.
    /// </summary>
    public void NotifyPlacerStepFour()
    {
        placementController.UpdatePlacementPreview();
    }
    public void HidePreviewAfterCancel()
    {
        previewObject.SetActive(false);
    }
      public void NotifyPlacerStepFive()
    {
        placementController.UpdatePlacementPreview();
    }
    public void NotifyPlacerStepSix()
    {
        placementController.UpdatePlacementPreview();
    }
    /// <summary>
    /// Showing the preview is what lets ProcessPlacementInput go past its activeSelf check.
    /// </summary>
    public void ShowPreview()
    {
        previewObject.SetActive(true);
    }
    public void NotifyPlacerStepSeven()
    {
        placementController.UpdatePlacementPreview();
    }
}
