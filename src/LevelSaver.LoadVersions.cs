/*
 * Turns a live level into save objects, writes them to disk, and opens level saves again.
 * BuildRootSave5 walks one root's block matrix, records bearings cell by cell, and collects each
 * distinct multiblock once. It then writes a MultiblockSave for each one, with extra data chosen
 * by block type. The BuildRootWithJoint methods add the root's pose, mass and joint settings on
 * top of a block save. SaveLevel gathers player state, the main root and the scene's dynamic roots
 * into a LevelSave, serializes it with Json.NET and compresses it to a file. The load methods
 * deserialize a save, store it in CurrentLevel, check its version and only then ask SceneLoader to
 * start the world named in the save.
 */
using System;
using System.Text;
using System.Collections.Generic;

using System.IO;
using System.Linq;

using UnityEngine;

using Newtonsoft.Json;

using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;

public partial class LevelSaver
{
    /// <summary>
    /// Builds the block part of a root's save in two passes. The first pass goes over every matrix
    /// cell: it records the cell's bearings and collects the multiblock that owns the cell. The
    /// second pass writes one multiblock entry per collected multiblock. The result holds no
    /// position, rotation or mass. SaveLevel uses it as is for the ground root, and the
    /// BuildRootWithJoint methods add that data themselves.
    /// </summary>
    private RootSave BuildRootSave5(Root root)
    {
        // we need to go through the blocks (from a root prefab we can do them like that)
        RootSave rootSave = new RootSave();
        // Stored as text so the loader can match bearings and joints to this root by GUID string.
        rootSave.GUID = root.GUID.ToString();
        rootSave.Multiblocks = new List<MultiblockSave>();

        // The matrix maps grid points to blocks. A multiblock larger than one cell appears under
        // several points.
        Root.PointBlockDictionary matrix = root.GetMatrix();
        // save all of the multiblocks separately
        List<MultiBlock> multiBlocks = new List<MultiBlock>();

        // Walks the keys by position with ElementAt. Each index lookup goes through the key
        // collection, and the loop only reads from the matrix.
        for (int i = 0; i < matrix.Keys.Count; i++)
        {
            Point point = matrix.Keys.ElementAt(i);

            Block block = matrix[point];
            // A multiblock that covers, say, four cells is met four times here. The Contains check
            // keeps it to one list entry, so it gets one save entry. Unity's object truthiness
            // also skips cells whose MultiBlock is null or destroyed. The list keeps first-seen
            // order, so multiblocks are saved in matrix order.
            if (block.MultiBlock && !multiBlocks.Contains(block.MultiBlock))
            {
                multiBlocks.Add(block.MultiBlock);
            }

            // yeah as you can see in the Root prefab there are no bearings, bearing outputs are referenced in the Blocks m_Matrix which acts as a reference mapper.
            // essentialy Block == Coord

            // add block bearings
            if (block.BackBearing)
            {
                // Each of the six sides is checked on its own, so one block can add up to six
                // bearing records. The side enum passed in tells the loader which face the bearing
                // sat on.
                SaveBearing(block.BackBearing, BearingSide.Back, block, rootSave);
            }
            if (block.ForwardBearing)
            {
                SaveBearing(block.ForwardBearing, BearingSide.Front, block, rootSave);
            }

            if (block.LeftBearing)
            {
                // The left side goes through SaveWeightedBearing, while the other five sides use
                // SaveBearing.
                SaveWeightedBearing(block.LeftBearing, BearingSide.Left, block, rootSave);
            }
            if (block.RightBearing)
            {
                SaveBearing(block.RightBearing, BearingSide.Right, block, rootSave);
            }
            if (block.UpBearing)
            {
                SaveBearing(block.UpBearing, BearingSide.Up, block, rootSave);
            }
            if (block.DownBearing)
            {
                SaveBearing(block.DownBearing, BearingSide.Bottom, block, rootSave);
            }
        }

        // now the multiblocks

        foreach (MultiBlock addThis in multiBlocks)
        {

            // The block type decides which base-save helper is called and which component data is
            // added. Every case that saves anything first gets a MultiblockSave from a helper,
            // then fills type-specific fields on that same object. AddMultiblockSave3, for one,
            // has already added the object to rootSave.Multiblocks, so later field assignments
            // still reach the saved list.
            switch (addThis.ItemType)
            {
                // dont need to scan them for various stuff except position, rotation and guid
                case BlockType.Plank:
                case BlockType.Crate:
                case BlockType.Beam:
                case BlockType.Pillar:
                case BlockType.Fence:
                case BlockType.Wheel:
                case BlockType.WheelBig:
                case BlockType.WheelThin:
                case BlockType.WoodBlock:
                case BlockType.StoneBlock:
                case BlockType.MetalBlock:
                case BlockType.SmallPipeShort:
                case BlockType.SmallPipeBend:
                case BlockType.SmallPipeTee:
                case BlockType.SmallPipeCorner:
                case BlockType.SmallPipeSixWay:
                case BlockType.Ladder:
                case BlockType.RailsLine:
                case BlockType.RailsCross:
                case BlockType.Duck:
                case BlockType.Flank:
                    // Only the base fields are written: position, rotation, GUID and the like.
                    // These types carry no component state or connection.
                    AddMultiblockSave(addThis, rootSave);
                    break;

                // completely separate multiblocks which are their own classes
                // default multiblock format with no extra stuff added
                // the extra stuff is added to SimpleMultiBlockSave

                case BlockType.PushButton:
                    {
                        // get the simple multiblock
                        var save = AddBasicMultiblockSave(addThis, rootSave);

                        // get the push button script
                        PushButton button = addThis.GetComponent<PushButton>();

                        // save its data
                        save.PushButton = new PushButtonSave()
                        {
                            IsOn = button.IsOn,
                            Index = button.Index
                        };

                        // The connection is written after the PushButton data. Both go onto the
                        // same save object, so their order only matters if SaveConnection reads
                        // earlier fields.
                        SaveConnection(addThis, save);
                        break;
                    }
                case BlockType.Thruster:
                    {
                        // get the simple multiblock
                        var save = CreateMultiblockSave2(addThis, rootSave);

                        // get the jetengine script
                        JetEngine jetEngine = addThis.GetComponent<JetEngine>();

                        // save its data
                        save.Thruster = new ThrusterSave()
                        {
                            MaxForce = jetEngine.Throttle,
                            IsOn = jetEngine.IsEngineOn,
                            IsInputConnected = jetEngine.IsDriverSeatConnected
                        };

                        // The thruster's throttle is stored in the MaxForce field. The loader must
                        // read MaxForce back as the throttle value.
                        WriteConnectionState(addThis, save);
                        break;
                    }
                case BlockType.Switch:
                    {
                        // get the simple multiblock
                        var save = AddMultiblockSave3(addThis, rootSave);

                        // get the switch script
                        Switcher sw = addThis.GetComponent<Switcher>();

                        // save its data
                        save.Switch = new SwitchSave()
                        {
                            IsOn = sw.IsOn,
                            Index = sw.Index
                        };

                        // SaveConnection2, shown further down, writes the switch's connection
                        // GUID, its type, its connection count and the GUIDs of its outgoing
                        // connections.
                        SaveConnection2(addThis, save);
                        break;
                    }
                case BlockType.Sensor:
                    {
                        // get the simple multiblock
                        var save = AddMultiblockSave(addThis, rootSave);

                        // get the sensor script
                        Sensor sensor = addThis.GetComponent<Sensor>();

                        // save its data
                        save.Sensor = new SensorSave()
                        {
                            SwitchMode = sensor.SwitchMode,
                            RayLength = sensor.RayLength,
                            IsOn = sensor.IsOn
                        };

                        // The sensor's mode, ray length and on state are saved before its
                        // connection data.
                        SaveMultiblockConnections(addThis, save);
                        break;
                    }
                case BlockType.DriverSeat:
                    {
                        // get the simple multiblock
                        var save = AddMultiblockSave(addThis, rootSave);

                        // get the driver seat script
                        DriverSeat driver = addThis.GetComponent<DriverSeat>();

                        // save its data
                        save.DriverSeat = new DriverSeatSave()
                        {
                            WheelRotation = driver.WheelRotation
                        };

                        // paintable colors
                        foreach (var c in addThis.PaintableRenderers)
                        {
                            // Reads one named color property from each paintable renderer's
                            // material. The colors are added in renderer order, so the loader must
                            // apply them in that same order.
                            Color color = c.material.GetColor("Wheel");
                            save.Colors.Add(color);
                        }

                        SaveConnection(addThis, save);
                        break;
                    }
                // The engine's BaseSpeed is written into the MaxSpeed field, and its current speed
                // is kept separately.
                case BlockType.Engine:
                    {
                        // get the simple multiblock
                        var save = CreateMultiblockSave(addThis, rootSave);

                        // get the engine script
                        Engine engine = addThis.GetComponent<Engine>();

                        // save its data
                        save.Engine = new EngineSave()
                        {
                            CurrentSpeed = engine.CurrentSpeed,
                            MaxSpeed = engine.BaseSpeed,
                            IsInputConnected = engine.IsDriverSeatConnected
                        };

                        // The driver-seat flag is saved next to the connection data so the loader
                        // can tell whether input was wired.
                        WriteConnectionData(addThis, save);
                        break;
                    }
                case BlockType.Beacon:
                    {
                        // get the simple multiblock
                        var save = CreateMultiblockSave(addThis, rootSave);

                        // get the controller script
                        Controller controller = addThis.GetComponentInChildren<Controller>();

                        // save its data
                        save.Controller = new ControllerSave()
                        {
                            CurrentPosition = controller.CurrentPosition,
                            IsInputConnected = controller.IsInputConnected,
                            IsLooped = controller.IsLooped,
                            IsOn = controller.SignalActive,
                            Speed = controller.Speed,
                            Bearings = new List<BearingInfoSave>()
                        };

                        WriteConnectionState(addThis, save);

                        // One BearingInfoSave per controller bearing entry. Each holds the entry's
                        // label as the connection GUID and a copy of its task values.
                        foreach (Controller.BearingEntry b in controller.Bearings)
                        {
                            save.Controller.Bearings.Add(new BearingInfoSave()
                            {
                                connectionGUID = b.Label,
                                Tasks = (int[])b.Values.Clone()
                            });
                        }
                        break;
                    }

                // have custom paintable colors
                // stone & wood block (they have own order of colors)
                // other blocks pretty much all have colors ordered the same way

                case BlockType.Cube:
                case BlockType.Corner:
                case BlockType.Edge:
                case BlockType.WheelMilitary:
                case BlockType.Inner:
                case BlockType.Slope:
                    {
                        // These shapes save one color per paintable renderer, read from one
                        // property name shared by the whole group.
                        var save = AddBasicMultiblockSave(addThis, rootSave);
                        // paintable colors
                        foreach (var c in addThis.PaintableRenderers)
                        {
                            Color color = c.material.GetColor("Axis ");
                            save.Colors.Add(color);
                        }
                        break;
                    }

                case BlockType.StoneThruster:
                    {
                        // get the simple multiblock
                        var save = CreateMultiblockSave2(addThis, rootSave);


                        // paintable colors
                        foreach (var c in addThis.PaintableRenderers)
                        {
                            // The colors are taken before the thruster data. They go into Colors
                            // and the thruster data goes into Thruster, so the two do not mix.
                            Color color = c.material.GetColor("Stone Block");
                            save.Colors.Add(color);
                        }

                        // get the jetengine script
                        JetEngine jetEngine = addThis.GetComponent<JetEngine>();

                        // save its data
                        save.Thruster = new ThrusterSave()
                        {
                            MaxForce = jetEngine.Throttle,
                            IsOn = jetEngine.IsEngineOn,
                            IsInputConnected = jetEngine.IsDriverSeatConnected
                        };

                        SaveMultiblockConnections(addThis, save);
                        break;
                    }

                case BlockType.SearchLight:
                    {
                        // A searchlight always saves two colors, and it needs at least two
                        // paintable renderers. The first color comes from renderer 1.
                        var save = CreateMultiblockSave(addThis, rootSave);

                        // colors here are in default order
                        save.Colors.Add(addThis.PaintableRenderers[1].material.GetColor("GZipStream"));

                        // The second color depends on the graphics tier active when saving. On
                        // Tier1 it is read from renderer 1 under another property. On any other
                        // tier it is renderer 0's emission color. The same save can therefore hold
                        // different second colors on different machines.
                        if (Graphics.activeTier == UnityEngine.Rendering.GraphicsTier.Tier1)
                        {
                            save.Colors.Add(addThis.PaintableRenderers[1].material.GetColor("Glow Mode: {0}"));
                        }
                        else
                        {
                            save.Colors.Add(addThis.PaintableRenderers[0].material.GetColor("_EmissionColor"));
                        }
                        break;
                    }

                case BlockType.MultiBarrelCannon:
                    {
                        var save = AddMultiblockSave3(addThis, rootSave);

                        // Reads exactly the first six paintable renderers. A cannon with fewer
                        // than six throws an index error and stops the whole save.
                        for (int i = 0; i < 6; i++)
                        {
                            save.Colors.Add(addThis.PaintableRenderers[i].material.GetColor("Items/barrel-icon"));
                        }

                        SaveMultiblockConnections(addThis, save);
                        break;
                    }

                case BlockType.SpeechBlock:
                    {
                        // The speech block saves one color from renderer 1, then its text, base
                        // frequency and voice, then its connection.
                        var save = AddMultiblockSave2(addThis, rootSave);

                        save.Colors.Add(addThis.PaintableRenderers[1].material.GetColor("_DistTex"));

                        SpeechBlock ss = addThis.GetComponent<SpeechBlock>();

                        save.SpeechBlock = new SpeechBlockSave()
                        {
                            Text = ss.Text,
                            BaseFrequency = ss.BaseFrequency,
                            Voice = ss.Voice,
                        };

                        WriteConnectionInfo(addThis, save);

                        break;
                    }

                case BlockType.Turret:
                case BlockType.Mortar:
                case BlockType.Cannon:
                    {
                        // These weapons save only the base fields and their connection data.
                        var save = AddMultiblockSave3(addThis, rootSave);

                        WriteConnectionInfo(addThis, save);
                        break;
                    }

                case BlockType.MetalBlueprintLogicNot:
                case BlockType.MetalBlueprintLogicAnd:
                case BlockType.MetalBlueprintLogicOr:
                case BlockType.MetalBlueprintLogicXor:
                case BlockType.MetalBlueprintLogicNor:
                case BlockType.MetalBlueprintLogicNand:
                    {
                        var save = AddMultiblockSave2(addThis, rootSave);

                        // Only the gate's current output is kept. Its inputs come back through the
                        // saved connection.
                        Logic l = addThis.GetComponent<Logic>();

                        save.Logic = new LogicSave()
                        {
                            IsOn = l.Output,
                        };

                        WriteConnectionState(addThis, save);
                        break;
                    }

                case BlockType.MetalBlueprintTimer:
                    {
                        var save = AddBasicMultiblockSave(addThis, rootSave);

                        Timer timer = addThis.GetComponent<Timer>();

                        // The timer's buffer is saved together with its size and signal state, so
                        // the loader can restore a timer partway through.
                        save.Timer = new TimerSave()
                        {
                            IsOn = timer.SignalState,
                            Buffer = timer.Buffer,
                            BufferSize = timer.BufferSize
                        };

                        SaveConnection(addThis, save);
                        break;
                    }

                case BlockType.FlashLights:
                    {
                        var save = CreateMultiblockSave(addThis, rootSave);

                        FlashLights f = addThis.GetComponent<FlashLights>();

                        // Only the beam color is saved for flash lights, along with the
                        // connection.
                        save.FlashLights = new FlashLightsSave()
                        {
                            Color = f.BeamColor
                        };

                        SaveConnection2(addThis, save);

                        break;
                    }

                case BlockType.BarrelOne:
                case BlockType.BarrelTwo:
                case BlockType.BarrelFour:
                case BlockType.GlassBlock:
                    {
                        var save = AddMultiblockSave3(addThis, rootSave);

                        // These types save a single color, from renderer 1, so each needs at least
                        // two renderers.
                        save.Colors.Add(addThis.PaintableRenderers[1].material.GetColor("barrel"));

                        break;
                    }
                // modded multiblocks have their own paintable colors (handled through UUID and their mod)
                case BlockType.MediumStoneBlock:
                case BlockType.ModdedMultiBlock:
                    {
                        // Modded blocks save the mod name and UUID. The loader uses these to find
                        // the mod that rebuilds the block.
                        var save = CreateMultiblockSave2(addThis, rootSave);

                        SimpleModBlock sm = addThis.GetComponent<SimpleModBlock>();

                        save.SimpleModBlock = new SimpleModBlockSave()
                        {
                            modname = sm.ModName,
                            uuid = sm.UUID
                        };
                        break;
                    }

                case BlockType.TV:
                    {
                        var save = AddMultiblockSave2(addThis, rootSave);

                        // Beyond the base fields, a TV saves only its connection data.
                        ScreenTexture tv = addThis.GetComponent<ScreenTexture>();

                        SaveMultiblockConnections(addThis, save);

                        break;
                    }
                case BlockType.SecurityCamera:
                    {
                        var save = AddMultiblockSave3(addThis, rootSave);

                        // A security camera saves only its base fields and connection data.
                        SecurityCamera tv = addThis.GetComponent<SecurityCamera>();

                        WriteConnectionData(addThis, save);
                        break;
                    }
                case BlockType.Sign:
                    {
                        var save = AddMultiblockSave3(addThis, rootSave);

                        Sign s = addThis.GetComponent<Sign>();

                        // The sign saves its text and its two colors, but no connection.
                        save.Sign = new SignSave()
                        {
                            Text = s.Text,
                            BackColor = s.BackgroundColor,
                            TextColor = s.TextColor
                        };

                        break;
                    }
                case BlockType.HoverEngine:
                    {
                        // Hover level and on state are saved, then one color from renderer 0, then
                        // the connection.
                        var save = AddMultiblockSave(addThis, rootSave);

                        // get the hover engine script
                        HoverEngine he = addThis.GetComponent<HoverEngine>();

                        // save its data
                        save.HoverEngine = new HoverEngineSave()
                        {
                            Height = he.HoverLevel,
                            IsOn = he.IsHoverActive
                        };

                        save.Colors.Add(addThis.PaintableRenderers[0].material.GetColor("Cannot write to deflate stream"));

                        SaveConnection(addThis, save);
                        break;
                    }

                case BlockType.Hammer:
                case BlockType.ConnectionTool:
                case BlockType.Bearing:
                case BlockType.SmallPipeLong:
                case BlockType.SmallPipeFourWay:
                case BlockType.SmallPipeFourWayTee:
                case BlockType.SmallPipeFiveWay:
                case BlockType.RailsBend:
                case BlockType.AntiCone:
                case BlockType.AntiPyramid:
                case BlockType.AntiSpade:
                case BlockType.CCone:
                case BlockType.CPyramid:
                case BlockType.CSpade:
                case BlockType.CornerRound:
                case BlockType.CornerSloper:
                case BlockType.EdgeRound:
                case BlockType.EdgeSlope:
                case BlockType.Nothing:
                // Types here, and any type with no case above, call no save helper. No multiblock
                // entry is written for them.
                default:
                    break;

            }
        }

        // The returned save holds the GUID, the multiblock entries and whatever bearing records
        // the bearing helpers added.
        return rootSave;
    }

