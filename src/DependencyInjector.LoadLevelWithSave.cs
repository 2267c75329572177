/*
 * Coroutine that rebuilds the level held by LevelSaver.Instance.CurrentLevel after one frame. It
 * positions the player with the first-person controller left disabled and restores the
 * quick-access bar. It then builds the ground root and every dynamic root with BuildMultiblocks,
 * links parts by their saved GUIDs and adds every saved ConfigurableJoint within a single frame.
 * After one physics step the dynamic bodies are released, bearings are attached to the created
 * joints and the driver seat is restored. The shared lists filled while building are read by every
 * later pass, so the build must finish first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// Unlike LevelLoadRoutine2, this coroutine creates all joints without yielding between them
    /// and releases the bodies after a single physics step, with no one-second wait.
    /// </summary>
    public IEnumerator LoadLevel(LevelSave levelSave)
    {
        yield return new WaitForEndOfFrame();
        List<PartNode> parts = new List<PartNode>();
        List<JointLink2> jointEntries = new List<JointLink2>();
        List<ArticulatedPart> blocks = new List<ArticulatedPart>();
        List<Rigidbody> Bodies = new List<Rigidbody>();
        Dictionary<string, DriverSeat> driverSeats = new Dictionary<string, DriverSeat>();
        HashSet<BlockMeshController> ConstraintPairs = new HashSet<BlockMeshController>();
        LevelSave Save = LevelSaver.Instance.CurrentLevel;
        FirstPersonController.transform.position = Save.PlayerPosition;
        FirstPersonController.transform.rotation = Save.PlayerRotation;
        // The controller is placed but left disabled; nothing in this method enables it again.
        FirstPersonController.enabled = false;
        QuickAccessPanel.QuickAccess.Slots = Save.QuickAccess.ToArray();
        QuickAccessPanel.Init();
        QuickAccessInventoryPanel.Init();
        Root groundRoot = LevelSaver.GetInstance().MainRoot;
        BuildMultiblocks(groundRoot, Save.GroundRoot, parts, jointEntries, blocks, driverSeats);
        // Dynamic roots are built with BuildMultiblocks, the same call used for the ground root.
        // Each body stays kinematic and non-colliding until the release loop.
        foreach (RootSave rootSave in Save.DynamicRoots)
        {
            GameObject rootGameObject = new GameObject("vn");
            Root root = rootGameObject.AddComponent<Root>();
            Rigidbody rb = rootGameObject.AddComponent<Rigidbody>();
            Bodies.Add(rb);
            rb.isKinematic = true;
            rb.detectCollisions = false;
            Transform t = rootGameObject.transform;
            t.localPosition = rootSave.Position;
            t.localRotation = rootSave.Rotation;
            BuildMultiblocks(root, rootSave, parts, jointEntries, blocks, driverSeats);
            rb.mass = rootSave.Mass;
        }
        // Outgoing GUIDs are resolved by scanning the whole parts list. The inner break stops at
        // the first part with that GUID, and pairs without a handler in connectionRules are
        // skipped.
        for (int j = 0; j < parts.Count; j++)
        {
            PartNode n = parts[j];
            for (int i = 0; i < n.SaveData.OutgoingConnections.Count; i++)
            {
                string guid = n.SaveData.OutgoingConnections[i];
                for (int z = 0; z < parts.Count; z++)
                {
                    PartNode n2 = parts[z];
                    if (n2.SaveData.GUID == guid)
                    {
                        if (connectionRules.HasHandler(n.JointConnection, n2.JointConnection))
                        {
                            connectionRules.RaiseConnect(n.JointConnection, n2.JointConnection);
                        }
                        break;
                    }
                }
            }
        }
        // Pending connections are applied only after all connections have been raised.
        for (int i = 0; i < parts.Count; i++)
        {
            PartNode n = parts[i];
            ApplyPendingConnection(n);
        }
        for (int i = 1; i < parts.Count; i++)
        {
            PartNode n = parts[i];
            ApplyPendingConnection(n);
        }
        List<ConfigurableJoint> CreatedJoints = new List<ConfigurableJoint>();
        for (int JointIndex = 0; JointIndex < jointEntries.Count; JointIndex++)
        {
            JointLink2 CurrentAnchor = jointEntries[JointIndex];
            JointSave currentJointSave = CurrentAnchor.JointData;
            Rigidbody ConnectedBody = null;
            // Only bodies in Bodies are searched; with an empty GUID or no match, the joint stays
            // anchored to the world.
            if (!string.IsNullOrEmpty(currentJointSave.ConnectedBodyGUID))
            {
                foreach (Rigidbody rb in Bodies)
                {
                    if (rb.GetComponent<Root>().GUID.ToString() == currentJointSave.ConnectedBodyGUID)
                    {
                        ConnectedBody = rb;
                        break;
                    }
                }
            }
            InitialRotation initialRotation = CurrentAnchor.RootPart.gameObject.AddComponent<InitialRotation>();
            initialRotation.Rotation = currentJointSave.InitialRotation;
            initialRotation.Position = currentJointSave.InitialPosition;
            // The pose captured here is the part's local pose before the placement below changes
            // it.
            RestoreRotation restoreRotation = CurrentAnchor.RootPart.gameObject.AddComponent<RestoreRotation>();
            restoreRotation.Rotation = CurrentAnchor.RootPart.gameObject.transform.localRotation;
            restoreRotation.Position = CurrentAnchor.RootPart.gameObject.transform.localPosition;
            restoreRotation.ConnectedAnchor = currentJointSave.ConnectedAnchor;
            // The saved pose is read in the connected body's space: a body at (0,2,0) rotated 90°
            // about Y with InitialPosition (1,0,0) puts the part at (0,2,-1).
            if (ConnectedBody)
            {
                CurrentAnchor.RootPart.gameObject.transform.position = ConnectedBody.transform.TransformPoint(currentJointSave.InitialPosition);
                CurrentAnchor.RootPart.gameObject.transform.rotation = ConnectedBody.transform.rotation * currentJointSave.InitialRotation;
            }
            else
            {
                CurrentAnchor.RootPart.gameObject.transform.localPosition = groundRoot.transform.TransformPoint(currentJointSave.InitialPosition);
                CurrentAnchor.RootPart.gameObject.transform.localRotation = groundRoot.transform.rotation * currentJointSave.InitialRotation;
            }
            ConfigurableJoint CreatedJoint = CurrentAnchor.RootPart.gameObject.AddComponent<ConfigurableJoint>();
            CreatedJoints.Add(CreatedJoint);
            CreatedJoint.anchor = currentJointSave.Anchor;
            CreatedJoint.angularXDrive = currentJointSave.AngularXDrive;
            CreatedJoint.angularYZDrive = currentJointSave.AngularYZDrive;
            CreatedJoint.axis = currentJointSave.Axis;
            CreatedJoint.secondaryAxis = currentJointSave.SecondaryAxis;
            CreatedJoint.connectedAnchor = currentJointSave.ConnectedAnchor;
            // With auto-configuration on, Unity derives the connected anchor from the joint's
            // current position, so the saved ConnectedAnchor assigned above is not kept as given.
            CreatedJoint.autoConfigureConnectedAnchor = true;
            CreatedJoint.angularXMotion = currentJointSave.AngularXMotion;
            CreatedJoint.angularYMotion = currentJointSave.AngularYMotion;
            CreatedJoint.angularZMotion = currentJointSave.AngularZMotion;
            // Linear motion is locked on X and limited on Y and Z; no linear limit is set here, so
            // the joint's default limit applies.
            CreatedJoint.xMotion = ConfigurableJointMotion.Locked;
            CreatedJoint.yMotion = ConfigurableJointMotion.Limited;
            CreatedJoint.zMotion = ConfigurableJointMotion.Limited;
            CreatedJoint.enableCollision = false;
            CreatedJoint.targetRotation = currentJointSave.TargetRotation;
            CreatedJoint.connectedBody = ConnectedBody;
        }
        // A single physics step separates joint creation from releasing the bodies.
        yield return new WaitForFixedUpdate();
        // Each released body restores its recorded pose when it has a RestoreRotation, activates
        // its first child, becomes dynamic with zero velocity and collides again.
        foreach (Rigidbody rb in Bodies)
        {
            RestoreRotation restoreRotation = rb.GetComponent<RestoreRotation>();
            if (restoreRotation)
            {
                restoreRotation.RestoreLocalPose05();
            }
            rb.transform.GetChild(0).gameObject.SetActive(true);
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
            rb.detectCollisions = true;
        }
        groundRoot.transform.GetChild(0).gameObject.SetActive(true);
        // Each bearing tries all six sides. This step needs CreatedJoints to be filled, so it
        // follows joint creation.
        foreach (ArticulatedPart bearing in blocks)
        {
            AttachJointByGuid(BearingSide.Back, bearing.BearingData.BackJointGUID, bearing.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Forward, bearing.BearingData.ForwardJointGUID, bearing.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Up, bearing.BearingData.UpJointGUID, bearing.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Bottom, bearing.BearingData.DownJointGUID, bearing.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Left, bearing.BearingData.LeftJointGUID, bearing.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Right, bearing.BearingData.RightJointGUID, bearing.BlockHolder, CreatedJoints);
        }
        // If the seat GUID is missing from driverSeats, seat restoration is skipped entirely.
        if (Save.InDriverSeat && driverSeats.ContainsKey(Save.DriverSeatGUID))
        {
            DriverSeat driverSeat = driverSeats[Save.DriverSeatGUID];
            CarController.Init(driverSeat);
            camerasManager.AttachCarWithInitFollowAllOff(driverSeat.transform);
            if (Save.DriverSeatCameraMode == global::CarUI.CameraMode.FirstPerson)
            {
                CarUI.GetComponent<CarUI>().OnCameraClicked();
            }
        }
        // The loading panel closes only after the mesh event and the asset unload.
        EventBus.DispatchEvent("OnRegenerateMeshesRequest", null);
        Resources.UnloadUnusedAssets();
        LoadingPanel.SetActive(false);
    }
}
