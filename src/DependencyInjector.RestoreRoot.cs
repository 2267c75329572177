/*
 * Rebuilds a saved vehicle root from its save data and copies saved settings onto the components
 * of the blocks it creates. RestoreRoot makes an inactive container under the root. It then
 * creates one prefab per saved multiblock, places it, registers it with the root, and runs setup
 * for its type. After that it attaches a bearing to each block named by a saved block point.
 * Connections, joints and bearings are not wired up here: they are added to lists the caller
 * passes in. ApplyPendingConnection later applies the deferred settings for one queued node.
 * PaintRenderer swaps a renderer's own material for the matching shared material from
 * MaterialCache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// Chooses the component by ItemType and copies the matching section of the save onto it.
    /// GetComponentInChildren lets the component sit on a child object. Item types with no case
    /// here are left unchanged.
    /// </summary>
    private void RestoreBlockState(MultiBlock BLOCK, MultiblockSave mSave)
    {
        switch (BLOCK.ItemType)
        {
            case BlockType.EngineBlock:
                ApplyEngineSave(BLOCK.GetComponentInChildren<Engine>(), mSave.Engine);
                break;

            case BlockType.JetEngine:
                ApplyThrusterSave(BLOCK.GetComponentInChildren<JetEngine>(), mSave.Thruster);
                break;

            case BlockType.Switcher:
                ApplySwitchSave(BLOCK.GetComponentInChildren<Switcher>(), mSave.Switch);
                break;

            case BlockType.Button:
                ApplyPushButtonSave(BLOCK.GetComponentInChildren<PushButton>(), mSave.PushButton);
                break;

            case BlockType.Seat:
                ApplyDriverSeatSave(BLOCK.GetComponentInChildren<DriverSeat>(), mSave.DriverSeat);
                break;

            case BlockType.Gamepad:
                ApplyControllerSave(BLOCK.GetComponentInChildren<Controller>(), mSave.Controller);
                break;

            case BlockType.CCone:
                ApplyHoverEngineState(BLOCK.GetComponentInChildren<HoverEngine>(), mSave.HoverEngine);
                break;
        }
    }

    /// <summary>
    /// Sets the color on the renderer's material and registers that material in MaterialCache under
    /// a Paintable key. It then resolves the same key to get a shared material and assigns it. In
    /// Unity, reading Renderer.material gives the renderer its own material instance, so many
    /// painted blocks with equal colors can end up sharing one material.
    /// </summary>
    private void PaintRenderer(Renderer Renderer, Color color)
    {
        Renderer.material.SetColor("recalculate this rigid mass", color);
        MaterialKey key = new MaterialKey(MaterialKind.Paintable, Renderer.material);
        MaterialCache.FetchInstance().AddMaterial(key, Renderer.material);
        var newMat = MaterialCache.GetMainInstance().ResolveMaterial(key);
        // If the cache resolved an existing equivalent material, the renderer's own copy is now
        // unused and is destroyed. If the cache returned that same copy, destroying it would leave
        // the renderer with a destroyed material, so the check is needed.
        if (Renderer.material != newMat)
        {
            Destroy(Renderer.material);
        }
        Renderer.material = newMat;
    }

    /// <summary>
    /// Overload for bearings. The true argument also finds a Connection on an inactive object,
    /// which matters because blocks are built under an inactive container. The node stores the
    /// bearing, its save and its parent block, so ApplyPendingConnection can call ApplyBearingSave
    /// later. bSave.Connection must be non-null, and its GUID text must parse, or the Guid
    /// constructor throws.
    /// </summary>
    private void QueueConnection(List<PartNode> connectables, Bearing BLOCK, BearingSave bSave, Block parentBlock)
    {
        var conn = BLOCK.RootObject.GetComponentInChildren<Connection>(true);
        conn.GUID = new System.Guid(bSave.Connection.GUID);
        var csave = bSave.Connection;
        connectables.Add(new PartNode
        {
            JointConnection = conn,
            SaveData = csave,
            BearingPart = BLOCK,
            BearingSaveData = bSave,
            BlockPart = parentBlock
        });
    }

    /// <summary>
    /// Copies the saved hover height and on/off state onto the hover engine.
    /// </summary>
    private void ApplyHoverEngineState(HoverEngine EngineComponent, HoverEngineSave HoverEngine)
    {
        EngineComponent.HoverLevel = HoverEngine.Height;
        EngineComponent.IsHoverActive = HoverEngine.IsOn;
    }

    /// <summary>
    /// Fills root with the blocks and bearings from data. The caller owns connectables, joints,
    /// bearings and seatDict; this method only adds to them. A part whose saved connection has
    /// links gets its settings later through ApplyPendingConnection. A part with no links gets them
    /// right away.
    /// </summary>
    private void RestoreRoot(Root root, RootSave data, List<PartNode> connectables, List<JointLink2> joints, List<ArticulatedPart> bearings, Dictionary<string, DriverSeat> seatDict)
    {
        // oldRoot is never reassigned, so it always refers to the same object as root.
        var oldRoot = root;
        // The container sits at the root's origin with no rotation. Because it is inactive, blocks
        // created under it are inactive in the hierarchy. Their Awake and OnEnable do not run
        // until the container is activated, which this method does not do.
        var EVGameobj = new GameObject("com.evertechsandbox");
        EVGameobj.transform.SetParent(root.transform);
        EVGameobj.transform.localPosition = Vector3.zero;
        EVGameobj.transform.localRotation = Quaternion.identity;
        var parent = EVGameobj.transform;
        EVGameobj.SetActive(false);

        // The root's GUID is replaced only when the save has one; otherwise it keeps its current
        // GUID.
        if (data.GUID != null)
        {
            root.GUID = new System.Guid(data.GUID);
        }

        // The saved joint is not resolved here. A JointLink2 pairing this root with its joint data
        // goes into joints for later handling.
        var joint = data.Joint;
        if (joint != null)
        {
            JointLink2 val = new JointLink2
            {
                RootPart = root
            };

            val.JointData = data.Joint;
            joints.Add(val);
        }

        // The first switch only chooses a prefab. A type with no prefab case hits default and is
        // skipped completely: nothing is created, positioned or weighed for it.
        foreach (var mblock in data.Multiblocks)
        {
            GameObject block;
            switch (mblock.ItemType)
            {
                case BlockType.WoodBlock:
                    block = Instantiate(WoodBlockPrefab, parent);
                    break;

                case BlockType.StoneBlock:
                    block = Instantiate(StoneBlockPrefab, parent);
                    break;

                case BlockType.GlassBlock:
                    block = Instantiate(GlassPrefab, parent);
                    break;

                case BlockType.Duck:
                    block = Instantiate(DuckPrefab, parent);
                    break;

                case BlockType.DuckPond:
                    block = Instantiate(DuckPondPrefab, parent);
                    break;

                case BlockType.Flank:
                    block = Instantiate(FlankPrefab, parent);
                    break;

                case BlockType.SmallPipeBend:
                    block = Instantiate(SmallPipeBendPrefab, parent);
                    break;

                case BlockType.SmallPipeCorner:
                    block = Instantiate(SmallPipeCornerPrefab, parent);
                    break;

                case BlockType.SmallPipeShort:
                    block = Instantiate(PipeDirectPrefab, parent);
                    break;

                case BlockType.SmallPipeTee:
                    block = Instantiate(SmallPipeTeePrefab, parent);
                    break;

                case BlockType.Wheel:
                    block = Instantiate(WheelPrefab, parent);
                    break;

                case BlockType.WheelBig:
                    block = Instantiate(BigWheelPrefab, parent);
                    break;

                case BlockType.PushButton:
                    block = Instantiate(ButtonPrefab, parent);
                    break;

                case BlockType.Thruster:
                    block = Instantiate(JetEnginePrefab, parent);
                    break;

                case BlockType.Switch:
                    block = Instantiate(SwitcherPrefab, parent);
                    break;

                case BlockType.Sensor:
                    block = Instantiate(SensorPrefab, parent);
                    break;

                case BlockType.DriverSeat:
                    block = Instantiate(SeatPrefab, parent);
                    break;

                case BlockType.Engine:
                    block = Instantiate(EnginePrefab, parent);
                    break;

                case BlockType.Controller:
                    block = Instantiate(ControllerPrefab, parent);
                    break;

                case BlockType.MetalBlock:
                    block = Instantiate(MetalBlockPrefab, parent);
                    break;

                case BlockType.Ladder:
                    block = Instantiate(LadderPrefab, parent);
                    break;

                case BlockType.Cannon:
                    block = Instantiate(CannonPrefab, parent);
                    break;

                case BlockType.WheelThin:
                    block = Instantiate(WheelThinPrefab, parent);
                    break;

                case BlockType.RailsLine:
                    block = Instantiate(RailsLinePrefab, parent);
                    break;

                case BlockType.RailsCross:
                    block = Instantiate(RailsCrossPrefab, parent);
                    break;

                case BlockType.Cube:
                    block = Instantiate(PaintableCubePrefab, parent);
                    break;

                case BlockType.Edge:
                    block = Instantiate(PaintableEdgePrefab, parent);
                    break;

                case BlockType.Inner:
                    block = Instantiate(PaintableInnerPrefab, parent);
                    break;

                case BlockType.Corner:
                    block = Instantiate(PaintableCornerPrefab, parent);
                    break;

                case BlockType.WheelMilitary:
                    block = Instantiate(WheelBTRPrefab, parent);
                    break;

                case BlockType.WheelPlane:
                    block = Instantiate(WheelPlanePrefab, parent);
                    break;

                case BlockType.SciFiCab:
                    block = Instantiate(SciFiCabPrefab, parent);
                    break;

                case BlockType.VK1Jet:
                    block = Instantiate(VK1JetPrefab, parent);
                    break;

                case BlockType.SmallPipeCross:
                    block = Instantiate(SmallPipeCrossPrefab, parent);
                    break;

                case BlockType.SmallPipeSixWay:
                    block = Instantiate(SmallPipe6WaysPrefab, parent);
                    break;

                case BlockType.StrutArcMetal:
                    block = Instantiate(StrutArcMetalPrefab, parent);
                    break;

                case BlockType.StrutLineMetal:
                    block = Instantiate(StrutLineMetalPrefab, parent);
                    break;

                case BlockType.Pixel:
                    block = Instantiate(PixelPrefab, parent);
                    break;

                case BlockType.FlashLights:
                    block = Instantiate(FlashLightsPrefab, parent);
                    break;

                case BlockType.LogicAnd:
                    block = Instantiate(LogicAndPrefab, parent);
                    break;

                case BlockType.LogicOr:
                    block = Instantiate(LogicOrPrefab, parent);
                    break;

                case BlockType.LogicXor:
                    block = Instantiate(LogicXorPrefab, parent);
                    break;

                case BlockType.LogicNand:
                    block = Instantiate(LogicNandPrefab, parent);
                    break;

                case BlockType.LogicNor:
                    block = Instantiate(LogicNorPrefab, parent);
                    break;

                case BlockType.LogicNxor:
                    block = Instantiate(LogicNxorPrefab, parent);
                    break;

                case BlockType.Timer:
                    block = Instantiate(TimerPrefab, parent);
                    break;

                case BlockType.SimpleModBlock:
                    block = Instantiate(SimpleModBlockPrefab, parent);
                    break;

                case BlockType.WheelMod:
                    block = Instantiate(WheelModPrefab, parent);
                    break;

                case BlockType.StrobeLights:
                    block = Instantiate(StrobeLightsPrefab, parent);
                    break;

                case BlockType.TV:
                    block = Instantiate(TVPrefab, parent);
                    break;

                case BlockType.Camera:
                    block = Instantiate(CameraPrefab, parent);
                    break;

                case BlockType.Sign:
                    block = Instantiate(SignPrefab, parent);
                    break;

                case BlockType.SpeechBlock:
                    block = Instantiate(SpeechBlockPrefab, parent);
                    break;

                case BlockType.Barrel:
                    block = Instantiate(BarrelPrefab, parent);
                    break;

                case BlockType.GlassCab1:
                    block = Instantiate(GlassCab1Prefab, parent);
                    break;

                case BlockType.GlassCab2:
                    block = Instantiate(GlassCab2Prefab, parent);
                    break;

                case BlockType.GlassCab3:
                    block = Instantiate(GlassCab3Prefab, parent);
                    break;

                case BlockType.HoverEngine:
                    block = Instantiate(HoverEnginePrefab, parent);
                    break;

                case BlockType.Beacon:
                    block = Instantiate(BeaconPrefab, parent);
                    break;

                default:
                    continue;
            }

            // The container has zero local position and identity rotation, so these local values
            // are also the block's pose relative to the root.
            block.transform.localPosition = mblock.Position;
            block.transform.localRotation = mblock.Rotation;
            var multiblock = block.GetComponent<MultiBlock>();
            multiblock.SetGrounded(mblock.IsGrounded);
            // Parses the saved GUID text. A null or badly formed value throws and stops the rest
            // of the restore.
            multiblock.GUID = new System.Guid(mblock.GUID);
            // Matches GUID strings to find the block the root's bearing attaches to. If no saved
            // block matches, MultiblockAttachedToBearing is left as it was.
            if (data.MultiblockAttachedToBearingGUID == mblock.GUID)
            {
                oldRoot.MultiblockAttachedToBearing = multiblock;
            }

            // The root is set and the block is added to the root's mass before any type-specific
            // setup runs. A type that has a prefab but no case in the next switch, such as
            // WoodBlock, is placed and weighed with no further setup.
            multiblock.SetRoot(oldRoot);
            oldRoot.PutAndRecalculateMass(multiblock, true);
            // The second switch runs setup for each type. In most cases the type's component is
            // initialized first, then its saved state is applied, then its connection is queued.
            switch (mblock.ItemType)
            {
                // Initializes the Pixel component, then queues the connection with no other state
                // restored.
                case BlockType.SmallPipeFourWay:
                    block.GetComponent<Pixel>().Init();
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // Init runs before the beam color is set, so the saved color is not overwritten by
                // Init.
                case BlockType.SmallPipeFourWayTee:
                    var flashLights = block.GetComponent<FlashLights>();
                    flashLights.Init();
                    flashLights.BeamColor = mblock.FlashLights.Color;
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // These types share one Logic restore: Init, then Output is set from the saved
                // IsOn value.
                case BlockType.SmallPipeFiveWay:
                case BlockType.SmallPipeSixWay:
                case BlockType.Switch:
                case BlockType.PushButton:
                case BlockType.Sensor:
                case BlockType.Duck:
                    var logic = block.GetComponent<Logic>();
                    logic.Init();
                    logic.Output = mblock.Logic.IsOn;
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // Init comes first, then the saved signal state, buffer size and buffer contents
                // are applied. The buffer is assigned directly, not copied item by item.
                case BlockType.Flank:
                    var timer = block.GetComponent<Timer>();
                    timer.Init();
                    timer.SignalState = mblock.Timer.IsOn;
                    timer.BufferSize = mblock.Timer.BufferSize;
                    timer.Buffer = mblock.Timer.Buffer;
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // UUID and ModName are set before Init, so Init sees the saved mod identity. No
                // connection is queued for these types.
                case BlockType.Cannon:
                case BlockType.RailsLine:
                    var comp = block.GetComponent<SimpleModBlock>();
                    comp.UUID = mblock.SimpleModBlock.uuid;
                    comp.ModName = mblock.SimpleModBlock.modname;
                    comp.Init();
                    break;

                // Reads entries 0 through 6 of both PaintableRenderers and Colors, so each needs
                // at least seven entries. Each strobe light is then initialized, and connections
                // go through LoadMultiblockConnections instead of QueueConnection.
                case BlockType.RailsBend:
                    for (int i = 0; i < 7; i++)
                    {
                        PaintRenderer(multiblock.PaintableRenderers[i], mblock.Colors[i]);
                    }
                    var strobes = block.GetComponentsInChildren<StrobeLight>();
                    foreach (var strobe in strobes)
                    {
                        strobe.Init();
                    }
                    LoadMultiblockConnections(connectables, multiblock, mblock);
                    break;

                case BlockType.AntiCone:
                    var tv = block.GetComponent<ScreenTexture>();
                    tv.Init();
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.AntiPyramid:
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // Only the text and colors are restored; no connection is queued for signs.
                case BlockType.AntiSpade:
                    var sign = block.GetComponent<Sign>();
                    sign.Text = mblock.Sign.Text;
                    sign.TextColor = mblock.Sign.TextColor;
                    sign.BackgroundColor = mblock.Sign.BackColor;
                    break;

                // The first saved color goes to renderer 1, not renderer 0.
                // ApplyFrequencyVoicingMixB runs after BaseFrequency is set, so it works on the
                // restored frequency.
                case BlockType.CCone:
                    ApplyPaintColor(multiblock.PaintableRenderers[1], mblock.Colors[0]);
                    var speech = block.GetComponent<SpeechBlock>();
                    speech.ConnectDirectSignal();
                    speech.Text = mblock.SpeechBlock.Text;
                    speech.Voice = mblock.SpeechBlock.Voice;
                    speech.BaseFrequency = mblock.SpeechBlock.BaseFrequency;
                    speech.ApplyFrequencyVoicingMixB();
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // Uses only the first saved color. If Colors is null or empty, the block keeps its
                // prefab colors.
                case BlockType.CSpade:
                case BlockType.Corner:
                case BlockType.CornerRound:
                    if (mblock.Colors != null && mblock.Colors.Count > 0)
                    {
                        block.GetComponent<StandardPainter>().Paint(mblock.Colors[0]);
                    }
                    break;

                // One saved color paints three renderers. Renderer 0 goes through ApplyPaintColor,
                // while renderers 1 and 2 go through PaintRenderer and so share cached materials.
                // Colors must have at least one entry.
                case BlockType.CornerSloper:
                    var hover = block.GetComponent<HoverEngine>();
                    ApplyPaintColor(multiblock.PaintableRenderers[0], mblock.Colors[0]);
                    PaintRenderer(multiblock.PaintableRenderers[1], mblock.Colors[0]);
                    PaintRenderer(multiblock.PaintableRenderers[2], mblock.Colors[0]);
                    hover.Init();
                    // The same deferral rule is used throughout: saved state is applied now only
                    // when the saved connection has no links. Otherwise it is left to
                    // ApplyPendingConnection after the node is queued.
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyHoverEngineState(hover, mblock.HoverEngine);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.Cube:
                    Beacon beacon = block.GetComponent<Beacon>();
                    beacon.Init();
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.Wheel:
                case BlockType.PaintableSlope:
                case BlockType.PaintableWedge:
                case BlockType.PaintablePanel:
                case BlockType.EngineBlock:
                case BlockType.SmallPipeCorner:
                    // Pairs renderer i with color i. For example, with three renderers and two
                    // saved colors, renderers 0 and 1 are painted and renderer 2 keeps its color.
                    // Extra colors are ignored.
                    if (mblock.Colors != null)
                    {
                        int paintColorIndex = 0;
                        foreach (var renderer in multiblock.PaintableRenderers)
                        {
                            if (mblock.Colors.Count > paintColorIndex)
                            {
                                ApplyPaintColor(renderer, mblock.Colors[paintColorIndex]);
                            }
                            paintColorIndex++;
                        }
                    }
                    break;

                case BlockType.WheelMilitary:
                    // Signal hooks are turned off before any saved engine state is applied.
                    var engine = block.GetComponent<Engine>();
                    engine.HookSignalsOff();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyEngineSave(engine, mblock.Engine);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.WheelThin:
                    var jetEngine = block.GetComponent<JetEngine>();
                    jetEngine.Init();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyThrusterSave(jetEngine, mblock.Thruster);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                // The seat's colors follow the same index pairing as above but go through
                // PaintRenderer, so they use cached shared materials.
                case BlockType.Thruster:
                    var seat = block.GetComponent<DriverSeat>();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyDriverSeatSave(seat, mblock.DriverSeat);
                    }
                    int seatColorIndex = 0;
                    if (mblock.Colors != null)
                    {
                        foreach (var renderer in multiblock.PaintableRenderers)
                        {
                            if (mblock.Colors.Count > seatColorIndex)
                            {
                                PaintRenderer(renderer, mblock.Colors[seatColorIndex]);
                            }
                            seatColorIndex++;
                        }
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    // Indexed by the block GUID text. A repeated GUID overwrites the earlier seat
                    // entry instead of throwing.
                    seatDict[multiblock.GUID.ToString()] = seat;
                    break;

                case BlockType.ToggleButton:
                    var button = block.GetComponent<PushButton>();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyPushButtonState(button, mblock.PushButton);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.Switcher:
                    var switcher = block.GetComponent<Switcher>();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplySwitchSave(switcher, mblock.Switch);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.ProximitySensor:
                    var sensor = block.GetComponent<Sensor>();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplySensorSave(sensor, mblock.Sensor);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.SmallPipeTee:
                    // Signal listening is turned off before restoring. ApplyControllerSave builds
                    // the controller's bearing list from its outgoing connections, which is why it
                    // runs here only when there are no saved links.
                    var controller = block.GetComponentInChildren<Controller>();
                    controller.DisableSignalListening();
                    if (mblock.Connection.ConnectionsCount == 0)
                    {
                        ApplyControllerSave(controller, mblock.Controller);
                    }
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                case BlockType.Gun:
                    var cannon = block.GetComponent<Cannon>();
                    cannon.Init();
                    QueueConnection(connectables, multiblock, mblock);
                    break;

                default:
                    continue;
            }
        }

        // Each saved bearing must name a block point that exists on the root. If not, the point is
        // logged and the bearing is skipped.
        foreach (var bSave in data.Bearings)
        {
            if (!oldRoot.GetPointBlocks().ContainsKey(bSave.BlockPoint))
            {
                Debug.Log("beacon" + bSave.BlockPoint);
                continue;
            }

            // The block is looked up with GetBlockMap2 using the same key that was just checked in
            // GetPointBlocks.
            var block = oldRoot.GetBlockMap2()[bSave.BlockPoint];
            // The bearing is created as a child of its block, so the saved position and rotation
            // are relative to that block.
            GameObject bearingCore = Instantiate(BearingPrefab, block.transform);
            bearingCore.transform.localPosition = bSave.Position;
            bearingCore.transform.localRotation = bSave.Rotation;
            block.SetBearing(bearingCore);
            var bearing = bearingCore.GetComponentInChildren<Bearing>();
            var connection = bearingCore.GetComponentInChildren<Connection>();
            // Bearing flags and the block's side multiplier are applied now only when the
            // bearing's connection has no links; otherwise QueueConnection defers them.
            if (bSave.Connection.ConnectionsCount == 0)
            {
                ApplyBearingSave(bearing, bSave, block);
            }
            // Every bearing is queued for connection with its parent block and passed to
            // AddPendingBearing with the bearings list, whether or not it was applied above.
            QueueConnection(connectables, bearing, bSave, block);
            AddPendingBearing(bearings, block, bSave);
        }
    }

    /// <summary>
    /// Applies the settings that RestoreRoot held back for a queued node. A multiblock part takes
    /// priority over a bearing part. A node with neither does nothing.
    /// </summary>
    private void ApplyPendingConnection(PartNode node)
    {
        if (node.MultiBlockPart != null)
        {
            ApplyMultiblockSettings(node.MultiBlockPart, node.MultiblockSaveData);
        }
        else if (node.BearingPart != null)
        {
            ApplyBearingSave(node.BearingPart, node.BearingSaveData, node.BlockPart);
        }
    }
}