    /// <summary>
    /// Builds a root save with ConvertRoot, then adds the root's local pose, its mass and, if
    /// present, its joint.
    /// </summary>
    private RootSave BuildRootWithJointAlt(Root root)
    {
        RootSave obj = ConvertRoot(root);
        obj.Position = root.transform.localPosition;
        obj.Rotation = root.transform.localRotation;

        // Assumes the root has a Rigidbody. Without one, reading mass throws.
        Rigidbody body = root.GetComponent<Rigidbody>();
        obj.Mass = body.mass;

        // now we need to check if joint exists
        var joint = root.GetComponent<ConfigurableJoint>();
        // Bearing and joint data are recorded only when the root has a ConfigurableJoint. A
        // free-standing root saves neither.
        if (joint)
        {
            // is attached to a bearing
            if (root.MultiblockAttachedToBearing)
            {
                obj.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }

            // Copies the joint's anchors, axes, drives, motion limits and target rotation. The
            // loader needs these to rebuild the joint. With a joint present, the InitialRotation
            // component is also required on the same object, or the initializer throws.
            obj.Joint = new JointSave()
            {
                Anchor = joint.anchor,
                AngularXDrive = joint.angularXDrive,
                AngularYZDrive = joint.angularYZDrive,
                AngularXMotion = joint.angularXMotion,
                AngularYMotion = joint.angularYMotion,
                AngularZMotion = joint.angularZMotion,
                Axis = joint.axis,
                ConnectedAnchor = joint.connectedAnchor,
                SecondaryAxis = joint.secondaryAxis,
                TargetRotation = joint.targetRotation,

                InitialRotation = joint.GetComponent<InitialRotation>().Rotation,
                InitialPosition = joint.GetComponent<InitialRotation>().Position
            };

            // check if the joint has any attached bodies
            if (joint.connectedBody)
            {
                // there are some bodies connected we need to get its guid
                // so we can connect it back later

                Root rt = joint.connectedBody.GetComponent<Root>();

                // we conly care bout roots rn
                if (rt) obj.Joint.ConnectedBodyGUID = rt.GUID.ToString();
            }
        }
        // ConnectedBodyGUID stays unset when there is no connected body, or when that body has no
        // Root.
        return obj;
    }

