/*
 * Keeps a numbered list of NetworkRoot components and turns incoming multiplayer sync commands
 * into local build and delete events. On start it becomes the shared instance and subscribes to
 * the event bus when a MultiplayerManager exists. One frame later it tags the level's main root
 * and gives it an ID, and roots announced through OnNewRootCreated get the next ID as well. Each
 * sync command names a root by ID in OldState, and that root's Root component becomes the target
 * of the dispatched event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class NetworkRootsManager : MonoBehaviour
{
    public static NetworkRootsManager Instance;

    /// <summary>
    /// Last ID handed out. It starts at 0 and is incremented before each assignment, so the first
    /// registered root gets 1.
    /// </summary>
    private int ID;
    
    IEnumerator Start()
    {
        Instance = this;

        if (MultiplayerManager.Instance)
        {
            AddListeners();
        }
        
        // The main root is registered only after this one-frame wait, because listeners are
        // already active; a root announced during that frame would take ID 1 before it.
        yield return null;
        
        AddRootWithID(LevelSaver.Instance.MainRoot.gameObject.AddComponent<NetworkRoot>());
    }

    private void OnDestroy()
    {
        // Listeners are removed under the same condition they were added in Start.
        if (MultiplayerManager.Instance)
        {
            RemoveListeners();
        }
    }

    private void AddListeners()
    {
        EventBus.AddListener("OnSyncCommandReceived", Void_OnSyncCommandReceived);
        EventBus.AddListener("OnNewRootCreated", Void_OnNewRootCreated);
    }

    private void RemoveListeners()
    {
        EventBus.RemoveListener("OnSyncCommandReceived", Void_OnSyncCommandReceived);
        EventBus.RemoveListener("OnNewRootCreated", Void_OnNewRootCreated);
    }



    private void Void_OnSyncCommandReceived(EventArgs obj)
    {
        // Expects StateChangeArgs whose Reason is the command kind, OldState the root ID and
        // NewState the state ID.
        var e = obj as StateChangeArgs;

        Debug.Log("received sync command (nrm)");
        
        Debug.Log(String.Format("commandId {0} rootId {1} stateId {2}", e.Reason, e.OldState, e.NewState));

        // Command kinds other than these three are ignored.
        switch (e.Reason)
        {
            case CommandKind.AddMultiblock:
                OnAddMultiblockFrameReceived(e);
                break;
            case CommandKind.AddManyMultiblocks:
                OnAddManyMultiblocksFrameReceived(e);
                break;
            case CommandKind.RemoveMultiblock:
                OnRemoveMultiblockFrameReceived(e);
                break;
        }
    }

    private void Void_OnNewRootCreated(EventArgs obj)
    {
        GameObjectArgs e = obj as GameObjectArgs;

        var r = e.Prefab.AddComponent<NetworkRoot>();

        AddRootWithID(r);
    }

    NetworkRoot GetRootByID(int RootID)
    {
        // First throws InvalidOperationException when no registered root has this ID, so a command
        // for an unknown root stops its handler here.
        return NetworkRoots.First(x => x.ID == RootID);
    }

    private void OnAddMultiblockFrameReceived(StateChangeArgs args)
    {
        NetworkRoot root = GetRootByID(args.OldState);
        Root r = root.GetComponent<Root>();

        BlockState item = new BlockState().RestoreStateG(args.Data);

        TransformPoseArgs buildArgs = new TransformPoseArgs
        {
            AttachPoint = item.ItemType,
            Target = r.transform,
            Position = item.Position,
            Rotation = item.Rotation,
            IsLocked = item.IsGrounded,
            IsVisible = true,
            IsActive = true
        };

        EventBus.DispatchEvent("OnBuildFromNetwork", buildArgs);
    }

    private void OnAddManyMultiblocksFrameReceived(StateChangeArgs args)
    {
        NetworkRoot root = GetRootByID(args.OldState);
        Root r = root.GetComponent<Root>();

        NodeSet serializableCollection = new NodeSet().LoadLeafNodesFromValues(args.Data);

        int collectionLength = serializableCollection.Nodes.Length;

        // Only the last node's event has IsActive set. With three nodes, i runs 0, 1, 2 and only i
        // == 2 equals collectionLength - 1. An empty set dispatches nothing.
        int i = 0;
        foreach (BlockState item in serializableCollection.Nodes)
        {
            TransformPoseArgs buildArgs = new TransformPoseArgs
            {
                AttachPoint = item.ItemType,
                Target = r.transform,
                Position = item.Position,
                Rotation = item.Rotation,
                IsLocked = item.IsGrounded,
                IsVisible = true,
                IsActive = i == collectionLength - 1
            };

            EventBus.DispatchEvent("OnBuildFromNetwork", buildArgs);

            i++;
        }
    }

    private void OnRemoveMultiblockFrameReceived(StateChangeArgs args)
    {
        NetworkRoot root = GetRootByID(args.OldState);
        Root r = root.GetComponent<Root>();
        
        StateHolder item = new StateHolder().ImportState5(args.Data);

        Debug.Log("command state id: " + args.NewState + ", root state id: " + root.StateID);

        // The block to delete is identified by the snapshot point restored from Data, not by an
        // ID, and is looked up within the root's Root component.
        RootPointSelectArgs deleteArgs = new RootPointSelectArgs
        {
            HitPoint = item.Snapshot,
            Target = r
        };

        EventBus.DispatchEvent("OnDeleteFromNetwork", deleteArgs);
    }

    #region networkRoot Managment

    public List<NetworkRoot> NetworkRoots = new List<NetworkRoot>();

    /// <summary>
    /// Each call hands out the next ID, so IDs follow registration order.
    /// </summary>
    void AddRootWithID(NetworkRoot root)
    {
        ID++;
        root.ID = ID;
        NetworkRoots.Add(root);
    }

    #endregion
}
