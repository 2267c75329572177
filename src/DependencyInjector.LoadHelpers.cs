/*
 * Restores saved state onto placed blocks and sets up the drag-placement build tool.
 * ApplyMultiblockSettings picks a save section by the block's ItemType and hands it to the
 * matching component helper. ApplyPaintColor routes painted materials through MaterialCache so
 * renderers with the same paint share one material. FindBearingTasks looks up a controller's saved
 * bearing tasks by connection GUID.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public partial class DependencyInjector : MonoBehaviour
{
    private void ApplyPushButtonState2(PushButton push, PushButtonSave pushSave)
    {
        // Both values are copied as they are, with no null checks, so push and pushSave must both
        // be non-null.
        push.IsOn = pushSave.IsOn;
        push.Index = pushSave.Index;
    }
    private void EnsureMultiplayerManager()
    {
        // Unity's bool conversion is false for both a null and a destroyed instance, so
        // SetupBuildTools runs in either case.
        if (!MultiplayerManager.Instance)
        {
            SetupBuildTools();
        }
    }
    private void StartDragTool(BlockType selectedMultiblockType, GameObject toolPrefab)
    {
        Debug.Log("_ets.txt" + selectedMultiblockType);
        BlockPlacementController obj = new BlockPlacementController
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
            BlockPrefab = toolPrefab,
            PlaceAudio = BuildController.AudioSource
        };
        // This back-reference is set after construction because an object initializer cannot refer
        // to the object it is building.
        obj.DragUpdater.DraggableBlock = obj;
        BuildController.SetupTool(selectedMultiblockType, obj);
    }
    private void ApplyPaintColor(Renderer renderer, Color color)
    {
        // The colour is applied before the key is built, so the key reflects the painted state.
        renderer.material.SetColor("_SecondaryColor", color);
        MaterialKey key = new MaterialKey(MaterialKind.Paintable, renderer.material);
        MaterialCache.Instance.CacheMaterial(key, renderer.material);
        Material material = MaterialCache.Instance.GetMaterial(key);
        // When the cache returns a different material than this renderer's own instance, that
        // instance is destroyed and the renderer uses the cached one instead.
        if (renderer.material != material)
        {
            UnityEngine.Object.Destroy(renderer.material);
        }
        renderer.material = material;
    }
    private void ApplyMultiblockSettings(MultiBlock obj, MultiblockSave multiblockSave)
    {
        // ItemTypes not listed here leave the block unchanged, and Thruster and VK1_A_Jet share
        // the JetEngine path.
        switch (obj.ItemType)
        {
            case BlockType.PushButton:
                ApplyPushButtonState(obj.GetComponentInChildren<PushButton>(), multiblockSave.PushButton);
                break;
            case BlockType.Thruster:
            case BlockType.VK1_A_Jet:
                ApplyThrusterSave(obj.GetComponentInChildren<JetEngine>(), multiblockSave.Thruster);
                break;
            case BlockType.Sensor:
                ApplySensorSave(obj.GetComponentInChildren<Sensor>(), multiblockSave.Sensor);
                break;
            case BlockType.Switch:
                ApplySwitchSave(obj.GetComponentInChildren<Switcher>(), multiblockSave.Switch);
                break;
            case BlockType.DriverSeat:
                ApplyDriverSeatSaveState(obj.GetComponentInChildren<DriverSeat>(), multiblockSave.DriverSeat);
                break;
            case BlockType.Engine:
                ApplyEngineSave(obj.GetComponentInChildren<Engine>(), multiblockSave.Engine);
                break;
            case BlockType.Controller:
                // Passing true lets the search find the Controller even when it sits on an
                // inactive child.
                ApplyControllerSave(obj.GetComponentInChildren<Controller>(true), multiblockSave.Controller);
                break;
            case BlockType.HoverEngine:
                ApplyHoverEngineState(obj.GetComponentInChildren<HoverEngine>(), multiblockSave.HoverEngine);
                break;
        }
    }
    private int[] FindBearingTasks(ControllerSave controllerSave, string connectionGUID)
    {
        var bearings = controllerSave.Bearings;
        foreach (BearingInfoSave bearingInfoSave in bearings)
        {
            // The first bearing whose GUID matches wins, and its Tasks array is returned as it is.
            if (bearingInfoSave.connectionGUID == connectionGUID)
            {
                return bearingInfoSave.Tasks;
            }
        }
        Debug.LogError("No intersection");
        // If nothing matches, the error is logged and a one-element array holding 0 is returned
        // rather than null.
        return new int[1];
    }
}