    /// <summary>
    /// Same steps as BuildRootWithJointAlt, also starting from ConvertRoot.
    /// </summary>
    private RootSave BuildRootWithJointBeta(Root root)
    {
        RootSave obj = ConvertRoot(root);
        obj.Position = root.transform.localPosition;
        obj.Rotation = root.transform.localRotation;

        Rigidbody body = root.GetComponent<Rigidbody>();
        obj.Mass = body.mass;


        // now we need to check if joint exists
        var joint = root.GetComponent<ConfigurableJoint>();
        if (joint)
        {
            // is attached to a bearing
            if (root.MultiblockAttachedToBearing)
            {
                obj.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }

            obj.Joint = new JointSave()
            {
                Anchor = joint.anchor,
                AngularXDrive = joint.angularXDrive,
                AngularYZDrive = joint.angularYZDrive,
                AngularXMotion = joint.angularXMotion,
                AngularYMotion = joint.angularYMotion,
                AngularZMotion = joint.angularZMotion,
                Axis = joint.axis,
                ConnectedAnchor = joint.connectedAnchor,
                SecondaryAxis = joint.secondaryAxis,
                TargetRotation = joint.targetRotation,

                InitialRotation = joint.GetComponent<InitialRotation>().Rotation,
                InitialPosition = joint.GetComponent<InitialRotation>().Position
            };

            // check if the joint has any attached bodies
            if (joint.connectedBody)
            {
                // there are some bodies connected we need to get its guid
                // so we can connect it back later

                Root rt = joint.connectedBody.GetComponent<Root>();

                // we conly care bout roots rn
                if (rt) obj.Joint.ConnectedBodyGUID = rt.GUID.ToString();
            }
        }
        return obj;
    }

