/*
 * Turns the live objects of a built level into save records and finds save files on disk. The root
 * capture methods start from a base RootSave and add the root's local transform, its Rigidbody
 * mass and, when a ConfigurableJoint is present, the joint settings plus the GUIDs of the
 * connected root and of the multiblock the root hangs from. SerializeRootBlocks walks a root's
 * block dictionary twice: first it records every bearing side and gathers the distinct
 * multiblocks, then it builds a type-specific MultiblockSave for each one. Links between objects
 * are stored as GUID strings rather than references, and the file-listing methods scan
 * Application.persistentDataPath.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Newtonsoft.Json;

public partial class LevelSaver
{
    private static LevelSaver Instance2;
    public Root MainRoot;

    public Transform ContainerTransform;
    public string SaveName;

    public string MapName;

    public Transform PlayerTransform;

    public SlotAllocator QuickAccess;

    public VehicleCameraController PartSelector;
    public bool HasUnsavedChanges;

    public LevelSave CurrentLevel;

    /// <summary>
    /// Cached sort-key delegate. It stays null until the first ListSavesNewestFirst2 call, which
    /// assigns it once; later calls reuse the same instance.
    /// </summary>
    private static Func<FileInfo, DateTime> lastWriteTimeSelector;

    /// <summary>
    /// Cached projection delegate for ListSavesNewestFirst2. It is filled lazily in the same way as
    /// lastWriteTimeSelector.
    /// </summary>
    private static Func<FileInfo, string> nameSelector;

    /// <summary>
    /// Gives the file's last modification time as a sort key. It is one of several accessors here
    /// with the same body.
    /// </summary>
    private static DateTime GetLastWriteTime2(FileInfo file)
    {
        return file.LastWriteTime;
    }

    /// <summary>
    /// Builds a RootSave by starting from ConvertRoot and adding the root's local transform, mass
    /// and, for a jointed root, the joint state. The root must carry a Rigidbody, or reading mass
    /// throws a NullReferenceException. A jointed root must also carry an InitialRotation
    /// component, because that component is read twice while the JointSave is built.
    /// </summary>
    private RootSave BuildRootSave3(Root root)
    {
        //Collect basic data
        RootSave save = ConvertRoot(root);

        // Local values are relative to the root's parent transform, so the saved pose only makes
        // sense when it is restored under the same parent.
        save.Position = root.transform.localPosition;
        save.Rotation = root.transform.localRotation;

        Rigidbody rigidbody = root.GetComponent<Rigidbody>();
        save.Mass = rigidbody.mass;

        //If we capture a detached part, save joint info
        ConfigurableJoint joint = root.GetComponent<ConfigurableJoint>();
        // Unity's bool conversion is false when the component is missing or destroyed. A root
        // without a joint therefore leaves Joint and MultiblockAttachedToBearingGUID unset.
        if (joint)
        {
            // Stores the GUID of the multiblock this jointed root is attached to, so the link can
            // be rebuilt from the GUID alone.
            if (root.MultiblockAttachedToBearing)
            {
                save.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }
            save.Joint = new JointSave()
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

            // The joint may have no connected body, or one without a Root component. In either
            // case ConnectedBodyGUID is never assigned.
            if (joint.connectedBody)
            {
                Root connectedRoot = joint.connectedBody.GetComponent<Root>();

                if (connectedRoot)
                {
                    save.Joint.ConnectedBodyGUID = connectedRoot.GUID.ToString();
                }
            }
        }
        return save;
    }

    private static DateTime GetLastWriteTimeForMenu(FileInfo file)
    {
        return file.LastWriteTime;
    }

    /// <summary>
    /// Passes only file.Name, not the directory, to GetPrefix, so the same file name in two folders
    /// gives the same save name.
    /// </summary>
    private string GetSaveNameFromFile(FileInfo file)
    {
        return GetPrefix(file.Name);
    }

    /// <summary>
    /// Does the same capture as BuildRootSave3, but the base record comes from BuildRootSave5.
    /// InitialRotation is fetched into a local for the rotation and fetched again for the position,
    /// so both values come from the same component.
    /// </summary>
    private RootSave BuildRootSaveForExport(Root root)
    {
        //Collect basic data
        RootSave exportSave = BuildRootSave5(root);

        exportSave.Position = root.transform.localPosition;
        exportSave.Rotation = root.transform.localRotation;

        Rigidbody body = root.GetComponent<Rigidbody>();
        exportSave.Mass = body.mass;

        ConfigurableJoint rootJoint = root.GetComponent<ConfigurableJoint>();
        if (rootJoint)
        {
            if (root.MultiblockAttachedToBearing)
            {
                exportSave.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }
            InitialRotation initial = rootJoint.GetComponent<InitialRotation>();
            exportSave.Joint = new JointSave()
            {
                Anchor = rootJoint.anchor,
                AngularXDrive = rootJoint.angularXDrive,
                AngularYZDrive = rootJoint.angularYZDrive,
                AngularXMotion = rootJoint.angularXMotion,
                AngularYMotion = rootJoint.angularYMotion,
                AngularZMotion = rootJoint.angularZMotion,
                Axis = rootJoint.axis,
                ConnectedAnchor = rootJoint.connectedAnchor,
                SecondaryAxis = rootJoint.secondaryAxis,
                TargetRotation = rootJoint.targetRotation,
                InitialRotation = initial.Rotation,
                InitialPosition = rootJoint.GetComponent<InitialRotation>().Position
            };

            if (rootJoint.connectedBody)
            {
                Root otherRoot = rootJoint.connectedBody.GetComponent<Root>();
                if (otherRoot)
                {
                    exportSave.Joint.ConnectedBodyGUID = otherRoot.GUID.ToString();
                }
            }
        }
        return exportSave;
    }

    /// <summary>
    /// Cuts a fixed number of characters off the end of the file name. That number is the length of
    /// the string literal; the literal's content plays no part. A name shorter than that length
    /// makes Substring throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GetSaveNameFromPath(string path)
    {
        string fileName = Path.GetFileName(path);
        string result = fileName.Substring(0, fileName.Length - "Error loading file".Length);
        return result;
    }

    /// <summary>
    /// Order matters: the file is read and decompressed first, so if that throws, SaveName keeps
    /// its old value. SaveName is then assigned before LoadVersion1Level runs, so it already holds
    /// the new name during the load.
    /// </summary>
    public void LoadFromPath2(string path, MonoBehaviour host)
    {
        string text = FileCompression.DecompressFileToString(path);
        SaveName = GetSaveNameFromFile(path);
        LoadVersion1Level(text, host);
    }

    /// <summary>
    /// Returns the text before the first '«'. For example, "Bridge«rest" gives "Bridge". If the
    /// character is absent, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
    /// </summary>
    private string GetPrefixBeforeSeparator(string text)
    {
        int num = text.IndexOf('«');
        string result = text.Substring(0, num);
        return result;
    }

    /// <summary>
    /// Writes the joint GUID into the one field that matches the bearing side. BearingSide.Bottom
    /// is stored in DownJointGUID. A side value not listed here leaves every field unchanged.
    /// </summary>
    private void SetJointGuidBySide(string guid, BearingSide side, BearingSave bearingSave)
    {
        switch (side)
        {
            case BearingSide.Back:
                bearingSave.BackJointGUID = guid;
                break;
            case BearingSide.Forward:
                bearingSave.ForwardJointGUID = guid;
                break;
            case BearingSide.Left:
                bearingSave.LeftJointGUID = guid;
                break;
            case BearingSide.Right:
                bearingSave.RightJointGUID = guid;
                break;
            case BearingSide.Up:
                bearingSave.UpJointGUID = guid;
                break;
            case BearingSide.Bottom:
                bearingSave.DownJointGUID = guid;
                break;
        }
    }

    /// <summary>
    /// Adds one ConnectionSave per connection of the multiblock. ConnectionsCount is the size of
    /// OtherConnections, while only the outgoing links are listed by target GUID. A connection with
    /// three other connections and two outgoing links saves ConnectionsCount 3 and two GUID
    /// strings.
    /// </summary>
    private void SaveMultiblockConnections(MultiBlock multiBlock, MultiblockSave multiblockSave)
    {
        foreach (Connection connection in multiBlock.Connections)
        {
            ConnectionSave connection2 = new ConnectionSave();
            connection2.GUID = connection.GUID.ToString();
            connection2.ItemType = connection.Type;
            connection2.ConnectionsCount = connection.OtherConnections.Count;
            foreach (ConnectionLinerendererCombination connectionLinerendererCombination2 in connection.OutgoingConnections)
            {
                connection2.OutgoingConnections.Add(connectionLinerendererCombination2.Connection.GUID.ToString());
            }
            multiblockSave.Connections.Add(connection2);
        }
    }

    /// <summary>
    /// Creates the base record (grounded flag, type, local pose, GUID) and appends it to
    /// rootSave.Multiblocks before returning it. Callers then fill their type-specific fields on
    /// the object already in the list. rootSave.Multiblocks must be non-null, which
    /// SerializeRootBlocks ensures.
    /// </summary>
    private MultiblockSave AddMultiblockSave(MultiBlock multiBlock, RootSave rootSave)
    {
        MultiblockSave multiblockSave = new MultiblockSave();
        multiblockSave.IsGrounded = multiBlock.IsGrounded;
        multiblockSave.ItemType = multiBlock.ItemType;
        multiblockSave.Position = multiBlock.transform.localPosition;
        multiblockSave.Rotation = multiBlock.transform.localRotation;
        multiblockSave.GUID = multiBlock.GUID.ToString();
        rootSave.Multiblocks.Add(multiblockSave);
        return multiblockSave;
    }

    /// <summary>
    /// Builds the block-level part of a root save in two passes. The first pass visits every
    /// occupied point, records the bearings on each block side and collects each multiblock once.
    /// The second pass emits one record per collected multiblock according to its type. Bearings
    /// land in rootSave.Bearings, which the bearing helpers append to directly.
    /// </summary>
    private RootSave SerializeRootBlocks(Root root)
    {
        //Collect root data
        RootSave rootSave = new RootSave();
        rootSave.GUID = root.GUID.ToString();
        // Must be assigned before any helper below appends a multiblock record.
        rootSave.Multiblocks = new List<MultiblockSave>();

        //Start looping through blocks in this root
        Root.PointBlockDictionary pointBlockDictionary = root.GetBlockDictionary();
        // Several points can map to the same multiblock, so this list keeps only the first
        // occurrence. A multiblock covering two points is still saved once. List.Contains is a
        // linear scan, so the cost grows with the square of the number of distinct multiblocks.
        List<MultiBlock> list = new List<MultiBlock>();
        foreach (Point point in pointBlockDictionary.Keys)
        {
            Block block = pointBlockDictionary[point];
            // Blocks without a multiblock are skipped for the second pass, but their bearings are
            // still checked below.
            if (block.MultiBlock && !list.Contains(block.MultiBlock))
            {
                list.Add(block.MultiBlock);
            }

            //Look for bearings on every block
            if (block.BackBearing)
            {
                // The six sides are checked independently, so one block can add up to six bearing
                // records. Back and Left use SaveBearing, Forward and Bottom use
                // SaveIndexedBearing, and Right and Up use AddBearingSave.
                SaveBearing(block.BackBearing, BearingSide.Back, block, rootSave);
            }
            if (block.ForwardBearing)
            {
                SaveIndexedBearing(block.ForwardBearing, BearingSide.Forward, block, rootSave);
            }
            if (block.LeftBearing)
            {
                SaveBearing(block.LeftBearing, BearingSide.Left, block, rootSave);
            }
            if (block.RightBearing)
            {
                AddBearingSave(block.RightBearing, BearingSide.Right, block, rootSave);
            }
            if (block.UpBearing)
            {
                AddBearingSave(block.UpBearing, BearingSide.Up, block, rootSave);
            }
            if (block.DownBearing)
            {
                SaveIndexedBearing(block.DownBearing, BearingSide.Bottom, block, rootSave);
            }
        }

        // Runs only after every point has been visited, in the order each multiblock was first met
        // during dictionary enumeration.
        foreach (MultiBlock multiBlock in list)
        {
            // Each case picks the base-record helper and the extra state for one block type. A
            // type not listed in any case adds nothing to rootSave.
            switch (multiBlock.ItemType)
            {
                case BlockType.AntiCornerCube:
                case BlockType.AntiCornerCubeLarge:
                case BlockType.AntiCornerCubeRound:
                case BlockType.AntiCornerCubeSlope:
                case BlockType.BrickBlock:
                case BlockType.WoodBlock:
                case BlockType.StoneBlock:
                case BlockType.MetalBlock:
                case BlockType.Wheel:
                case BlockType.WheelBig:
                case BlockType.WheelThin:
                case BlockType.SmallPipeShort:
                case BlockType.SmallPipeBend:
                case BlockType.SmallPipeTee:
                case BlockType.SmallPipeCorner:
                case BlockType.SmallPipeSixWay:
                case BlockType.Duck:
                case BlockType.Flank:
                case BlockType.Ladder:
                case BlockType.RailsLine:
                case BlockType.RailsCross:
                    // These types get only the base record, with no colors, component state or
                    // connections.
                    CreateMultiblockSave2(multiBlock, rootSave);
                    break;
                case BlockType.PushButton:
                    {
                        // Saves the button's on state and index, then the connection graph, so a
                        // restored button keeps both its state and its wiring.
                        MultiblockSave multiblockSave4 = AddMultiblockSave(multiBlock, rootSave);
                        PushButton component4 = multiBlock.GetComponent<PushButton>();
                        multiblockSave4.PushButton = new PushButtonSave
                        {
                            IsOn = component4.IsOn,
                            Index = component4.Index
                        };
                        WriteConnectionInfo(multiBlock, multiblockSave4);
                        break;
                    }
                case BlockType.Thruster:
                    {
                        MultiblockSave multiblockSave5 = AddMultiblockSave3(multiBlock, rootSave);
                        JetEngine component5 = multiBlock.GetComponent<JetEngine>();
                        // The engine's Throttle value is stored in the field named MaxForce.
                        multiblockSave5.Thruster = new ThrusterSave
                        {
                            MaxForce = component5.Throttle,
                            IsOn = component5.IsEngineOn,
                            IsInputConnected = component5.IsDriverSeatConnected
                        };
                        SaveConnection2(multiBlock, multiblockSave5);
                        break;
                    }
                case BlockType.Switch:
                    {
                        MultiblockSave multiblockSave6 = AddBasicMultiblockSave(multiBlock, rootSave);
                        Switcher component6 = multiBlock.GetComponent<Switcher>();
                        multiblockSave6.Switch = new SwitchSave
                        {
                            IsOn = component6.IsOn,
                            Index = component6.Index
                        };
                        WriteConnectionData(multiBlock, multiblockSave6);
                        break;
                    }
                case BlockType.Sensor:
                    {
                        MultiblockSave multiblockSave7 = AddMultiblockSave(multiBlock, rootSave);
                        Sensor component7 = multiBlock.GetComponent<Sensor>();
                        multiblockSave7.Sensor = new SensorSave
                        {
                            SwitchMode = component7.SwitchMode,
                            RayLength = component7.RayLength,
                            IsOn = component7.IsOn
                        };
                        SaveMultiblockConnections(multiBlock, multiblockSave7);
                        break;
                    }
                case BlockType.DriverSeat:
                    {
                        MultiblockSave multiblockSave8 = CreateMultiblockSave(multiBlock, rootSave);
                        DriverSeat component8 = multiBlock.GetComponent<DriverSeat>();
                        multiblockSave8.DriverSeat = new DriverSeatSave
                        {
                            WheelRotation = component8.WheelRotation
                        };
                        // Adds one color per paintable renderer, in renderer order. The loader
                        // must read them back in that same order. In Unity, reading
                        // renderer.material creates a per-renderer material instance if one does
                        // not exist yet.
                        foreach (Renderer renderer2 in multiBlock.PaintableRenderers)
                        {
                            Color color2 = renderer2.material.GetColor("_WaterColor");
                            multiblockSave8.Colors.Add(color2);
                        }
                        SaveConnection2(multiBlock, multiblockSave8);
                        break;
                    }
                case BlockType.Engine:
                    {
                        MultiblockSave multiblockSave9 = AddMultiblockSave(multiBlock, rootSave);
                        Engine component9 = multiBlock.GetComponent<Engine>();
                        multiblockSave9.Engine = new EngineSave
                        {
                            CurrentSpeed = component9.CurrentSpeed,
                            MaxSpeed = component9.BaseSpeed,
                            IsInputConnected = component9.IsDriverSeatConnected
                        };
                        WriteConnectionState(multiBlock, multiblockSave9);
                        break;
                    }
                case BlockType.Controller:
                    {
                        MultiblockSave multiblockSave10 = AddMultiblockSave2(multiBlock, rootSave);
                        // Searches child objects as well, because the Controller component may sit
                        // below the multiblock object.
                        Controller componentInChildren = multiBlock.GetComponentInChildren<Controller>();
                        multiblockSave10.Controller = new ControllerSave
                        {
                            CurrentPosition = componentInChildren.CurrentPosition,
                            IsInputConnected = componentInChildren.IsInputConnected,
                            IsLooped = componentInChildren.IsLooped,
                            IsOn = componentInChildren.ReadSignalActive(),
                            Speed = componentInChildren.Speed,
                            Bearings = new List<BearingInfoSave>()
                        };
                        WriteConnectionInfo(multiBlock, multiblockSave10);
                        foreach (Controller.BearingEntry current in componentInChildren.Bearings)
                        {
                            // Values is cloned so that the saved Tasks array is not the same array
                            // the live controller keeps editing.
                            multiblockSave10.Controller.Bearings.Add(new BearingInfoSave
                            {
                                connectionGUID = current.Label,
                                Tasks = (int[])current.Values.Clone()
                            });
                        }
                        break;
                    }
                case BlockType.WeightedCube:
                case BlockType.WheelMilitary:
                case BlockType.Corner:
                case BlockType.Cube:
                case BlockType.Edge:
                case BlockType.Inner:
                    {
                        MultiblockSave multiblockSave2 = AddMultiblockSave(multiBlock, rootSave);
                        // Saves one color per paintable renderer. The number of saved colors
                        // therefore equals the number of renderers.
                        foreach (Renderer renderer in multiBlock.PaintableRenderers)
                        {
                            Color color = renderer.material.GetColor("insufficient memory");
                            multiblockSave2.Colors.Add(color);
                        }
                        break;
                    }
                case BlockType.RocketEngine:
                    {
                        MultiblockSave multiblockSave3 = CreateMultiblockSave(multiBlock, rootSave);
                        foreach (Renderer renderer3 in multiBlock.PaintableRenderers)
                        {
                            // The rocket engine saves its paint colors first and then reuses
                            // ThrusterSave for its engine state.
                            Color color3 = renderer3.material.GetColor("MyArray");
                            multiblockSave3.Colors.Add(color3);
                        }
                        JetEngine component10 = multiBlock.GetComponent<JetEngine>();
                        multiblockSave3.Thruster = new ThrusterSave
                        {
                            MaxForce = component10.Throttle,
                            IsOn = component10.IsEngineOn,
                            IsInputConnected = component10.IsDriverSeatConnected
                        };
                        WriteConnectionInfo(multiBlock, multiblockSave3);
                        break;
                    }
                case BlockType.SmallPipeThirdWay:
                    {
                        MultiblockSave multiblockSave11 = AddMultiblockSave3(multiBlock, rootSave);
                        // Always stores exactly two colors. The first comes from renderer 1; the
                        // second comes from renderer 2 under GraphicsTier.Tier1 and from renderer
                        // 0 otherwise. The Tier1 path needs at least three renderers and the other
                        // path at least two, or indexing throws.
                        multiblockSave11.Colors.Add(multiBlock.PaintableRenderers[1].material.GetColor("Small Pipe Four Way"));
                        if (Graphics.activeTier == GraphicsTier.Tier1)
                        {
                            multiblockSave11.Colors.Add(multiBlock.PaintableRenderers[2].material.GetColor("Vertical"));
                        }
                        else
                        {
                            multiblockSave11.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("create"));
                        }
                        break;
                    }
                case BlockType.GlowingCube:
                    {
                        MultiblockSave multiblockSave12 = CreateMultiblockSave(multiBlock, rootSave);
                        // Takes colors from renderers 0 and 1 only. Fewer than two paintable
                        // renderers makes the indexer throw.
                        for (int i = 0; i < 2; i++)
                        {
                            multiblockSave12.Colors.Add(multiBlock.PaintableRenderers[i].material.GetColor("discord group clicked"));
                        }
                        WriteConnectionList(multiBlock, multiblockSave12);
                        break;
                    }
                case BlockType.SpeechBlock:
                    {
                        MultiblockSave multiblockSave13 = CreateMultiblockSave(multiBlock, rootSave);
                        // The speech block saves one paint color and then its text and voice
                        // settings.
                        multiblockSave13.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("Unknown compression mode"));
                        SpeechBlock component11 = multiBlock.GetComponent<SpeechBlock>();
                        multiblockSave13.SpeechBlock = new SpeechBlockSave
                        {
                            Text = component11.Text,
                            BaseFrequency = component11.BaseFrequency,
                            Voice = component11.Voice
                        };
                        SaveConnection(multiBlock, multiblockSave13);
                        break;
                    }
                case BlockType.Signalight:
                case BlockType.Lantern:
                case BlockType.Cannon:
                    {
                        // These types need only the base record and their connection graph.
                        MultiblockSave multiblockSave14 = AddBasicMultiblockSave(multiBlock, rootSave);
                        SaveConnection(multiBlock, multiblockSave14);
                        break;
                    }
                case BlockType.Logic_AND:
                case BlockType.Logic_NAND:
                case BlockType.Logic_XNOR:
                case BlockType.Logic_XOR:
                case BlockType.Logic_OR:
                case BlockType.Logic_NOR:
                    {
                        MultiblockSave multiblockSave15 = AddMultiblockSave3(multiBlock, rootSave);
                        Logic component12 = multiBlock.GetComponent<Logic>();
                        // Only the gate's current output is stored; its inputs come back through
                        // the saved connections.
                        multiblockSave15.Logic = new LogicSave
                        {
                            IsOn = component12.Output
                        };
                        SaveMultiblockConnections(multiBlock, multiblockSave15);
                        break;
                    }
                case BlockType.Logic_Delay:
                    {
                        MultiblockSave multiblockSave16 = AddMultiblockSave3(multiBlock, rootSave);
                        Timer component13 = multiBlock.GetComponent<Timer>();
                        // Saves the buffer contents together with its size, so the delay line can
                        // be restored mid-signal.
                        multiblockSave16.Timer = new TimerSave
                        {
                            IsOn = component13.SignalState,
                            Buffer = component13.Buffer,
                            BufferSize = component13.BufferSize
                        };
                        SaveConnection(multiBlock, multiblockSave16);
                        break;
                    }
                case BlockType.FlashLight:
                    {
                        MultiblockSave multiblockSave17 = AddBasicMultiblockSave(multiBlock, rootSave);
                        FlashLights component14 = multiBlock.GetComponent<FlashLights>();
                        multiblockSave17.FlashLights = new FlashLightsSave
                        {
                            Color = component14.BeamColor
                        };
                        SaveMultiblockConnections(multiBlock, multiblockSave17);
                        break;
                    }
                case BlockType.FrozenBlock:
                case BlockType.MeltingBlock:
                case BlockType.FireBlock:
                case BlockType.GlassBlock:
                    {
                        MultiblockSave multiblockSave18 = AddMultiblockSave(multiBlock, rootSave);
                        // Each of these types keeps a single paint color, taken from renderer 0.
                        multiblockSave18.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("<{0}, {1}>"));
                        break;
                    }
                case BlockType.ModBlockSimple:
                case BlockType.ModBlockPushButton:
                    {
                        MultiblockSave multiblockSave19 = CreateMultiblockSave2(multiBlock, rootSave);
                        SimpleModBlock component15 = multiBlock.GetComponent<SimpleModBlock>();
                        // Mod blocks save the mod name and UUID, but no connections.
                        multiblockSave19.SimpleModBlock = new SimpleModBlockSave
                        {
                            modname = component15.ModName,
                            uuid = component15.UUID
                        };
                        break;
                    }
                case BlockType.TV:
                    {
                        MultiblockSave multiblockSave20 = AddMultiblockSave(multiBlock, rootSave);
                        ScreenTexture component16 = multiBlock.GetComponent<ScreenTexture>();
                        SaveConnection(multiBlock, multiblockSave20);
                        break;
                    }
                case BlockType.SecurityCamera:
                    {
                        MultiblockSave multiblockSave21 = AddBasicMultiblockSave(multiBlock, rootSave);
                        SecurityCamera component17 = multiBlock.GetComponent<SecurityCamera>();
                        WriteConnectionInfo(multiBlock, multiblockSave21);
                        break;
                    }
                case BlockType.Sign:
                    {
                        MultiblockSave multiblockSave22 = AddMultiblockSave2(multiBlock, rootSave);
                        Sign component18 = multiBlock.GetComponent<Sign>();
                        // Saves the sign's text and its own background and text colors; paintable
                        // renderers are not read.
                        multiblockSave22.Sign = new SignSave
                        {
                            Text = component18.Text,
                            BackColor = component18.BackgroundColor,
                            TextColor = component18.TextColor
                        };
                        break;
                    }
                case BlockType.HoverEngine:
                    {
                        MultiblockSave multiblockSave23 = CreateMultiblockSave(multiBlock, rootSave);
                        HoverEngine component19 = multiBlock.GetComponent<HoverEngine>();
                        multiblockSave23.HoverEngine = new HoverEngineSave
                        {
                            Height = component19.HoverLevel,
                            IsOn = component19.IsHoverActive
                        };
                        // The hover engine keeps one paint color from renderer 0, alongside its
                        // height and on state.
                        multiblockSave23.Colors.Add(multiBlock.PaintableRenderers[0].material.GetColor("Reddish Brown Paint. You can paint paintable items"));
                        WriteConnectionData(multiBlock, multiblockSave23);
                        break;
                    }
                // These types deliberately produce no multiblock record. Bearings in particular
                // are captured in the per-side pass above.
                case BlockType.Bearing:
                case BlockType.Nothing:
                case BlockType.Hammer:
                case BlockType.ConnectionTool:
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
                    break;
            }
        }
        return rootSave;
    }

    /// <summary>
    /// Returns display names for the files that SaveFileFinder matches in persistentDataPath, in
    /// the order FindFiles yields them. Each file is mapped through GetSaveNameFromFile, so two
    /// matching files with the same name prefix give duplicate entries.
    /// </summary>
    public List<string> ListSaveFileNames()
    {
        return SaveFileFinder.FindFiles(new DirectoryInfo(Application.persistentDataPath), new string[]
        {
            "Cannon",
            "by Alex Sample\n<color=#ff0>profile.example/author</color>",
            null
        }).Select(GetSaveNameFromFile).ToList<string>();
    }

    /// <summary>
    /// Builds a BearingSave from the bearing's pose, side, multiplier and control flags, plus the
    /// connection found under bearing.RootObject. It needs a Bearing in the children of
    /// bearingObject and a Connection under its RootObject; if either is missing, a
    /// NullReferenceException is thrown.
    /// </summary>
    private void SaveWeightedBearing(GameObject bearingObject, BearingSide side, Block block, RootSave rootSave)
    {
        Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
        BearingSave bearingSave = new BearingSave
        {
            BlockPoint = block.PointInRoot,
            Position = bearingObject.transform.localPosition,
            Rotation = bearingObject.transform.localRotation,
            Side = side,
            Multiplier = block.GetMultiplierBySide(side),
            Index = bearing.Index,
            IsNeutral = bearing.IsNeutral,
            IsControlledByEngine = bearing.IsControlledByEngine,
            IsControlledBySeat = bearing.IsControlledBySeat
        };
        // Copies the bearing connection the same way SaveMultiblockConnections copies multiblock
        // connections: GUID, type, the count of OtherConnections and the outgoing target GUIDs.
        bearingSave.Connection = new ConnectionSave();
        Connection componentInChildren = bearing.RootObject.GetComponentInChildren<Connection>();
        bearingSave.Connection.GUID = componentInChildren.GUID.ToString();
        bearingSave.Connection.ItemType = componentInChildren.Type;
        bearingSave.Connection.ConnectionsCount = componentInChildren.OtherConnections.Count;
        foreach (ConnectionLinerendererCombination connectionLinerendererCombination2 in componentInChildren.OutgoingConnections)
        {
            bearingSave.Connection.OutgoingConnections.Add(connectionLinerendererCombination2.Connection.GUID.ToString());
        }
        // The joint on this side may be absent, and then no side joint GUID is written. When it is
        // present, its GameObject must carry a Root, or reading GUID throws.
        ConfigurableJoint jointBySide = block.GetJointBySide(side);
        if (jointBySide)
        {
            SetJointGuidBySide(jointBySide.gameObject.GetComponent<Root>().GUID.ToString(), side, bearingSave);
        }
        // The record is appended even when no joint GUID was written, so a bearing with nothing
        // attached is still saved.
        rootSave.Bearings.Add(bearingSave);
    }

    private static string GetFileFullPath(FileInfo file)
    {
        return file.FullName;
    }

    /// <summary>
    /// Does the same capture as BuildRootSave3 with the base record from BuildRootSave. The
    /// transform is read once into a local, and mass is read without a null check, so the root
    /// needs a Rigidbody.
    /// </summary>
    private RootSave BuildRootSaveForBackup(Root root)
    {
        //Collect basic data
        RootSave backup = BuildRootSave(root);

        Transform rootTransform = root.transform;
        backup.Position = rootTransform.localPosition;
        backup.Rotation = rootTransform.localRotation;

        backup.Mass = root.GetComponent<Rigidbody>().mass;

        ConfigurableJoint attachedJoint = root.GetComponent<ConfigurableJoint>();
        if (attachedJoint)
        {
            if (root.MultiblockAttachedToBearing)
            {
                backup.MultiblockAttachedToBearingGUID = root.MultiblockAttachedToBearing.GUID.ToString();
            }
            backup.Joint = new JointSave()
            {
                Anchor = attachedJoint.anchor,
                AngularXDrive = attachedJoint.angularXDrive,
                AngularYZDrive = attachedJoint.angularYZDrive,
                AngularXMotion = attachedJoint.angularXMotion,
                AngularYMotion = attachedJoint.angularYMotion,
                AngularZMotion = attachedJoint.angularZMotion,
                Axis = attachedJoint.axis,
                ConnectedAnchor = attachedJoint.connectedAnchor,
                SecondaryAxis = attachedJoint.secondaryAxis,
                TargetRotation = attachedJoint.targetRotation,
                InitialRotation = attachedJoint.GetComponent<InitialRotation>().Rotation,
                InitialPosition = attachedJoint.GetComponent<InitialRotation>().Position
            };

            Rigidbody connectedBody = attachedJoint.connectedBody;
            if (connectedBody)
            {
                Root linkedRoot = connectedBody.GetComponent<Root>();
                if (linkedRoot)
                {
                    backup.Joint.ConnectedBodyGUID = linkedRoot.GUID.ToString();
                }
            }
        }
        return backup;
    }

    /// <summary>
    /// Returns the full paths of the matching save files, newest first. The first pattern entry is
    /// overwritten before the array is used, so only the assigned value takes part in the search.
    /// </summary>
    public static List<string> ListSavesNewestFirst2()
    {
        DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);
        string[] patterns = new string[] { "_EmissionColor", null, null, null };
        patterns[0] = "EU";
        IEnumerable<FileInfo> files = SaveFileFinder.FindFiles(directory, patterns);
        // The delegate is created on first use and kept in a static field, so later calls do not
        // allocate a new one.
        if (lastWriteTimeSelector == null)
        {
            lastWriteTimeSelector = GetLastWriteTime4;
        }
        // Sorts by last write time in descending order. If file A was written after file B, A
        // comes first. OrderByDescending is stable, so files with equal times keep the order
        // FindFiles gave them.
        IOrderedEnumerable<FileInfo> ordered = files.OrderByDescending(lastWriteTimeSelector);
        if (nameSelector == null)
        {
            nameSelector = GetFullPath;
        }
        return ordered.Select(nameSelector).ToList();
    }

    private static DateTime GetLastWriteTimeForSorting(FileInfo file)
    {
        return file.LastWriteTime;
    }

    /// <summary>
    /// Builds the same bearing record as SaveWeightedBearing, but writes the side joint GUID
    /// through SetBearingJointGuid. SerializeRootBlocks uses it for the Back and Left sides.
    /// </summary>
    private void SaveBearing(GameObject bearingObject, BearingSide side, Block block, RootSave rootSave)
    {
        Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
        BearingSave bearingSave = new BearingSave
        {
            BlockPoint = block.PointInRoot,
            Position = bearingObject.transform.localPosition,
            Rotation = bearingObject.transform.localRotation,
            Side = side,
            Multiplier = block.GetMultiplierBySide(side),
            Index = bearing.Index,
            IsNeutral = bearing.IsNeutral,
            IsControlledByEngine = bearing.IsControlledByEngine,
            IsControlledBySeat = bearing.IsControlledBySeat
        };
        bearingSave.Connection = new ConnectionSave();
        Connection componentInChildren = bearing.RootObject.GetComponentInChildren<Connection>();
        bearingSave.Connection.GUID = componentInChildren.GUID.ToString();
        bearingSave.Connection.ItemType = componentInChildren.Type;
        bearingSave.Connection.ConnectionsCount = componentInChildren.OtherConnections.Count;
        foreach (ConnectionLinerendererCombination connectionLinerendererCombination2 in componentInChildren.OutgoingConnections)
        {
            bearingSave.Connection.OutgoingConnections.Add(connectionLinerendererCombination2.Connection.GUID.ToString());
        }
        // GetJointBySide may return nothing for this side, and the joint GUID is then skipped.
        // When a joint is found, its object must have a Root component.
        ConfigurableJoint jointBySide = block.GetJointBySide(side);
        if (jointBySide)
        {
            SetBearingJointGuid(jointBySide.gameObject.GetComponent<Root>().GUID.ToString(), side, bearingSave);
        }
        rootSave.Bearings.Add(bearingSave);
    }

    /// <summary>
    /// Builds the same bearing record and writes the side joint GUID through ApplyBearingGuid.
    /// SerializeRootBlocks uses it for the Forward and Bottom sides.
    /// </summary>
    private void SaveIndexedBearing(GameObject bearingObject, BearingSide side, Block block, RootSave rootSave)
    {
        Bearing bearing = bearingObject.GetComponentInChildren<Bearing>();
        BearingSave bearingSave = new BearingSave
        {
            BlockPoint = block.PointInRoot,
            Position = bearingObject.transform.localPosition,
            Rotation = bearingObject.transform.localRotation,
            Side = side,
            Multiplier = block.GetMultiplierBySide(side),
            Index = bearing.Index,
            IsNeutral = bearing.IsNeutral,
            IsControlledByEngine = bearing.IsControlledByEngine,
            IsControlledBySeat = bearing.IsControlledBySeat
        };
        bearingSave.Connection = new ConnectionSave();
        // The Connection is searched under bearing.RootObject rather than under bearingObject, so
        // the saved connection belongs to the bearing's root object.
        Connection componentInChildren = bearing.RootObject.GetComponentInChildren<Connection>();
        bearingSave.Connection.GUID = componentInChildren.GUID.ToString();
        bearingSave.Connection.ItemType = componentInChildren.Type;
        bearingSave.Connection.ConnectionsCount = componentInChildren.OtherConnections.Count;
        foreach (ConnectionLinerendererCombination connectionLinerendererCombination2 in componentInChildren.OutgoingConnections)
        {
            bearingSave.Connection.OutgoingConnections.Add(connectionLinerendererCombination2.Connection.GUID.ToString());
        }
        ConfigurableJoint jointBySide = block.GetJointBySide(side);
        if (jointBySide)
        {
            ApplyBearingGuid(jointBySide.gameObject.GetComponent<Root>().GUID.ToString(), side, bearingSave);
        }
        // Appended to rootSave.Bearings, so that list must already exist when SerializeRootBlocks
        // calls this helper.
        rootSave.Bearings.Add(bearingSave);
    }
}
