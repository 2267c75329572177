/*
 * Restores saved settings onto live blocks during a load, and registers block placement tools with
 * the build controller. Controller restoration rebuilds its bearing list from the outgoing
 * connections of the sibling "+" object, looks up saved tasks by connection GUID, then orders the
 * list by bearing index. Multiblock loading gives existing connections their saved GUIDs by
 * position and appends PartNode entries to the caller's list. Driver seat restoration orders
 * buttons through a key selector cached in a shared field. Tool setup wraps a camera-aimed
 * BlockPlacer2 in either a plain placement handler or a drag-capable controller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// Created on first use by either driver seat method, then reused by both.
    /// </summary>
    private System.Func<GameObject, int> blockIndexSelector;

    private static int GetBearingSortKey(Controller.BearingEntry entry)
    {
        return entry.Target.Index;
    }

    private void ApplyControllerSave2(Controller controller, ControllerSave save)
    {
        controller.Speed = save.Speed;
        controller.SetSignalActiveAlt(save.IsOn);
        controller.IsLooped = save.IsLooped;
        // Replaced, not appended to, so entries left from earlier state do not survive the reload.
        controller.Bearings = new List<Controller.BearingEntry>();
        controller.CurrentPosition = save.CurrentPosition;
        // Expects the parent to have a child named "+" with a Connection; if that child is
        // missing, the GetComponent call throws.
        var connection = controller.transform.parent.Find("+").GetComponent<Connection>();
        foreach (var connectionLinerendererCombination in connection.OutgoingConnections)
        {
            // The target's parent supplies the Bearing, and the connection GUID string becomes
            // both the label and the key for saved tasks.
            var ff = connectionLinerendererCombination.Connection.transform.parent.GetComponentInChildren<Bearing>();
            var p = connectionLinerendererCombination.Connection.GUID.ToString();
            var b = new Controller.BearingEntry
            {
                Target = ff,
                Label = p,
                Values = FindBearingTasks(save, p)
            };

            controller.Bearings.Add(b);
        }

        // Entries are added in connection order, so they are sorted here by target Index; targets
        // indexed 3, 1, 2 end up as 1, 2, 3.
        controller.Bearings = new List<Controller.BearingEntry>(controller.Bearings.OrderBy((entry) =>
            entry.Target.Index));
        // Called last, once Bearings and CurrentPosition hold their final values.
        controller.RecalculateMaxSegmentStrict();
    }

    private void LoadMultiblockConnections(List<PartNode> nodes, MultiBlock multiBlock, MultiblockSave multiblockSave)
    {
        // Saved and live connections are paired by position; with 3 saved and 2 live, only indices
        // 0 and 1 produce nodes, and none do when Connections is null.
        for (var i = 0; i < multiblockSave.Connections.Count; i++)
        {
            if (multiBlock.Connections != null && multiBlock.Connections.Count > i)
            {
                var cc1 = multiBlock.Connections[i];
                // The live connection takes the saved identity, so GUID-keyed lookups match the
                // saved data.
                cc1.GUID = new System.Guid(multiblockSave.Connections[i].GUID);
                var cs = multiblockSave.Connections[i];
                nodes.Add(new PartNode
                {
                    JointConnection = cc1,
                    SaveData = cs,
                    MultiBlockPart = multiBlock,
                    MultiblockSaveData = multiblockSave
                });
            }
        }
    }

    private void ApplyDriverSeatSave(DriverSeat seat, DriverSeatSave save)
    {
        seat.WheelRotation = save.WheelRotation;
        if (blockIndexSelector == null)
        {
            blockIndexSelector = GetButtonSortKey;
        }

        // OrderBy is stable, so buttons with equal indices keep their relative order.
        seat.Buttons =
            new List<GameObject>(seat.Buttons.OrderBy(blockIndexSelector));
    }

    private void SetupPreviewTool(BlockType blockType, GameObject previewObject, GameObject blockPrefab)
    {
        // The placement sound uses the build controller's AudioSource, and aiming is limited to
        // PreviewLayerMask.
        var tool = new BlockPlacementHandler
        {
            blockPrefab = blockPrefab,
            previewObject = previewObject,
            placeAudioSource = this.BuildController.AudioSource,
            placementController = new BlockPlacer2
            {
                AimTransform = Camera.transform,
                PreviewObject = previewObject,
                PlacementMask = PreviewLayerMask
            }
        };
        BuildController.SetupTool(blockType,
            tool);
    }

    private void ApplyBearingSave2(Bearing bearing, BearingSave save, Block block)
    {
        bearing.IsControlledByEngine = save.IsControlledByEngine;
        bearing.IsControlledBySeat = save.IsControlledBySeat;
        bearing.IsNeutral = save.IsNeutral;
        // The multiplier is stored per side on the block, not on the bearing.
        block.SetMultiplierBySide(save.Side, save.Multiplier);
    }

    private static int GetBearingPriority(Controller.BearingEntry entry)
    {
        return entry.Target.Index;
    }

    private static int GetButtonSortKey(GameObject button)
    {
        // Any object without a PushButton is treated as a Switcher; if it has neither, reading
        // Index throws.
        if (button.GetComponent<PushButton>())
        {
            return button.GetComponent<PushButton>().Index;
        }

        return button.GetComponent<Switcher>().Index;
    }

    /// <summary>
    /// Does the same work as ApplyDriverSeatSave.
    /// </summary>
    private void ApplyDriverSeatSaveState(DriverSeat seat, DriverSeatSave save)
    {
        seat.WheelRotation = save.WheelRotation;
        if (blockIndexSelector == null)
        {
            blockIndexSelector = GetButtonSortKey;
        }

        seat.Buttons =
            new List<GameObject>(seat.Buttons.OrderBy(blockIndexSelector));
    }

    void EnsureMultiplayerManager2()
    {
        // Unity's bool conversion is false when the manager is missing or destroyed, so build
        // tools are set up only in that case.
        if (!MultiplayerManager.Instance)
        {
            SetupBuildTools();
        }
    }

    /// <summary>
    /// Same pairing by position as LoadMultiblockConnections.
    /// </summary>
    private void LoadMultiblockConnectionsAgain(List<PartNode> nodes, MultiBlock multiBlock, MultiblockSave multiblockSave)
    {
        for (var i = 0; i < multiblockSave.Connections.Count; i++)
        {
            if (multiBlock.Connections != null && multiBlock.Connections.Count > i)
            {
                var cc1 = multiBlock.Connections[i];
                cc1.GUID = new System.Guid(multiblockSave.Connections[i].GUID);
                var cs = multiblockSave.Connections[i];
                nodes.Add(new PartNode
                {
                    JointConnection = cc1,
                    SaveData = cs,
                    MultiBlockPart = multiBlock,
                    MultiblockSaveData = multiblockSave
                });
            }
        }
    }

    private void ApplySensorSave(Sensor sensor, SensorSave save)
    {
        sensor.SwitchMode = save.SwitchMode;
        sensor.RayLength = save.RayLength;
        sensor.IsOn = save.IsOn;
    }

    private void ApplyThrusterSave(JetEngine engine, ThrusterSave save)
    {
        // Saved names differ from the engine's: IsInputConnected feeds IsDriverSeatConnected, and
        // MaxForce feeds Throttle.
        engine.IsDriverSeatConnected = save.IsInputConnected;
        engine.Throttle = save.MaxForce;
        engine.IsEngineOn = save.IsOn;
    }

    private void AddPendingBearing(List<ArticulatedPart> parts, Block block, BearingSave save)
    {
        // Records the block and its bearing save so the caller can apply them together later.
        parts.Add(new ArticulatedPart { BlockHolder = block, BearingData = save });
    }

    private void AddDraggableControl(BlockType blockType, GameObject blockPrefab)
    {
        Debug.Log("add draggable control " + blockType);
        // Shows NoDragPreview while aiming and DragPreview once placed, with DragArrow as the
        // mirror proxy.
        var af = new BlockPlacementController
        {
            Placer = new BlockPlacer2
            {
                AimTransform = Camera.transform,
                PreviewObject = NoDragPreview,
                PlacementMask = PreviewLayerMask
            },
            DragUpdater = new DraggingPreviewUpdater
            {
                PointOfViewTransform = Camera.transform
            },
            PlacementPreview = NoDragPreview,
            PlacedPreview = DragPreview,
            MirrorProxy = DragArrow,
            BlockPrefab = blockPrefab,
            PlaceAudio = this.BuildController.AudioSource
        };
        // Set after construction because the object initializer cannot refer to af; this gives the
        // updater a link back to its controller.
        af.DragUpdater.DraggableBlock = af;

        BuildController.SetupTool(blockType,
            af);
    }
}
