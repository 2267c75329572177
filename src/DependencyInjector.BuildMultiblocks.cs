/*
 * Rebuilds one saved root assembly in the scene and holds helpers for the build tools.
 * BuildMultiblocks creates a container under the root and instantiates one prefab per saved
 * multiblock, chosen by its BlockType. It places and registers each block, then applies colors,
 * Init calls and saved state by type. Links that reach outside a single block are not resolved
 * here: blocks with connections, joints, bearings and seats go into lists and a dictionary that
 * the caller supplies. StartDragging and SetupTool wrap a prefab in a placement tool for
 * BuildController, OnToolsChanged rebinds the camera and tool objects, and ApplySavedState
 * reapplies saved state by block type.
 */
using System;
using System.Collections.Generic;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TouchControlsKit;

public partial class DependencyInjector : MonoBehaviour
{
	/// <summary>
	/// Builds blocks, then bearings, in that order. The caller's lists are only appended to, never
	/// cleared, so one set of lists can gather entries from several roots. Joints, connections and
	/// articulated parts are only recorded here and linked elsewhere.
	/// </summary>
	private void BuildMultiblocks(
		Root root,
		RootSave rootSave,
		List<PartNode> dLoaders,
		List<JointLink2> jointLoader,
		List<ArticulatedPart> bearingLoaders,
		Dictionary<string, DriverSeat> idToSeat)
    {
		var rootObj = root;

		// The container sits at zero local position and identity rotation under the root, so each
		// saved local position and rotation below is effectively relative to the root.
		var containerGameObject = new GameObject("container");
		containerGameObject.transform.SetParent(rootObj.transform);
		containerGameObject.transform.localPosition = Vector3.zero;
		containerGameObject.transform.localRotation = Quaternion.identity;
		var container = containerGameObject.transform;
		containerGameObject.SetActive(false); // turn off gameobject while creating it


		// The root keeps its current GUID when the save has none. new Guid(string) throws
		// FormatException on a malformed string.
		if (rootSave.GUID != null) {
			root.GUID = new System.Guid(rootSave.GUID);
		}
		JointSave jointSave = rootSave.Joint;
		// Only the root and its joint save are recorded here; the joint is not built in this
		// method.
		if (jointSave != null)
        {
			JointLink2 j = new JointLink2 {
				RootPart = root,
				JointData = rootSave.Joint,
			};
			jointLoader.Add(j);

		}

		// Prefab fields do not always share the enum's name: SmallPipeShort uses PipeDirectPrefab,
		// Thruster uses JetEnginePrefab and WheelMilitary uses WheelBTRPrefab.
		foreach (var multiblockSave in rootSave.Multiblocks) {
			var draggable = multiblockSave;
			GameObject go;
			switch (draggable.ItemType)
			{
				case BlockType.WoodBlock:
					go = GameObject.Instantiate(WoodBlockPrefab, container);
					break;
				case BlockType.StoneBlock:
					go = GameObject.Instantiate(StoneBlockPrefab, container);
					break;
				case BlockType.GlassBlock:
					go = GameObject.Instantiate(GlassPrefab, container);
					break;
				case BlockType.Duck:
					go = GameObject.Instantiate(DuckPrefab, container);
					break;
				case BlockType.DuckPond:
					go = GameObject.Instantiate(DuckPondPrefab, container);
					break;
				case BlockType.Flank:
					go = GameObject.Instantiate(FlankPrefab, container);
					break;
				case BlockType.SmallPipeBend:
					go = GameObject.Instantiate(SmallPipeBendPrefab, container);
					break;
				case BlockType.SmallPipeCorner:
					go = GameObject.Instantiate(SmallPipeCornerPrefab, container);
					break;
				case BlockType.SmallPipeShort:
					go = GameObject.Instantiate(PipeDirectPrefab, container);
					break;
				case BlockType.SmallPipeTee:
					go = GameObject.Instantiate(SmallPipeTeePrefab, container);
					break;
				case BlockType.Wheel:
					go = GameObject.Instantiate(WheelPrefab, container);
					break;
				case BlockType.WheelBig:
					go = GameObject.Instantiate(BigWheelPrefab, container);
					break;
				case BlockType.PushButton:
					go = GameObject.Instantiate(ButtonPrefab, container);
					break;
				case BlockType.Thruster:
					go = GameObject.Instantiate(JetEnginePrefab, container);
					break;
				case BlockType.Switch:
					go = GameObject.Instantiate(SwitcherPrefab, container);
					break;
				case BlockType.Sensor:
					go = GameObject.Instantiate(SensorPrefab, container);
					break;
				case BlockType.DriverSeat:
					go = GameObject.Instantiate(SeatPrefab, container);
					break;
				case BlockType.Engine:
					go = GameObject.Instantiate(EnginePrefab, container);
					break;
				case BlockType.Controller:
					go = GameObject.Instantiate(ControllerPrefab, container);
					break;
				case BlockType.MetalBlock:
					go = GameObject.Instantiate(MetalBlockPrefab, container);
					break;
				case BlockType.Ladder:
					go = GameObject.Instantiate(LadderPrefab, container);
					break;
				case BlockType.Cannon:
					go = GameObject.Instantiate(CannonPrefab, container);
					break;
				case BlockType.WheelThin:
					go = GameObject.Instantiate(WheelThinPrefab, container);
					break;
				case BlockType.RailsLine:
					go = GameObject.Instantiate(RailsLinePrefab, container);
					break;
				case BlockType.RailsCross:
					go = GameObject.Instantiate(RailsCrossPrefab, container);
					break;
				case BlockType.Cube:
					go = GameObject.Instantiate(PaintableCubePrefab, container);
					break;
				case BlockType.Edge:
					go = GameObject.Instantiate(PaintableEdgePrefab, container);
					break;
				case BlockType.Inner:
					go = GameObject.Instantiate(PaintableInnerPrefab, container);
					break;
				case BlockType.Corner:
					go = GameObject.Instantiate(PaintableCornerPrefab, container);
					break;
				case BlockType.WheelMilitary:
					go = GameObject.Instantiate(WheelBTRPrefab, container);
					break;
				case BlockType.WheelPlane:
					go = GameObject.Instantiate(WheelPlanePrefab, container);
					break;
				case BlockType.SciFiCab:
					go = GameObject.Instantiate(SciFiCabPrefab, container);
					break;
				case BlockType.VK1_A_Jet:
					go = GameObject.Instantiate(VK1JetPrefab, container);
					break;
				case BlockType.SmallPipeCross:
					go = GameObject.Instantiate(SmallPipeCrossPrefab, container);
					break;
				case BlockType.SmallPipeSixWay:
					go = GameObject.Instantiate(SmallPipe6WaysPrefab, container);
					break;
				case BlockType.StrutArcMetal:
					go = GameObject.Instantiate(StrutArcMetalPrefab, container);
					break;
				case BlockType.StrutLineMetal:
					go = GameObject.Instantiate(StrutLineMetalPrefab, container);
					break;
				case BlockType.Pixel:
					go = GameObject.Instantiate(PixelPrefab, container);
					break;
				case BlockType.FlashLights:
					go = GameObject.Instantiate(FlashLightsPrefab, container);
					break;
				case BlockType.LogicAnd:
					go = GameObject.Instantiate(LogicAndPrefab, container);
					break;
				case BlockType.LogicOr:
					go = GameObject.Instantiate(LogicOrPrefab, container);
					break;
				case BlockType.LogicXor:
					go = GameObject.Instantiate(LogicXorPrefab, container);
					break;
				case BlockType.LogicNand:
					go = GameObject.Instantiate(LogicNandPrefab, container);
					break;
				case BlockType.LogicNor:
					go = GameObject.Instantiate(LogicNorPrefab, container);
					break;
				case BlockType.LogicNxor:
					go = GameObject.Instantiate(LogicNxorPrefab, container);
					break;
				case BlockType.Timer:
					go = GameObject.Instantiate(TimerPrefab, container);
					break;
				case BlockType.SimpleModBlock:
					go = GameObject.Instantiate(SimpleModBlockPrefab, container);
					break;
				case BlockType.WheelModBlock:
					go = GameObject.Instantiate(WheelModPrefab, container);
					break;
				case BlockType.StrobeLights:
					go = GameObject.Instantiate(StrobeLightsPrefab, container);
					break;
				case BlockType.TV:
					go = GameObject.Instantiate(TVPrefab, container);
					break;
				case BlockType.Camera:
					go = GameObject.Instantiate(CameraPrefab, container);
					break;
				case BlockType.Sign:
					go = GameObject.Instantiate(SignPrefab, container);
					break;
				case BlockType.SpeechBlock:
					go = GameObject.Instantiate(SpeechBlockPrefab, container);
					break;
				case BlockType.Barrel:
					go = GameObject.Instantiate(BarrelPrefab, container);
					break;
				case BlockType.GlassCab1:
					go = GameObject.Instantiate(GlassCab1Prefab, container);
					break;
				case BlockType.GlassCab2:
					go = GameObject.Instantiate(GlassCab2Prefab, container);
					break;
				case BlockType.GlassCab3:
					go = GameObject.Instantiate(GlassCab3Prefab, container);
					break;
				case BlockType.HoverEngine:
					go = GameObject.Instantiate(HoverEnginePrefab, container);
					break;
				case BlockType.Beacon:
					go = GameObject.Instantiate(BeaconPrefab, container);
					break;
				// An unmatched type creates no object and skips the rest of this iteration, so the
				// block is never added to the root or queued.
				default:
					continue;

			}

			// The saved transform is local to the container because every prefab was instantiated
			// under it.
			go.transform.localPosition = draggable.Position;
			go.transform.localRotation = draggable.Rotation;

			var multiblock = go.GetComponent<MultiBlock>();
			multiblock.SetGrounded(draggable.IsGrounded);
			// The saved GUID must be a valid Guid string, or the Guid constructor throws.
			multiblock.GUID = new System.Guid(draggable.GUID);

			//Root bearing attaching
			if (rootSave.MultiblockAttachedToBearingGUID == draggable.GUID)
            {
				rootObj.MultiblockAttachedToBearing = multiblock;
			}
			// The block is attached to the root and counted in its mass before any type-specific
			// setup below.
			multiblock.SetRoot(rootObj);
			rootObj.PutAndRecalculateMass(multiblock, false);
			// Many signal-carrying types share one pattern: saved state is applied right away only
			// when the block has no connections, and the block is always queued in dLoaders. Types
			// with no case here, such as WoodBlock or Ladder, need no setup beyond placement.
			switch (draggable.ItemType)
			{
				case BlockType.PushButton:
					var pushbutton = multiblock.GetComponent<PushButton>();
					//Enact if you didnt connect to it
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyPushButtonSave(pushbutton, draggable.PushButton);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Thruster:
					var thruster = multiblock.GetComponent<JetEngine>();
					// Init runs before the saved state is applied, the same order the Engine,
					// Controller and HoverEngine branches follow.
					thruster.Init();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyThrusterSave(thruster, draggable.Thruster);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Switch:
					var _switch = multiblock.GetComponent<Switcher>();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplySwitchSave(_switch, draggable.Switch);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Sensor:
					var sensor = multiblock.GetComponent<Sensor>();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplySensorSave(sensor, draggable.Sensor);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.DriverSeat:
					var seat = multiblock.GetComponent<DriverSeat>();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyDriverSeatSaveState(seat, draggable.DriverSeat);
					}
					// The seat's color loop checks bounds. With three paintable renderers and two
					// saved colors, renderers 0 and 1 are painted and renderer 2 keeps its prefab
					// material, because the index still advances.
					int colorindex2 = 0;
					if (draggable.Colors != null)
					{
						foreach (Renderer rend in multiblock.PaintableRenderers) {
							if (draggable.Colors.Count > colorindex2) {
								ApplyPaintColor(rend, draggable.Colors[colorindex2]);
							}
							colorindex2++;
						}
					}
					QueueConnection(dLoaders, multiblock, draggable);
					// The key is the GUID's default string form. A second seat with the same GUID
					// replaces the first entry.
					idToSeat[multiblock.GUID.ToString()] = seat;
					break;
				case BlockType.Engine:
					var engine = multiblock.GetComponent<Engine>();
					engine.Init();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyEngineSave(engine, draggable.Engine);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Controller:
					// Passing true includes components on inactive objects, and every new block is
					// inactive here because the container was deactivated above.
					var controller = multiblock.GetComponentInChildren<Controller>(true);
					controller.Init();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyControllerSave(controller, draggable.Controller);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.WheelMilitary:
				case BlockType.Corner:
				case BlockType.Cube:
				case BlockType.Edge:
				case BlockType.Inner:
				case BlockType.WheelPlane:
					// These paintable types map color i to renderer i, in renderer order. They
					// expect Colors to have an entry for each paintable renderer.
					colorindex2 = 0;
					if (draggable.Colors != null)
					{
						foreach (Renderer rend in multiblock.PaintableRenderers)
						{
							ApplyPaintColor(rend, draggable.Colors[colorindex2]);
							colorindex2++;
						}
					}
					break;
				case BlockType.VK1_A_Jet:
					colorindex2 = 0;
					if (draggable.Colors != null)
					{
						foreach (Renderer rend in multiblock.PaintableRenderers) {
							ApplyPaintColor(rend, draggable.Colors[colorindex2]);
							colorindex2++;
						}
					}

					// This branch reuses the thruster variable from the Thruster case. After
					// painting, it follows the same Init, conditional state and queue steps as
					// Thruster.
					thruster = multiblock.GetComponent<JetEngine>();
					thruster.Init();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyThrusterSave(thruster, draggable.Thruster);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.SciFiCab:
					// Renderer slots are fixed for this prefab. The second color goes to renderer
					// 2 on graphics tier Tier1 and to renderer 1 on any other tier, so only one of
					// those two renderers is painted.
					ApplyPaintColor(multiblock.PaintableRenderers[0], draggable.Colors[0]);
					if (Graphics.activeTier == UnityEngine.Rendering.GraphicsTier.Tier1)
					{
						ApplyPaintColor(multiblock.PaintableRenderers[2], draggable.Colors[1]);

					}
					else
					{
						ApplyPaintColor(multiblock.PaintableRenderers[1], draggable.Colors[1]);

					}
					break;
				case BlockType.StrobeLights:
					// Exactly seven renderers and seven colors are used, with color i going to
					// renderer i.
					for (int i = 0; i < 7; i++)
						ApplyPaintColor(multiblock.PaintableRenderers[i], draggable.Colors[i]);
					var lights = multiblock.GetComponentsInChildren<StrobeLight>();
					foreach (var l in lights)
					{
						l.Init();
					}
					LoadMultiblockConnectionsAgain(dLoaders, multiblock, draggable);
					break;
				case BlockType.SpeechBlock:
					ApplyPaintColor(multiblock.PaintableRenderers[0], draggable.Colors[0]);

					// Text, voice and base frequency are assigned after Init, then Apply is called
					// to use them.
					SpeechBlock speechBlock = multiblock.GetComponent<SpeechBlock>();
					speechBlock.Init();
					speechBlock.Text = draggable.SpeechBlock.Text;
					speechBlock.Voice = draggable.SpeechBlock.Voice;
					speechBlock.BaseFrequency = draggable.SpeechBlock.BaseFrequency;
					speechBlock.Apply();
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Pixel:
					var pixel = multiblock.GetComponent<Pixel>();
					pixel.Init();
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Cannon:
					var cannon = multiblock.GetComponent<Cannon>();
					cannon.Init();
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.FlashLights:
					var fllight = multiblock.GetComponent<FlashLights>();
					fllight.Init();
					// The beam color is set after Init, straight from the save.
					fllight.BeamColor = draggable.FlashLights.Color;
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.LogicAnd:
				case BlockType.LogicOr:
				case BlockType.LogicXor:
				case BlockType.LogicNand:
				case BlockType.LogicNor:
				case BlockType.LogicNxor:
					var logic = multiblock.GetComponent<Logic>();
					logic.Init();
					// The logic output is restored directly, whatever the connection count, unlike
					// the push button and switch branches.
					logic.Output = draggable.Logic.IsOn;
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Timer:
					var timer = multiblock.GetComponent<Timer>();
					timer.Init();
					// The signal state, buffer size and buffer contents are all copied after Init.
					timer.SignalState = draggable.Timer.IsOn;
					timer.BufferSize = draggable.Timer.BufferSize;
					timer.Buffer = draggable.Timer.Buffer;
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.GlassCab1:
				case BlockType.GlassCab2:
				case BlockType.GlassCab3:
				case BlockType.GlassBlock:
					// Glass types use StandardPainter with only the first color. A null or empty
					// Colors list leaves the prefab's look as it is.
					if (draggable.Colors != null && draggable.Colors.Count > 0)
					{
						multiblock.GetComponent<StandardPainter>().Paint(draggable.Colors[0]);
					}
					break;
				case BlockType.SimpleModBlock:
				case BlockType.WheelModBlock:
					var simpleModBlock = multiblock.GetComponent<SimpleModBlock>();
					// Both the mod UUID and mod name are assigned before Init, the reverse of most
					// branches here. Mod blocks are not queued for connections.
					simpleModBlock.UUID = draggable.SimpleModBlock.uuid;
					simpleModBlock.ModName = draggable.SimpleModBlock.modname;
					simpleModBlock.Init();
					break;
				case BlockType.TV:
					var tv = multiblock.GetComponent<ScreenTexture>();
					tv.Init();
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				// Camera needs no Init here; it is only queued for connections.
				case BlockType.Camera:
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				// Sign takes its text and both colors from the save and is not queued for
				// connections.
				case BlockType.Sign:
					var sign = multiblock.GetComponent<Sign>();
					sign.Text = draggable.Sign.Text;
					sign.TextColor = draggable.Sign.TextColor;
					sign.BackgroundColor = draggable.Sign.BackColor;
					break;
				case BlockType.HoverEngine:
					HoverEngine hover = multiblock.GetComponent<HoverEngine>();
					// All three paintable renderers get the first saved color.
					ApplyPaintColor(multiblock.PaintableRenderers[0], draggable.Colors[0]);
					ApplyPaintColor(multiblock.PaintableRenderers[1], draggable.Colors[0]);
					ApplyPaintColor(multiblock.PaintableRenderers[2], draggable.Colors[0]);
					hover.Init();
					if (draggable.Connection.ConnectionsCount == 0)
					{
						ApplyHoverEngineState(hover, draggable.HoverEngine);
					}
					QueueConnection(dLoaders, multiblock, draggable);
					break;
				case BlockType.Beacon:
					var beacon = multiblock.GetComponent<Beacon>();
					beacon.Init();
					QueueConnection(dLoaders, multiblock, draggable);
					break;
			}
		}
		// Bearings are processed after the multiblock loop so they can look up the blocks created
		// above in the root's matrix by BlockPoint.
		foreach (var bs in rootSave.Bearings)
		{
			// A bearing whose block point has no block is logged and skipped, so nothing is queued
			// for it.
			if (!rootObj.GetMatrix().ContainsKey(bs.BlockPoint)) { // block doesnt exist
				Debug.Log("bearing not found block: "+bs.BlockPoint);
				continue;
            }
			var block = rootObj.GetMatrix()[bs.BlockPoint];
			// The bearing is parented to its block, so its saved position and rotation are
			// relative to that block.
			var bearingGameObject = GameObject.Instantiate(BearingPrefab, block.transform);
			bearingGameObject.transform.localPosition = bs.Position;
			bearingGameObject.transform.localRotation = bs.Rotation;
			block.SetBearing(bearingGameObject);
			var cachedBearing = bearingGameObject.GetComponentInChildren<Bearing>();
			Connection cachedConnection = bearingGameObject.GetComponentInChildren<Connection>();

			// Same rule as for blocks: saved state is applied now only when the bearing has no
			// connections. Every bearing found is queued for both connections and articulated
			// parts.
			if (bs.Connection.ConnectionsCount == 0)
			{
				ApplyBearingSave(cachedBearing, bs, block);
			}
			QueueConnection(dLoaders, cachedBearing, bs, block);
			QueueArticulatedPart(bearingLoaders, block, bs);
		}
	}

	/// <summary>
	/// Builds a drag-style placement tool for the prefab. NoDragPreview serves as both the aiming
	/// preview and the placement preview, DragPreview marks the placed position and DragArrow acts
	/// as the mirror proxy.
	/// </summary>
	private void StartDragging(BlockType blockType, GameObject draggedObject)
    {
		Debug.Log("count" + blockType);
		var tool = new BlockPlacementController
		{
			Placer = new BlockPlacer2
			{
				AimTransform = Camera.transform,
				PreviewObject = NoDragPreview,
				PlacementMask = PreviewLayerMask
			},
			DragUpdater = new DraggingPreviewUpdater { PointOfViewTransform = Camera.transform },
			PlacementPreview = NoDragPreview, // No Drag Preview
			PlacedPreview = DragPreview,
			MirrorProxy = DragArrow,
			BlockPrefab = draggedObject,
			PlaceAudio = BuildController.AudioSource,
		};
		// This back-reference can't go in the object initializer, because tool is not assigned
		// until the initializer finishes.
		tool.DragUpdater.DraggableBlock = tool; // Super hacky, would be nice to restructure with inheritance.
		BuildController.SetupTool(blockType, tool);
	}


	/// <summary>
	/// Base, normal and pressed sprites all get the same icon, so the button keeps one look while
	/// held. Crouching shows the up icon and standing shows the down icon.
	/// </summary>
	private void SetCrouchIcon(bool isCrouching)
    {
		if (isCrouching)
		{
			CrouchButton.baseImage.sprite = CrouchButton.normalSprite = CrouchButton.pressedSprite = CrouchUpIcon;
		}
		else
		{
			CrouchButton.baseImage.sprite = CrouchButton.normalSprite = CrouchButton.pressedSprite = CrouchDownIcon;

		}
    }
    /// <summary>
    /// e must be a BuildEventArgs. The as cast gives null for any other type, and the next line
    /// would then throw NullReferenceException.
    /// </summary>
    private void OnToolsChanged(EventArgs e)
    {
        var arg = e as BuildEventArgs;
        Camera = arg.Origin.GetComponent<Camera>();
		BuildController = arg.Controller;
		HammerTool = arg.HeaderObject;
		PaintTool = arg.FooterObject;
		ConnectionTool = arg.BodyObject;
		GravityTool = arg.ButtonObject;

		// SetupBuildTools is called only after the camera, controller and all four tool objects
		// have been replaced.
		SetupBuildTools();
	}




	// Take Save Data and Build from it.
	private void ApplyPushButtonState(PushButton pushButton, PushButtonSave loaded)
	{
		// Copies the on state and index from the save into the button.
		pushButton.IsOn = loaded.IsOn;
		pushButton.Index = loaded.Index;
	}

	/// <summary>
	/// Reapplies saved state to an existing block by its ItemType. VK1_A_Jet shares the thruster
	/// path, only Controller searches inactive children, and types with no case are left unchanged.
	/// </summary>
	private void ApplySavedState(MultiBlock multiBlock, MultiblockSave loaded)
	{
		switch (multiBlock.ItemType)
		{
			case BlockType.PushButton:
				ApplyPushButtonState(multiBlock.GetComponentInChildren<PushButton>(), loaded.PushButton);
				break;
			case BlockType.VK1_A_Jet:
			case BlockType.Thruster:
				ApplyThrusterSave(multiBlock.GetComponentInChildren<JetEngine>(), loaded.Thruster);
				break;
			case BlockType.Sensor:
				ApplySensorSave(multiBlock.GetComponentInChildren<Sensor>(), loaded.Sensor);
				break;
			case BlockType.Switch:
				ApplySwitchSave(multiBlock.GetComponentInChildren<Switcher>(), loaded.Switch);
				break;
			case BlockType.DriverSeat:
				ApplyDriverSeatSave(multiBlock.GetComponentInChildren<DriverSeat>(), loaded.DriverSeat);
				break;
			case BlockType.Engine:
				ApplyEngineSave(multiBlock.GetComponentInChildren<Engine>(), loaded.Engine);
				break;
			case BlockType.Controller:
				ApplyControllerSave(multiBlock.GetComponentInChildren<Controller>(true), loaded.Controller);
				break;
			case BlockType.HoverEngine:
				ApplyHoverEngineState(multiBlock.GetComponentInChildren<HoverEngine>(), loaded.HoverEngine);
				break;
		}
	}
	/// <summary>
	/// Unlike StartDragging, this tool has no drag updater and uses noDrag as the preview for both
	/// the handler and its placer.
	/// </summary>
	private void SetupTool(BlockType blockType, GameObject noDrag, GameObject draggedObject) {
		var tool = new BlockPlacementHandler
		{
			blockPrefab = draggedObject,
			previewObject = noDrag,
			placeAudioSource = BuildController.AudioSource,
			placementController = new BlockPlacer2
			{
				AimTransform = Camera.transform,
				PreviewObject = noDrag,
				PlacementMask = PreviewLayerMask,
			},
		};
		BuildController.SetupTool(blockType, tool);
	}
}