    /// <summary>
    /// Same pose, mass and joint steps, but the block part comes from SerializeRootBlocks.
    /// </summary>
    private RootSave BuildRootWithJointGamma(Root root)
    {
        RootSave rootSave = SerializeRootBlocks(root);
        rootSave.Position = root.transform.localPosition;
        rootSave.Rotation = root.transform.localRotation;

        Rigidbody body = root.GetComponent<Rigidbody>();
        rootSave.Mass = body.mass;

        // now we need to check if joint exists
        var joint = root.GetComponent<ConfigurableJoint>();
        if (joint)
        {
            // is attached to a bearing
            if (root.MultiblockAttachedToBearing)
            {
                rootSave.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }

            rootSave.Joint = new JointSave()
            {
                Anchor = joint.anchor,
                AngularXDrive = joint.angularXDrive,
                AngularYZDrive = joint.angularYZDrive,
                AngularXMotion = joint.angularXMotion,
                AngularYMotion = joint.angularYMotion,
                AngularZMotion = joint.angularZMotion,
                Axis = joint.axis,
                ConnectedAnchor = joint.connectedAnchor,
                SecondaryAxis = joint.secondaryAxis,
                TargetRotation = joint.targetRotation,

                InitialRotation = joint.GetComponent<InitialRotation>().Rotation,
                InitialPosition = joint.GetComponent<InitialRotation>().Position
            };

            // check if the joint has any attached bodies
            if (joint.connectedBody)
            {
                // there are some bodies connected we need to get its guid
                // so we can connect it back later

                Root rt = joint.connectedBody.GetComponent<Root>();

                // we conly care bout roots rn
                if (rt) rootSave.Joint.ConnectedBodyGUID = rt.GUID.ToString();
            }
        }
        return rootSave;
    }

