/*
 * Coroutine that rebuilds the saved level in LevelSaver.Instance.CurrentLevel over several frames.
 * It restores the player and quick-access UI, then builds the ground root and one new Root with a
 * Rigidbody per dynamic root through BuildMultiblocks, which fills shared collections of parts,
 * joint entries, articulated blocks and driver seats. Parts are then linked by their saved
 * outgoing GUIDs, each saved ConfigurableJoint is recreated one physics step at a time, and after
 * a one-second wait the bodies are released into simulation, bearing joints attached and, if the
 * save was taken in a driver seat, the player seated again. Joints need every body to exist, so
 * the bodies stay kinematic without collisions until the joints are in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
    IEnumerator LevelLoadRoutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // parts, jointEntries, blocks and driverSeats go to every BuildMultiblocks call and
        // accumulate across all roots; Bodies is filled only in the dynamic-root loop below.
        List<PartNode> parts = new List<PartNode>();
        List<JointLink2> jointEntries = new List<JointLink2>();
        List<ArticulatedPart> blocks = new List<ArticulatedPart>();
        List<Rigidbody> Bodies = new List<Rigidbody>();
        Dictionary<string, DriverSeat> driverSeats = new Dictionary<string, DriverSeat>();
        LevelSave Save = LevelSaver.Instance.CurrentLevel;
        FirstPersonController.transform.position = Save.PlayerPosition;
        FirstPersonController.transform.rotation = Save.PlayerRotation;
        FirstPersonController.enabled = true;
        QuickAccessPanel.QuickAccess.Slots = Save.QuickAccess.ToArray();
        QuickAccessPanel.Init();
        QuickAccessInventoryPanel.Init();
        // The ground root already exists; it gets no Rigidbody here and is not in Bodies, so it is
        // never matched as a joint's connected body.
        Root groundRoot = LevelSaver.GetInstance().MainRoot;
        BuildMultiblocks(groundRoot, Save.GroundRoot, parts, jointEntries, blocks, driverSeats);
        foreach (var rootsSave in Save.DynamicRoots)
        {
            // Each dynamic root gets a new object whose Rigidbody stays kinematic with collisions
            // off until the release loop after the joints, so gravity and contacts cannot move a
            // half-built structure.
            var root = new GameObject("fireBtn");
            var networkRoot = root.AddComponent<Root>();
            Bodies.Add(networkRoot.gameObject.AddComponent<Rigidbody>());
            networkRoot.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            networkRoot.gameObject.GetComponent<Rigidbody>().detectCollisions = false;
            networkRoot.transform.localPosition = rootsSave.Position;
            networkRoot.transform.localRotation = rootsSave.Rotation;
            BuildMultiblocks(networkRoot, rootsSave, parts, jointEntries, blocks, driverSeats);
            var rb = networkRoot.gameObject.GetComponent<Rigidbody>();
            // Mass is taken from the save once the root's blocks are built.
            rb.mass = rootsSave.Mass;
        }
        // Links each part to the parts named in its OutgoingConnections: a linear search takes the
        // first part with that GUID, and connectionRules raises the connection only when a handler
        // exists for the pair; GUIDs matching no part are skipped.
        for (int i = 0; i < parts.Count; i++)
        {
            PartNode rootNode = parts[i];
            foreach (var outgoingGUID in rootNode.SaveData.OutgoingConnections)
            {
                for (int j = 0; j < parts.Count; j++)
                {
                    PartNode otherItem = parts[j];
                    if (otherItem.SaveData.GUID == outgoingGUID)
                    {
                        if (connectionRules.HasHandler(rootNode.JointConnection, otherItem.JointConnection))
                        {
                            connectionRules.RaiseConnect(rootNode.JointConnection, otherItem.JointConnection);
                        }
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < parts.Count; i++)
        {
            PartNode partNode = parts[i];
            ApplyPendingConnection(partNode);
        }
        for (int i = 1; i < parts.Count; i++)
        {
            PartNode rootNode = parts[i];
            ApplyPendingConnection(rootNode);
        }


        List<ConfigurableJoint> CreatedJoints = new();
        // One joint per saved entry, each followed by a fixed-update wait, so recreating N joints
        // takes N physics steps.
        for (int JointIndex = 0; JointIndex < jointEntries.Count; JointIndex++)
        {
            JointLink2 CurrentAnchor = jointEntries[JointIndex];
            var currentJointSave = CurrentAnchor.JointData;
            Rigidbody ConnectedBody = null;
            // An empty ConnectedBodyGUID, or one matching no dynamic Root's GUID, leaves
            // ConnectedBody null; the part is then placed relative to groundRoot and, with no
            // connectedBody, Unity anchors the joint to the world.
            if (!string.IsNullOrEmpty(currentJointSave.ConnectedBodyGUID))
            {
                for (int j = 0; j < Bodies.Count; j++)
                {
                    var rigidbody = Bodies[j];
                    if (rigidbody.GetComponent<Root>().GUID.ToString() == currentJointSave.ConnectedBodyGUID)
                    {
                        ConnectedBody = rigidbody;
                        break;
                    }
                }
            }
            // InitialRotation holds the saved pose relative to the connected body; RestoreRotation
            // holds the local pose captured here, before the part is moved below, plus the saved
            // connected anchor.
            var initialRotation = CurrentAnchor.RootPart.gameObject.AddComponent<InitialRotation>();
            initialRotation.Rotation = currentJointSave.InitialRotation;
            initialRotation.Position = currentJointSave.InitialPosition;
            var restoreRotation = CurrentAnchor.RootPart.gameObject.AddComponent<RestoreRotation>();
            restoreRotation.Rotation = CurrentAnchor.RootPart.gameObject.transform.localRotation;
            restoreRotation.Position = CurrentAnchor.RootPart.gameObject.transform.localPosition;
            restoreRotation.ConnectedAnchor = currentJointSave.ConnectedAnchor;
            if (ConnectedBody)
            {
                // The part is moved into its saved pose relative to the connected body before the
                // joint is added.
                CurrentAnchor.RootPart.gameObject.transform.position = ConnectedBody.transform.TransformPoint(currentJointSave.InitialPosition);
                CurrentAnchor.RootPart.gameObject.transform.rotation = (ConnectedBody.transform.rotation * currentJointSave.InitialRotation);
            }
            else
            {
                CurrentAnchor.RootPart.gameObject.transform.localPosition = groundRoot.transform.TransformPoint(currentJointSave.InitialPosition);
                CurrentAnchor.RootPart.gameObject.transform.localRotation = (groundRoot.transform.rotation * currentJointSave.InitialRotation);
            }
            ConfigurableJoint CreatedJoint = CurrentAnchor.RootPart.gameObject.AddComponent<ConfigurableJoint>();
            CreatedJoints.Add(CreatedJoint);
            CreatedJoint.anchor = currentJointSave.Anchor;
            CreatedJoint.angularXDrive = currentJointSave.AngularXDrive;
            CreatedJoint.angularYZDrive = currentJointSave.AngularYZDrive;
            CreatedJoint.axis = currentJointSave.Axis;
            CreatedJoint.secondaryAxis = currentJointSave.SecondaryAxis;
            CreatedJoint.connectedAnchor = currentJointSave.ConnectedAnchor;
            CreatedJoint.autoConfigureConnectedAnchor = true;
            CreatedJoint.angularXMotion = currentJointSave.AngularXMotion;
            CreatedJoint.angularYMotion = currentJointSave.AngularYMotion;
            CreatedJoint.angularZMotion = currentJointSave.AngularZMotion;
            // Linear motion ignores the save: x and y are locked and z limited; the angular
            // settings and drives come from the save.
            CreatedJoint.xMotion = ConfigurableJointMotion.Locked;
            CreatedJoint.yMotion = ConfigurableJointMotion.Locked;
            CreatedJoint.zMotion = ConfigurableJointMotion.Limited;
            CreatedJoint.enableCollision = false;
            CreatedJoint.targetRotation = currentJointSave.TargetRotation;
            CreatedJoint.connectedBody = ConnectedBody;
            yield return new WaitForFixedUpdate();
        }
        // A one-second pause after the last joint before any body is released.
        yield return new WaitForSeconds(1f);
        foreach (var rigidbody in Bodies)
        {
            // RestoreLocalPose03 runs only on bodies that carry a RestoreRotation.
            var restoreRotation = rigidbody.GetComponent<RestoreRotation>();
            if (restoreRotation)
                restoreRotation.RestoreLocalPose03();
            // Each body's first child is activated, so every dynamic root needs at least one child
            // by now; velocity is zeroed as the body becomes dynamic and starts colliding.
            rigidbody.transform.GetChild(0).gameObject.SetActive(true);
            rigidbody.isKinematic = false;
            rigidbody.velocity = Vector3.zero;
            rigidbody.detectCollisions = true;
        }
        groundRoot.transform.GetChild(0).gameObject.SetActive(true);
        foreach (var articulatedPart in blocks)
        {
            // Six bearing sides per articulated part, each matched by GUID against the joints
            // created above.
            AttachJointByGuid(BearingSide.Back, articulatedPart.BearingData.BackJointGUID, articulatedPart.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Forward, articulatedPart.BearingData.ForwardJointGUID, articulatedPart.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Up, articulatedPart.BearingData.UpJointGUID, articulatedPart.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Bottom, articulatedPart.BearingData.DownJointGUID, articulatedPart.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Left, articulatedPart.BearingData.LeftJointGUID, articulatedPart.BlockHolder, CreatedJoints);
            AttachJointByGuid(BearingSide.Right, articulatedPart.BearingData.RightJointGUID, articulatedPart.BlockHolder, CreatedJoints);
        }
        // Seat restore needs the saved flag and a seat with that GUID among those built; otherwise
        // the player stays on foot at the saved position.
        if (Save.InDriverSeat && driverSeats.ContainsKey(Save.DriverSeatGUID))
        {
            var driverSeat = driverSeats[Save.DriverSeatGUID];
            CarController.Init(driverSeat);
            camerasManager.AttachCarWithInitFollowAllOff(driverSeat.transform);
            if (Save.DriverSeatCameraMode == global::CarUI.CameraMode.FirstPerson)
            {
                CarUI.GetComponent<CarUI>().OnCameraClicked();
            }
        }
        // Final steps after everything is built: a mesh regeneration request goes through the
        // event bus, unreferenced assets are unloaded, and the loading panel is hidden last.
        EventBus.PostEvent("OnRegenerateMeshesRequest", null);
        Resources.UnloadUnusedAssets();
        LoadingPanel.SetActive(false);
    }
}
