/*
 * Supports rebuilding a saved level. It finds a saved bearing's task list by connection GUID,
 * binds a created ConfigurableJoint to one side of a block when its Root GUID matches, and
 * unregisters the local-player handler on destroy. Nested records pair save data with live parts,
 * and LevelLoadState holds the progress of a stepwise load, including its enumerators, joint
 * index, current joint and state number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// Returns the Tasks of the first bearing whose connectionGUID matches. With no match it logs
    /// an error and returns an empty array, so the miss path never yields null.
    /// </summary>
    private int[] GetBearingTasks2(ControllerSave controllerSave, string connectionGuid)
    {
        foreach (var item in controllerSave.Bearings)
        {
            if (item.connectionGUID == connectionGuid)
            {
                return item.Tasks;
            }
        }
        Debug.LogError("#646765");
        return new int[0];
    }

    /// <summary>
    /// A null or empty GUID attaches nothing. Only the first joint whose Root GUID string matches
    /// is bound to the side and added to the root's BearingJoints, and the break stops a second
    /// add. Each joint checked must carry a Root component.
    /// </summary>
    private void AttachJointByGuid(BearingSide side, string jointGuid, Block block, List<ConfigurableJoint> joints)
    {
        if (!string.IsNullOrEmpty(jointGuid))
        {
            for (int i = 0; i < joints.Count; i++)
            {
                string guid = joints[i].GetComponent<Root>().GUID.ToString();
                if (jointGuid.Equals(guid))
                {
                    block.SetJointBySide(side, joints[i]);
                    block.Root.BearingJoints.Add(joints[i]);
                    break;
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Removes the handler so the event bus no longer calls into this destroyed component.
        EventBus.RemoveListener("OnLocalPlayerCreated", OnLocalPlayerCreated);
    }

    private class PartNode
    {
        public ConnectionSave SaveData;
        public Connection JointConnection;
        public MultiBlock MultiBlockPart;
        public MultiblockSave MultiblockSaveData;
        public Bearing BearingPart;
        public BearingSave BearingSaveData;
        public Block BlockPart;

        public PartNode()
        {
        }

        public override string ToString()
        {
            string result = string.Format("multiblockA: {0} bearing: {1}", MultiBlockPart, BearingPart);
            return result;
        }
    }

    private class JointLink2
    {
        public JointSave JointData;
        public Root RootPart;
    }

    private class ArticulatedPart
    {
        public BearingSave BearingData;
        public Block BlockHolder;
    }

    private sealed partial class LevelLoadState
    {
        internal List<PartNode> parts;
        internal List<JointLink2> jointEntries;
        internal List<ArticulatedPart> blocks;
        internal List<Rigidbody> Bodies;
        internal Dictionary<string, DriverSeat> driverSeats;
        internal HashSet<BlockMeshController> ConstraintPairs;
        internal LevelSave Save;
        internal Root groundRoot;
        internal List<RootSave>.Enumerator DynamicRootsEnumerator;
        internal List<ConfigurableJoint> CreatedJoints;
        internal int JointIndex;
        internal JointLink2 CurrentAnchor;
        internal JointSave currentJointSave;
        internal Rigidbody ConnectedBody;
        internal InitialRotation initialRotation;
        internal RestoreRotation restoreRotation;
        internal ConfigurableJoint CreatedJoint;
        internal List<Rigidbody>.Enumerator BodyEnumerator;
        internal List<ArticulatedPart>.Enumerator blockEnumerator;
        internal DependencyInjector Owner;
        internal object current;
        internal bool disposed;
        internal int state;
    }
}