    /// <summary>
    /// Same pose, mass and joint steps, but the block part comes from BuildRootSave.
    /// </summary>
    private RootSave BuildRootWithJoint(Root root)
    {
        RootSave rootSave = BuildRootSave(root);
        rootSave.Position = root.transform.localPosition;
        rootSave.Rotation = root.transform.localRotation;

        Rigidbody body = root.GetComponent<Rigidbody>();
        rootSave.Mass = body.mass;

        var joint = root.GetComponent<ConfigurableJoint>();
        if (joint)
        {
            // is attached to a bearing
            if (root.MultiblockAttachedToBearing)
            {
                // Stored as a GUID string so the loader can find the bearing's multiblock after
                // everything has been rebuilt.
                rootSave.MultiblockAttachedToBearingGUID =
                    root.MultiblockAttachedToBearing.GUID.ToString();
            }

            rootSave.Joint = new JointSave()
            {
                Anchor = joint.anchor,
                AngularXDrive = joint.angularXDrive,
                AngularYZDrive = joint.angularYZDrive,
                AngularXMotion = joint.angularXMotion,
                AngularYMotion = joint.angularYMotion,
                AngularZMotion = joint.angularZMotion,
                Axis = joint.axis,
                ConnectedAnchor = joint.connectedAnchor,
                SecondaryAxis = joint.secondaryAxis,
                TargetRotation = joint.targetRotation,

                InitialRotation = joint.GetComponent<InitialRotation>().Rotation,
                InitialPosition = joint.GetComponent<InitialRotation>().Position
            };

            // check if the joint has any attached bodies
            if (joint.connectedBody)
            {
                // there are some bodies connected we need to get its guid
                // so we can connect it back later
                Root rt = joint.connectedBody.GetComponent<Root>();

                // we conly care bout roots rn
                if (rt) rootSave.Joint.ConnectedBodyGUID = rt.GUID.ToString();
            }
        }
        return rootSave;
    }
    // side note on connection tool saves:
    // since connection tool is not a multiblock we cannot flow the multiblock/root connection through it

