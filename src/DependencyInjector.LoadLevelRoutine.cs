using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;


public partial class DependencyInjector : MonoBehaviour {

    private IEnumerator LoadLevelRoutine() { // level loading async / stages
        // The two end-of-frame waits start the load at least one frame after the coroutine starts.
        // LoadingPanel stays up across every yield until the last line.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // BuildMultiblocks fills these collections and the passes below read them, so all roots
        // must be built before any connection or joint is made.
        List<PartNode> danglingNodes_ = new List<PartNode>();
        List<JointLink2> allJointNodes_ = new List<JointLink2>();
        List<ArticulatedPart> allBearings = new List<ArticulatedPart>();
        List<Rigidbody> containerParts = new List<Rigidbody>();
        Dictionary<string, DriverSeat> allDriverSeats_ = new Dictionary<string, DriverSeat>();
        HashSet<BlockMeshController> regeneratedNodes_ = new HashSet<BlockMeshController>();

        var levelSave_ = LevelSaver.Instance.CurrentLevel;

        FirstPersonController.transform.position = levelSave_.PlayerPosition;
        FirstPersonController.transform.rotation = levelSave_.PlayerRotation;
        FirstPersonController.enabled = true; // stops player rotation

        QuickAccessPanel.QuickAccess.Slots = levelSave_.QuickAccess.ToArray();
        QuickAccessPanel.Init();
        QuickAccessInventoryPanel.Init();

        var groundRoot_ = LevelSaver.Instance.MainRoot;
        // regenerate the ground mesh - at the moment, there's probably only one node representing
        // the ground, but in the future well probably have multiple and id just let the code manage that
        BuildMultiblocks(groundRoot_, levelSave_.GroundRoot, danglingNodes_, allJointNodes_, allBearings, allDriverSeats_);

        foreach (var root in levelSave_.DynamicRoots) {
            var obj_ = new GameObject("object");
            var root_ = obj_.AddComponent<Root>();
            var rigidbody = obj_.AddComponent<Rigidbody>();
            containerParts.Add(rigidbody);
            rigidbody.isKinematic = true; // stop it from falling through the ground before the code runs
            rigidbody.detectCollisions = false; // trigger/custom collision code - only needed when it becomes an actual spawned replica
            var rootTransform = obj_.transform;
            rootTransform.localPosition = root.Position;
            rootTransform.localRotation = root.Rotation;
            BuildMultiblocks(root_, root, danglingNodes_, allJointNodes_, allBearings, allDriverSeats_);
            // Mass is assigned only after the root's parts are built.
            rigidbody.mass = root.Mass;
        }

        // reset head and tails to free joints
        for (int i = 0; i < danglingNodes_.Count; i++) {
            var headNode_ = danglingNodes_[i];
            for (int j = 0; j < headNode_.SaveData.OutgoingConnections.Count; j++) {
                var tailGuidMaybe_ = headNode_.SaveData.OutgoingConnections[j];
                // For each outgoing GUID, only the first node with that GUID is used. Unmatched
                // GUIDs are skipped. A pair is connected only when connectionRules has a handler
                // for it.
                for (int k = 0; k < danglingNodes_.Count; k++) {
                    var tailNodeCandidate_ = danglingNodes_[k];
                    if (tailNodeCandidate_.SaveData.GUID == tailGuidMaybe_) {
                        if (connectionRules.HasHandler(headNode_.JointConnection, tailNodeCandidate_.JointConnection)) {
                            connectionRules.RaiseConnect(headNode_.JointConnection, tailNodeCandidate_.JointConnection);
                        }
                        break;
                    }
                }
            }
        }

        // we need to do a pass over the hinges to find the anchor points that are computed every frame
        // and regenerate them here. no way of saving them currently
        foreach (var hingeNode_ in danglingNodes_) {
            ApplyPendingConnection(hingeNode_);
        }

        // This is a second full pass. Every node finishes its first pass before any node gets its
        // second.
        foreach (var hingeNode_ in danglingNodes_) {
            ApplyPendingConnection(hingeNode_);
        }

        // a list of all the groundedJoint for one-time use code
        var allGroundJoints = new List<ConfigurableJoint>();
        {
            // attach neck and tail joints
            for (int i = 0; i < allJointNodes_.Count; i++) {
                var head = allJointNodes_[i];
                var headNode_ = head.JointData;

                Rigidbody connectedBody_ = null;
                // Only the dynamic roots spawned above are searched. An empty or unmatched GUID
                // leaves connectedBody_ null, which joins the part to the world.
                if (!string.IsNullOrEmpty(headNode_.ConnectedBodyGUID)) {
                    foreach (var body in containerParts) {
                        Root _root = body.GetComponent<Root>();
                        if (_root.GUID.ToString() == headNode_.ConnectedBodyGUID) {
                            connectedBody_ = body;
                            break;
                        }
                    }
                }

                // need to do this even with no joint, for RestoreRotation, annoyingly...
                var initialRotation = head.RootPart.gameObject.AddComponent<InitialRotation>();
                initialRotation.Rotation = headNode_.InitialRotation;
                initialRotation.Position = headNode_.InitialPosition;

                // The local pose is recorded before the part is moved below, so RestoreRotation
                // keeps the pose as built from the save.
                var restoreRotationCmpt_ = head.RootPart.gameObject.AddComponent<RestoreRotation>();
                restoreRotationCmpt_.Rotation = head.RootPart.gameObject.transform.localRotation;
                restoreRotationCmpt_.Position = head.RootPart.gameObject.transform.localPosition;
                restoreRotationCmpt_.ConnectedAnchor = headNode_.ConnectedAnchor;

                // set initial rotation
                if (connectedBody_) {
                    // InitialPosition is local to the connected body. A body at (10, 0, 0) with no
                    // rotation and InitialPosition (0, 1, 0) puts the part at (10, 1, 0).
                    head.RootPart.gameObject.transform.position = connectedBody_.transform.TransformPoint(headNode_.InitialPosition);
                    head.RootPart.gameObject.transform.rotation = connectedBody_.transform.rotation * headNode_.InitialRotation;
                } else {
                    head.RootPart.gameObject.transform.localPosition = groundRoot_.transform.TransformPoint(headNode_.InitialPosition);
                    head.RootPart.gameObject.transform.localRotation = groundRoot_.transform.rotation * headNode_.InitialRotation;
                }

                ConfigurableJoint groundedJoint = head.RootPart.gameObject.AddComponent<ConfigurableJoint>();
                allGroundJoints.Add(groundedJoint);
                groundedJoint.anchor = headNode_.Anchor;
                groundedJoint.angularXDrive = headNode_.AngularXDrive;
                groundedJoint.angularYZDrive = headNode_.AngularYZDrive;
                groundedJoint.axis = headNode_.Axis;
                groundedJoint.secondaryAxis = headNode_.SecondaryAxis;
                groundedJoint.connectedAnchor = headNode_.ConnectedAnchor;
                // With auto-configure on, Unity computes connectedAnchor from the current pose and
                // replaces the value assigned above.
                groundedJoint.autoConfigureConnectedAnchor = true;
                groundedJoint.angularXMotion = headNode_.AngularXMotion;
                groundedJoint.angularYMotion = headNode_.AngularYMotion;
                groundedJoint.angularZMotion = headNode_.AngularZMotion;
                // The linear axes are locked, so the joint only turns as the saved angular motions
                // allow.
                groundedJoint.xMotion = ConfigurableJointMotion.Locked;
                groundedJoint.yMotion = ConfigurableJointMotion.Locked;
                groundedJoint.zMotion = ConfigurableJointMotion.Locked;
                // Collision between the two jointed bodies stays enabled here.
                groundedJoint.enableCollision = true;
                groundedJoint.targetRotation = headNode_.TargetRotation;
                groundedJoint.connectedBody = connectedBody_;

                // The wait costs one physics step and one frame per joint, so this stage grows
                // with the joint count.
                yield return new WaitForFixedUpdate();
                yield return new WaitForEndOfFrame();
            }
        }

        // This is a one-second pause before any body is released.
        yield return new WaitForSeconds(1f);

        foreach (var head in containerParts) {
            var restoreRotation_ = head.GetComponent<RestoreRotation>();
            if (restoreRotation_) {
                restoreRotation_.Restore();
            }
            // Each root needs at least one child, because GetChild(0) throws otherwise.
            head.transform.GetChild(0).gameObject.SetActive(true);
            head.isKinematic = false;
            head.velocity = Vector3.zero; // hinges should fix any funk you might create by loading, but just in case
            head.detectCollisions = true; // exp
        }

        groundRoot_.transform.GetChild(0).gameObject.SetActive(true);

        // This must run after all joints exist, since each bearing side is matched by GUID against
        // allGroundJoints.
        foreach (var bearing in allBearings) {
            AttachJointByGuid(BearingSide.Back, bearing.BearingData.BackJointGUID, bearing.BlockHolder, allGroundJoints);
            AttachJointByGuid(BearingSide.Forward, bearing.BearingData.ForwardJointGUID, bearing.BlockHolder, allGroundJoints);
            AttachJointByGuid(BearingSide.Up, bearing.BearingData.UpJointGUID, bearing.BlockHolder, allGroundJoints);
            AttachJointByGuid(BearingSide.Bottom, bearing.BearingData.DownJointGUID, bearing.BlockHolder, allGroundJoints);
            AttachJointByGuid(BearingSide.Left, bearing.BearingData.LeftJointGUID, bearing.BlockHolder, allGroundJoints);
            AttachJointByGuid(BearingSide.Right, bearing.BearingData.RightJointGUID, bearing.BlockHolder, allGroundJoints);
        }

        // re-place driver seat
        if (levelSave_.InDriverSeat) {
            // If the saved seat GUID is not among the built seats, the player stays on foot.
            if (allDriverSeats_.ContainsKey(levelSave_.DriverSeatGUID)) {
                var driverSeat = allDriverSeats_[levelSave_.DriverSeatGUID];
                CarController.Init(driverSeat);
                camerasManager.AttachCarWithInitFollowAllOff(driverSeat.transform);

                // there.. would be a more unity-like way of managing messages to connected objects
                // than this, although this is on the assumption the CarController will stay attached
                // to the camera.
                // there's probably also a less-necessary-transform-altering way of doing it

                // set camera mode on car
                if (levelSave_.DriverSeatCameraMode == global::CarUI.CameraMode.FirstPerson) {
                    CarUI.GetComponent<CarUI>().OnCameraClicked();
                }
            }
        }

        EventBus.DispatchEvent("OnRegenerateMeshesRequest");

        // This releases assets that are no longer referenced once loading is done.
        Resources.UnloadUnusedAssets();

        // The panel is hidden last, so it covers every stage of the load.
        LoadingPanel.SetActive(false);
    }

}
