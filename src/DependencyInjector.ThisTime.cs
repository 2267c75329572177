/*
 * Coroutine that rebuilds LevelSaver's current level. It positions and enables the first-person
 * controller, restores the quick-access bar, builds the ground root and each dynamic root, and
 * links parts by their saved GUIDs. It then creates one ConfigurableJoint per saved joint with a
 * physics step between each, waits one second, releases the bodies, attaches bearings and restores
 * the driver seat. The collections declared at the top are filled by the build calls and consumed
 * by every later pass. Dynamic bodies remain kinematic and non-colliding until the release loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// The collections are created before the first yield. The level itself is read from
    /// LevelSaver.GetInstance().CurrentLevel after one frame has finished rendering.
    /// </summary>
    IEnumerator ThisTime()
    {
        List<PartNode> createdAttachmentBases = new List<PartNode>();
        List<JointLink2> createdAttachments = new List<JointLink2>();
        List<ArticulatedPart> bearings = new List<ArticulatedPart>();
        List<Rigidbody> roots = new List<Rigidbody>();
        Dictionary<string, DriverSeat> drivers = new Dictionary<string, DriverSeat>();
        HashSet<BlockMeshController> connected = new HashSet<BlockMeshController>();
        yield return new WaitForEndOfFrame();
        LevelSave levelSave = LevelSaver.GetInstance().CurrentLevel;
        FirstPersonController.transform.position = levelSave.PlayerPosition;
        FirstPersonController.transform.rotation = levelSave.PlayerRotation;
        FirstPersonController.enabled = true;
        QuickAccessPanel.QuickAccess.Slots = levelSave.QuickAccess.ToArray();
        QuickAccessPanel.Init();
        QuickAccessInventoryPanel.Init();
        // The ground root and the dynamic roots write into the same lists, so later passes treat
        // their parts alike.
        Root groundRoot = LevelSaver.GetInstance().MainRoot;
        BuildMultiblocks(groundRoot, levelSave.GroundRoot, createdAttachmentBases, createdAttachments, bearings, drivers);
        foreach (var rootSave in levelSave.DynamicRoots)
        {
            // New roots have no parent, so the local pose set below is also the world pose; mass
            // is applied after the build call.
            GameObject go = new GameObject("setType");
            Root replacementRootFromSave = go.AddComponent<Root>();
            Rigidbody rigidbody = go.AddComponent<Rigidbody>();
            roots.Add(rigidbody);
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Transform replacementRootTransform = go.transform;
            replacementRootTransform.localPosition = rootSave.Position;
            replacementRootTransform.localRotation = rootSave.Rotation;
            BuildMultiblocks(replacementRootFromSave, rootSave, createdAttachmentBases, createdAttachments, bearings, drivers);
            rigidbody.mass = rootSave.Mass;
        }
        // For each outgoing GUID of a part, the first part with that GUID is taken. A connection
        // is raised only when connectionRules has a handler for the pair, and GUIDs with no
        // matching part are ignored. For example, 50 parts with 3 links each need up to 7,500 GUID
        // comparisons.
        for (int i = 0; i < createdAttachmentBases.Count; i++)
        {
            var createdAttachmentBase = createdAttachmentBases[i];
            for (int j = 0; j < createdAttachmentBase.SaveData.OutgoingConnections.Count; j++)
            {
                var outgoingConnection = createdAttachmentBase.SaveData.OutgoingConnections[j];
                for (int k = 0; k < createdAttachmentBases.Count; k++)
                {
                    var otherCreatedAttachmentBase = createdAttachmentBases[k];
                    if (otherCreatedAttachmentBase.SaveData.GUID == outgoingConnection)
                    {
                        if (connectionRules.HasHandler(createdAttachmentBase.JointConnection, otherCreatedAttachmentBase.JointConnection))
                            connectionRules.RaiseConnect(createdAttachmentBase.JointConnection, otherCreatedAttachmentBase.JointConnection);
                        break;
                    }
                }
            }
        }
        // The pending-connection pass runs twice over the same list, after all connections have
        // been raised.
        for (int i = 0; i < createdAttachmentBases.Count; i++)
        {
            var createdAttachmentBase = createdAttachmentBases[i];
            ApplyPendingConnection(createdAttachmentBase);
        }
        for (int i = 0; i < createdAttachmentBases.Count; i++)
        {
            var createdAttachmentBase = createdAttachmentBases[i];
            ApplyPendingConnection(createdAttachmentBase);
        }
        List<ConfigurableJoint> constructedJoints = new List<ConfigurableJoint>();
        for (int i = 0; i < createdAttachments.Count; i++)
        {
            var item = createdAttachments[i];
            var attachmentSave = item.JointData;
            Rigidbody connectedBody = null;
            // The connected body is looked up among the spawned roots by the string form of
            // Root.GUID; an empty GUID or no match leaves the joint anchored to the world.
            if (!string.IsNullOrEmpty(attachmentSave.ConnectedBodyGUID))
                for (int j = 0; j < roots.Count; j++)
                {
                    var rb = roots[j];
                    if (rb.GetComponent<Root>().GUID.ToString() == attachmentSave.ConnectedBodyGUID)
                    {
                        connectedBody = rb;
                        break;
                    }
                }
            var initialRotation = item.RootPart.gameObject.AddComponent<InitialRotation>();
            initialRotation.Rotation = attachmentSave.InitialRotation;
            initialRotation.Position = attachmentSave.InitialPosition;
            // RestoreRotation captures the local pose before placement, together with the saved
            // connected anchor.
            var restoreRotation = item.RootPart.gameObject.AddComponent<RestoreRotation>();
            restoreRotation.Rotation = item.RootPart.gameObject.transform.localRotation;
            restoreRotation.Position = item.RootPart.gameObject.transform.localPosition;
            restoreRotation.ConnectedAnchor = attachmentSave.ConnectedAnchor;
            // With a connected body, the saved pose is read in that body's space. Otherwise the
            // ground root's transform is used and the result is assigned as the local pose.
            if (connectedBody)
            {
                item.RootPart.gameObject.transform.position = connectedBody.transform.TransformPoint(attachmentSave.InitialPosition);
                item.RootPart.gameObject.transform.rotation = connectedBody.transform.rotation * attachmentSave.InitialRotation;
            }
            else
            {
                item.RootPart.gameObject.transform.localPosition = groundRoot.transform.TransformPoint(attachmentSave.InitialPosition);
                item.RootPart.gameObject.transform.localRotation = groundRoot.transform.rotation * attachmentSave.InitialRotation;
            }
            var attachmentJoint = item.RootPart.gameObject.AddComponent<ConfigurableJoint>();
            constructedJoints.Add(attachmentJoint);
            attachmentJoint.anchor = attachmentSave.Anchor;
            attachmentJoint.angularXDrive = attachmentSave.AngularXDrive;
            attachmentJoint.angularYZDrive = attachmentSave.AngularYZDrive;
            attachmentJoint.axis = attachmentSave.Axis;
            attachmentJoint.secondaryAxis = attachmentSave.SecondaryAxis;
            attachmentJoint.connectedAnchor = attachmentSave.ConnectedAnchor;
            // Auto-configuration is off, so the saved connected anchor is kept.
            attachmentJoint.autoConfigureConnectedAnchor = false;
            attachmentJoint.angularXMotion = attachmentSave.AngularXMotion;
            attachmentJoint.angularYMotion = attachmentSave.AngularYMotion;
            attachmentJoint.angularZMotion = attachmentSave.AngularZMotion;
            // X and Y are limited and Z is locked; no linear limit values are set here.
            attachmentJoint.xMotion = ConfigurableJointMotion.Limited;
            attachmentJoint.yMotion = ConfigurableJointMotion.Limited;
            attachmentJoint.zMotion = ConfigurableJointMotion.Locked;
            // Collision between the jointed bodies is enabled for these joints, unlike in
            // LevelLoadRoutine2 and LoadLevel.
            attachmentJoint.enableCollision = true;
            attachmentJoint.targetRotation = attachmentSave.TargetRotation;
            attachmentJoint.connectedBody = connectedBody;
            // Yielding once per joint spreads creation across physics steps, so ten joints take
            // ten steps plus the one-second wait.
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1f);
        // On release, the recorded pose is restored where present, the first child is activated,
        // and the body is made dynamic with zero velocity and collisions on. Each root needs a
        // child for GetChild(0).
        foreach (var rb in roots)
        {
            var restoreRotation = rb.GetComponent<RestoreRotation>();
            if (restoreRotation)
                restoreRotation.RestoreLocalPose03();
            rb.transform.GetChild(0).gameObject.SetActive(true);
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
            rb.detectCollisions = true;
        }
        groundRoot.transform.GetChild(0).gameObject.SetActive(true);
        // Bearings need constructedJoints, so they are attached after all joints exist; each
        // bearing tries its six side GUIDs.
        foreach (var bearing in bearings)
        {
            AttachJointByGuid(BearingSide.Back, bearing.BearingData.BackJointGUID, bearing.BlockHolder, constructedJoints);
            AttachJointByGuid(BearingSide.Forward, bearing.BearingData.ForwardJointGUID, bearing.BlockHolder, constructedJoints);
            AttachJointByGuid(BearingSide.Up, bearing.BearingData.UpJointGUID, bearing.BlockHolder, constructedJoints);
            AttachJointByGuid(BearingSide.Bottom, bearing.BearingData.DownJointGUID, bearing.BlockHolder, constructedJoints);
            AttachJointByGuid(BearingSide.Left, bearing.BearingData.LeftJointGUID, bearing.BlockHolder, constructedJoints);
            AttachJointByGuid(BearingSide.Right, bearing.BearingData.RightJointGUID, bearing.BlockHolder, constructedJoints);
        }
        // Seat restoration requires both the saved flag and a seat registered under the saved
        // GUID.
        if (levelSave.InDriverSeat && drivers.ContainsKey(levelSave.DriverSeatGUID))
        {
            var driverSeat = drivers[levelSave.DriverSeatGUID];
            CarController.Init(driverSeat);
            camerasManager.AttachCarWithInitFollowAllOff(driverSeat.transform);
            if (levelSave.DriverSeatCameraMode == global::CarUI.CameraMode.FirstPerson)
                CarUI.GetComponent<global::CarUI>().OnCameraClicked();
        }
        // The loading panel is hidden as the final step, after the mesh event and the asset
        // unload.
        EventBus.DispatchEvent("OnRegenerateMeshesRequest", null);
        Resources.UnloadUnusedAssets();
        LoadingPanel.SetActive(false);
    }
}