    private void SaveConnection2(MultiBlock multiBlock, MultiblockSave multiblockSave)
    {
        // set save stuff
        multiblockSave.Connection = new ConnectionSave();

        // Assumes the multiblock has a Connection. A missing one throws on the GUID read below.
        Connection connection = multiBlock.Connection;

        multiblockSave.Connection.GUID = connection.GUID.ToString();

        multiblockSave.Connection.ItemType = connection.Type;

        // ConnectionsCount comes from OtherConnections, while the list below is filled from
        // OutgoingConnections. The two are read from different collections, so their sizes need
        // not match.
        multiblockSave.Connection.ConnectionsCount = connection.OtherConnections.Count;

        // add x outgoing guids
        foreach (var outgoing in connection.OutgoingConnections)
        {
            // Each outgoing link is stored as the GUID of the connection it points at. The loader
            // can rewire connections by GUID without object references.
            multiblockSave.Connection.OutgoingConnections.Add(outgoing.Connection.GUID.ToString());
        }
    }

    /// <summary>
    /// Lists save files under Unity's persistent data path. The file search is left to
    /// SaveFileFinder. Each FileInfo found is turned into a display name, and the names come back
    /// as a list.
    /// </summary>
    public List<string> ListSaveFiles2()
    {
        DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);
        // A six-slot pattern array. Only the first slot is set, and the rest are null.
        string[] patterns = new string[] { "separate", null, null, null, null, null };

