/*
 * Coroutine that rebuilds the current saved level after two frames have rendered. It places the
 * player, restores the quick-access bar, builds the ground root and each dynamic root, links parts
 * by their saved GUIDs and adds one ConfigurableJoint per saved joint. It then releases the bodies
 * to physics and restores the bearings and the driver seat. The lists filled by BuildMultiblocks
 * and RestoreRoot feed every later pass, so the build calls must run first. Dynamic bodies stay
 * kinematic with collisions off until every joint exists and a further second has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
	private IEnumerator LevelLoadRoutine2()
	{
		// Building starts only after two frames have finished rendering.
		yield return new WaitForEndOfFrame();
		
		yield return new WaitForEndOfFrame();
		
		// These collections are filled during the build calls and read by the later passes: parts
		// to link, joints to create, bearings to attach, spawned bodies to release, and seats
		// keyed by GUID.
		List<PartNode> genericJointsToCreate = new List<PartNode>();
		List<JointLink2> jointsToCreate = new List<JointLink2>();
		List<ArticulatedPart> childJoints = new List<ArticulatedPart>();
		List<Rigidbody> spawnedRoots = new List<Rigidbody>();
		Dictionary<string, DriverSeat> guidsToSeats = new Dictionary<string, DriverSeat>();
		HashSet<BlockMeshController> checkedTriggers = new HashSet<BlockMeshController>();
		// The level comes from LevelSaver.Instance.CurrentLevel, so that level must be set before
		// this coroutine starts.
		LevelSave levelToLoad = LevelSaver.Instance.CurrentLevel;
		
		FirstPersonController.transform.position = levelToLoad.PlayerPosition;
		FirstPersonController.transform.rotation = levelToLoad.PlayerRotation;
		FirstPersonController.enabled = true;
		
		QuickAccessPanel.QuickAccess.Slots = levelToLoad.QuickAccess.ToArray();
		QuickAccessPanel.Init();
		QuickAccessInventoryPanel.Init();
		
		Root levelRoot = LevelSaver.GetInstance().MainRoot;
		
		BuildMultiblocks(
			levelRoot,
			levelToLoad.GroundRoot,
			genericJointsToCreate,
			jointsToCreate,
			childJoints,
			guidsToSeats
		);
		
		// Each saved dynamic root gets a fresh object with a Root and a Rigidbody. The body is
		// kinematic and ignores collisions here, and it is only released in the loop after the
		// joints are created.
		foreach (RootSave rootSave in levelToLoad.DynamicRoots)
		{
			GameObject rootObject = new GameObject("Stack_Trace");
			Root level = rootObject.AddComponent<Root>();
			Rigidbody body = rootObject.AddComponent<Rigidbody>();
			spawnedRoots.Add(body);
			body.isKinematic = true;
			body.detectCollisions = false;
			Transform transform = rootObject.transform;
			// The new object has no parent, so these local values are also its world pose.
			transform.localPosition = rootSave.Position;
			transform.localRotation = rootSave.Rotation;
			
			RestoreRoot(
				level,
				rootSave,
				genericJointsToCreate,
				jointsToCreate,
				childJoints,
				guidsToSeats
			);
			
			body.mass = rootSave.Mass;
		}
		
		// Every outgoing GUID of every part is matched by a linear search over all parts, so 100
		// parts with two links each cost up to 20,000 comparisons. The first match ends the
		// search, GUIDs with no match are skipped, and a connection is raised only when
		// connectionRules has a handler for that pair.
		for (int i = 0; i < genericJointsToCreate.Count; i++)
		{
			PartNode currentData = genericJointsToCreate[i];
			
			for (int j = 0; j < currentData.SaveData.OutgoingConnections.Count; j++)
			{
				string guid = currentData.SaveData.OutgoingConnections[j];
				
				for (int k = 0; k < genericJointsToCreate.Count; k++)
				{
					PartNode other = genericJointsToCreate[k];
					
					if (other.SaveData.GUID == guid)
					{
						if (connectionRules.HasHandler(currentData.JointConnection, other.JointConnection))
						{
							connectionRules.RaiseConnect(currentData.JointConnection, other.JointConnection);
						}
						break;
					}
				}
			}
		}
		
		// Pending connections are applied only after every RaiseConnect call, and the full pass
		// runs twice in list order.
		for (int i = 0; i < genericJointsToCreate.Count; i++)
		{
			PartNode currentData = genericJointsToCreate[i];
			ApplyPendingConnection(currentData);
		}
		
		for (int i = 0; i < genericJointsToCreate.Count; i++)
		{
			PartNode currentData = genericJointsToCreate[i];
			ApplyPendingConnection(currentData);
		}
		
		List<ConfigurableJoint> createdJoints = new List<ConfigurableJoint>();
		
		for (int i = 0; i < jointsToCreate.Count; i++)
		{
			JointLink2 jointData = jointsToCreate[i];
			JointSave jointSave = jointData.JointData;
			Rigidbody connectedBody = null;
			
			// A null or empty GUID leaves connectedBody null, and a joint without a connected body
			// is anchored to the world.
			if (!string.IsNullOrEmpty(jointSave.ConnectedBodyGUID))
			{
				for (int j = 0; j < spawnedRoots.Count; j++)
				{
					Rigidbody root = spawnedRoots[j];
					if (root.GetComponent<Root>().GUID.ToString() == jointSave.ConnectedBodyGUID)
					{
						connectedBody = root;
						break;
					}
				}
			}
			
			// RestoreRotation records the part's local pose as built, before the lines below move
			// it.
			InitialRotation initialRotation = jointData.RootPart.gameObject.AddComponent<InitialRotation>();
			initialRotation.Rotation = jointSave.InitialRotation;
			initialRotation.Position = jointSave.InitialPosition;
			
			RestoreRotation restoreRotation = jointData.RootPart.gameObject.AddComponent<RestoreRotation>();
			restoreRotation.Rotation = jointData.RootPart.gameObject.transform.localRotation;
			restoreRotation.Position = jointData.RootPart.gameObject.transform.localPosition;
			restoreRotation.ConnectedAnchor = jointSave.ConnectedAnchor;
			
			// The saved pose is relative to the connected body: with InitialPosition (0,1,0) and
			// an unrotated body at (5,0,0), the part lands at (5,1,0) in world space.
			if (connectedBody)
			{
				jointData.RootPart.gameObject.transform.position =
					connectedBody.transform.TransformPoint(jointSave.InitialPosition);
				jointData.RootPart.gameObject.transform.rotation =
					connectedBody.transform.rotation * jointSave.InitialRotation;
			}
			else
			{
				jointData.RootPart.gameObject.transform.localPosition =
					levelRoot.transform.TransformPoint(jointSave.InitialPosition);
				jointData.RootPart.gameObject.transform.localRotation =
					levelRoot.transform.rotation * jointSave.InitialRotation;
			}
			
			ConfigurableJoint configurableJoint = jointData.RootPart.gameObject.AddComponent<ConfigurableJoint>();
			createdJoints.Add(configurableJoint);
			configurableJoint.anchor = jointSave.Anchor;
			configurableJoint.angularXDrive = jointSave.AngularXDrive;
			configurableJoint.angularYZDrive = jointSave.AngularYZDrive;
			configurableJoint.axis = jointSave.Axis;
			configurableJoint.secondaryAxis = jointSave.SecondaryAxis;
			configurableJoint.connectedAnchor = jointSave.ConnectedAnchor;
			// With auto-configuration off, the saved connected anchor is kept as given.
			configurableJoint.autoConfigureConnectedAnchor = false;
			configurableJoint.angularXMotion = jointSave.AngularXMotion;
			configurableJoint.angularYMotion = jointSave.AngularYMotion;
			configurableJoint.angularZMotion = jointSave.AngularZMotion;
			// All linear motion is locked, so the joint permits only the saved angular motions.
			configurableJoint.xMotion = ConfigurableJointMotion.Locked;
			configurableJoint.yMotion = ConfigurableJointMotion.Locked;
			configurableJoint.zMotion = ConfigurableJointMotion.Locked;
			configurableJoint.enableCollision = false;
			configurableJoint.targetRotation = jointSave.TargetRotation;
			configurableJoint.connectedBody = connectedBody;
			
			// One physics step passes per joint, so 20 joints take at least 20 steps before the
			// one-second wait.
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForSeconds(1f);
		
		// Each body restores its recorded pose if it carries a RestoreRotation, shows its first
		// child, becomes dynamic with zero velocity and starts colliding. GetChild(0) throws if a
		// root has no child.
		for (int i = 0; i < spawnedRoots.Count; i++)
		{
			Rigidbody spawnRoot = spawnedRoots[i];
			RestoreRotation component = spawnRoot.GetComponent<RestoreRotation>();
			if (component)
			{
				component.RestoreLocalPose04();
			}
			spawnRoot.transform.GetChild(0).gameObject.SetActive(true);
			spawnRoot.isKinematic = false;
			spawnRoot.velocity = Vector3.zero;
			spawnRoot.detectCollisions = true;
		}
		
		levelRoot.transform.GetChild(0).gameObject.SetActive(true);
		
		// Bearings are attached after the bodies are released, and each bearing tries all six
		// sides against the joints created above.
		for (int i = 0; i < childJoints.Count; i++)
		{
			ArticulatedPart childJointData = childJoints[i];
			AttachJointByGuid(
				BearingSide.Back,
				childJointData.BearingData.BackJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
			
			AttachJointByGuid(
				BearingSide.Forward,
				childJointData.BearingData.ForwardJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
			
			AttachJointByGuid(
				BearingSide.Up,
				childJointData.BearingData.UpJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
			
			AttachJointByGuid(
				BearingSide.Bottom,
				childJointData.BearingData.DownJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
			
			AttachJointByGuid(
				BearingSide.Left,
				childJointData.BearingData.LeftJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
			
			AttachJointByGuid(
				BearingSide.Right,
				childJointData.BearingData.RightJointGUID,
				childJointData.BlockHolder,
				createdJoints
			);
		}
		
		// The seat is restored only when the save says the player was seated and that GUID was
		// registered during the build; otherwise this step is skipped.
		if (levelToLoad.InDriverSeat && guidsToSeats.ContainsKey(levelToLoad.DriverSeatGUID))
		{
			DriverSeat seat = guidsToSeats[levelToLoad.DriverSeatGUID];
			CarController.Init(seat);
			camerasManager.AttachCarWithInitFollowAllOff(seat.transform);
			
			if (levelToLoad.DriverSeatCameraMode == global::CarUI.CameraMode.FirstPerson)
			{
				CarUI.GetComponent<CarUI>().OnCameraClicked();
			}
		}
		
		// Hiding the loading panel is the last step, after the mesh regeneration event and the
		// unloading of unused assets.
		EventBus.DispatchEvent("OnRegenerateMeshesRequest", null);
		
		Resources.UnloadUnusedAssets();
		LoadingPanel.SetActive(false);
	}
}