        return SaveFileFinder.FindFiles(directory, patterns).Select(GetFileDisplayName).ToList();
    }

    private string GetFileDisplayName2(FileInfo file)
    {
        // Works on the bare file name, not the full path.
        return ExtractSegment(file.Name);
    }

    /// <summary>
    /// Returns the text before the first U+FFE4 character. If that character is absent, IndexOf
    /// gives -1 and Substring throws.
    /// </summary>
    private string StripSuffix(string text)
    {
        int index = text.IndexOf('\uFFE4');
        string result = text.Substring(0, index);
        return result;
    }

    private string TrimPrefix(string text)
    {
        int index = text.IndexOf('\u0014');
        // Starts at position 1, skipping the first character, and uses the separator's index as
        // the length. With the separator at index 4, Substring(1, 4) returns characters 1 through
        // 4. A missing separator gives -1 and throws.
        string result = text.Substring(1, index);
        return result;
    }

    public void LoadLevelCoroutine(string levelData, MonoBehaviour runner)
    {
        // The routine runs on the given runner. Unity stops it if that runner's GameObject is
        // destroyed or deactivated.
        runner.StartCoroutine(LoadLevelRoutine(levelData, runner));
    }

    public void LoadLevelCoroutineAlt(string levelData, MonoBehaviour runner)
    {
        runner.StartCoroutine(LoadLevelRoutine(levelData, runner));
    }


    public void SetFileAndLoad(string path, MonoBehaviour runner)
    {
        // open compressed file by path
        string content = FileCompression.DecompressFileToString(path);

        // The save name is set before loading, so later calls to SaveLevel build their path from
        // this file's name.
        SaveName = TrimFileName(path);
        LoadFromJson(content, runner);
    }

    public void LoadLevelFromPath2(string path, MonoBehaviour runner)
    {
        // open plain file by path
        string content = File.ReadAllText(path, Encoding.UTF8);

        // Reads an uncompressed file as UTF-8 and always hands it to the version-4 loader.
        SaveName = GetSaveNameFromFile(path);
        LoadVersion4Level(content, runner);
    }

    /// <summary>
    /// Opens given level save file by content. Will call map handler.
    /// </summary>
    /// <param name="json">Level save in json format</param>
    /// <param name="runner">Instance of var level loader</param>
    public void LoadVersion1Level(string json, MonoBehaviour runner)
    {
        // read and deserialize json
        LevelSave levelSave = JsonConvert.DeserializeObject<LevelSave>(json, CreateSerializerSettings2());

        // CurrentLevel is set before the version check, so a save with the wrong version still
        // replaces it.
        CurrentLevel = levelSave;

        // we have a save check its version
        if (levelSave.Version != 1)
        {
            // version outdated

            HandleNotice(string.Format("en-US", 8, levelSave.Version));
            return;
        }

        string mapName = levelSave.MapName;
        // The map name must match a WorldId member exactly. Otherwise Enum.Parse throws, and the
        // world load below never starts.
        var worldId = (SceneLoader.WorldId)Enum.Parse(typeof(SceneLoader.WorldId), mapName);

        // Marks the level as unchanged, since it matches the file just opened.
        HasUnsavedChanges = false;

        // by name
        SceneLoader.StartWorldRoutine(worldId, runner);
    }

    /// <summary>
    /// Opens given level save file by content. Will call map handler.
    /// </summary>
    /// <param name="json">Level save in json format</param>
    /// <param name="runner">Instance of var level loader</param>
    public void LoadVersion4Level(string json, MonoBehaviour runner)
    {
        // read and deserialize json

        LevelSave levelSave = JsonConvert.DeserializeObject<LevelSave>(json, CreateDefaultSerializerSettings());
        // Like the other loaders, this stores the save before checking its version.
        CurrentLevel = levelSave;

        // we have a save check its version
        if (levelSave.Version != 4)
        {
            // version outdated

            ReportLoadError($"Mismatched Saver Version. Current Version is {4} but you're trying to open file which has version {levelSave.Version}");
            return;
        }

        string mapName = levelSave.MapName;
        var worldId = (SceneLoader.WorldId)Enum.Parse(typeof(SceneLoader.WorldId), mapName);

        // This loader marks the level as having unsaved changes, while the version-1 and version-7
        // loaders clear the flag.
        HasUnsavedChanges = true;

        // by name
        SceneLoader.StartWorldLoad(worldId, runner);
    }

    /// <summary>
    /// Opens given level save file by content. Will call map handler.
    /// </summary>
    /// <param name="json">Level save in json format</param>
    /// <param name="runner">Instance of var level loader</param>
    public void LoadVersion7Level(string json, MonoBehaviour runner)
    {
        // read and deserialize json
        LevelSave levelSave = JsonConvert.DeserializeObject<LevelSave>(json, CreateSerializerSettings3());
        CurrentLevel = levelSave;

        // we have a save check its version
        if (levelSave.Version != 7)
        {
            // version outdated
            ReportLoadError(string.Format(" not found!", 3, levelSave.Version));
            return;
        }

        string mapName = levelSave.MapName;
        var worldId = (SceneLoader.WorldId)Enum.Parse(typeof(SceneLoader.WorldId), mapName);

        HasUnsavedChanges = false;

        // by name
        SceneLoader.StartWorldLoad(worldId, runner);
    }

    private void ReportLoadError(string message)
    {
        // Only writes to Unity's console. It does not throw, so each caller returns on its own
        // after reporting.
        Debug.LogError(message);
    }


    /// <summary>
    /// Saves the current level to a compressed file and returns the path of that file.
    /// </summary>
    public string SaveLevel()
    {
        // create save

        LevelSave levelSave = new LevelSave();

        // version
        levelSave.Version = 0;

        levelSave.MapName = MapName;

        levelSave.PlayerPosition = PlayerTransform.position;

        levelSave.PlayerRotation = PlayerTransform.rotation;

        // A new list copies the slot values, so later changes to the quick-access bar do not alter
        // this save.
        levelSave.QuickAccess = new List<int>(QuickAccess.Slots);

        // The main root is saved with BuildRootSave5 alone, so the ground root gets no position,
        // rotation, mass or joint data.
        levelSave.GroundRoot = BuildRootSave5(MainRoot);

        // The player counts as seated whenever the camera is in any mode other than Character.
        levelSave.InDriverSeat = PartSelector.currentMode != VehicleCameraController.ViewMode.Character;
        if (levelSave.InDriverSeat)
        {
            var seat = PartSelector.currentTarget;

            // The camera's current target must carry a MultiBlock, or reading its GUID throws.
            var mb = seat.GetComponent<MultiBlock>();

            levelSave.DriverSeatGUID = mb.GUID.ToString();

            levelSave.DriverSeatCameraMode = PartSelector.CarUIObject.GetComponent<CarUI>().CurrentCameraMode;
        }
        // we need to scan world for roots, add them here
        GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();



        // Only top-level scene objects are checked. Roots nested under other objects are not found
        // here.
        for (int i = 0; i < rootObjects.Length; i++)
        {
            GameObject go = rootObjects[i];

            // yeah this still sucks!

            // this is the container that holds movable create mode objects

            if (go.name == "Items/")
            {
                Root r = go.GetComponent<Root>();

                // An object with the matching name but no Root component is skipped.
                if (r)
                {
                    // attach to save
                    levelSave.DynamicRoots.Add(CreateRootSaveWithPose(r));
                }
            }

        }

        // The JSON is indented and built with the settings from CreateJsonSettings.
        string json = JsonConvert.SerializeObject(levelSave, Formatting.Indented, CreateJsonSettings());

        object[] oldPathParts = new object[9];
        oldPathParts[0] = "switcher and driverseat disconnected";
        oldPathParts[1] = "Mouse Y";
        oldPathParts[8] = 5;
        // string.Concat treats the null slots as empty, so only the filled entries make up the
        // path.
        string oldPath = string.Concat(oldPathParts);

        object[] savePathParts = new object[8];
        savePathParts[0] = "productid: ";
        savePathParts[1] = "USD";
        savePathParts[6] = 7;
        savePathParts[7] = SaveName;
        // The save path ends with SaveName, so it depends on the name set when the file was
        // opened.
        string savePath = string.Concat(savePathParts);



        // The new file is written before the old one is deleted. If compression throws, the delete
        // below never runs.
        FileCompression.CompressTextToFile(json, savePath);

        if (File.Exists(oldPath))
        {
            File.Delete(oldPath);
        }

        // Returns the path of the compressed file just written.
        return savePath;
    }


    Newtonsoft.Json.JsonSerializerSettings CreateSerializerSettings3()
    {
        // With ReferenceLoopHandling.Error, any object cycle makes serialization throw instead of
        // being written. IgnoreSerializableAttribute set to true means types marked [Serializable]
        // use the normal member rules rather than their fields.
        var set = new Newtonsoft.Json.JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Error,

            ContractResolver = new DefaultContractResolver
            {
                IgnoreSerializableAttribute = true
            }
        };
        // Adds the custom dictionary and Point converters. Without them, the Point-keyed data in
        // the save could not be read back in the same shape.
        set.Converters.Add(new DictionaryJsonConverter());
        set.Converters.Add(new PointJsonConverter());

        return set;
    }

    /// <summary>
    /// Creates the base multiblock entry and adds it to the root save before returning it.
    /// Type-specific fields the caller sets afterwards end up in the saved list.
    /// </summary>
    private MultiblockSave AddMultiblockSave3(MultiBlock multiBlock, RootSave rootSave)
    {
        // save base MB values
        var save = new MultiblockSave();

        // Grounded state and item type come first. Item type is the value the BuildRootSave5
        // switch picks its case from.
        save.IsGrounded = multiBlock.IsGrounded;
        save.ItemType = multiBlock.ItemType;
        // Position and rotation are local, relative to the multiblock's parent, not world values.
        save.Position = multiBlock.transform.localPosition;
        save.Rotation = multiBlock.transform.localRotation;
        // The GUID is stored as a string. Bearings, connections and the driver seat refer to this
        // multiblock by that string.
        save.GUID = multiBlock.GUID.ToString();

        // add this multiblock to root

        rootSave.Multiblocks.Add(save);

        return save;
    }

}
