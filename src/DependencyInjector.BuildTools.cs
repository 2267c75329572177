/*
 * Wires build mode at startup: SetupBuildTools gives each BlockType a handler on BuildController,
 * connects the build UI buttons and popups to BuildController callbacks, then fills one
 * BlockRegistry with item entries. Handlers cover placement, wiring, hammer, paint, gravity and an
 * empty slot. The registry object is shared by the promo, shop, inventory and quick-access panels
 * and by ModLoader. One SlotAllocator links the inventory popup, both quick-access panels and
 * LevelSaver through its SlotChanged and SlotReleased events. Single instances such as
 * connectionRules, camerasManager and the gravity controller are handed to several holders, so
 * each holder refers to the same object. BuildController's GameObject is switched on only at the
 * very end, after all of this is assigned.
 */
#pragma warning disable

using System;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.Networking;
using System.Threading;
using UnityEngine.Audio;
using Debug = UnityEngine.Debug;
using System.Diagnostics;
using UnityEngine.Events;

using Random = UnityEngine.Random;

public partial class DependencyInjector : MonoBehaviour
{
    /// <summary>
    /// None of the serialized references used here is null-checked. The first unassigned one throws
    /// NullReferenceException, and every step after it is skipped, so a missing reference leaves
    /// the build tools partly wired.
    /// </summary>
    private void SetupBuildTools()
    {
        // The input manager receives the controller before any tool is registered on it.
        SmartInputManager.m_BuildController = BuildController;
        // The bearing is the only placeable part whose setup is built inline here. BearingPreview
        // is both the tool's PreviewObject and the ghost its PlacementPreview moves; that ghost is
        // aimed from the camera transform and limited to PreviewLayerMask.
        var bearingSetup = new ToolSetupInfo
        {
            Prefab = BearingPrefab,
            PreviewObject = BearingPreview,
            Placement = new PlacementPreview
            {
                aimTransform = Camera.transform,
                ghostObject = BearingPreview,
                placementLayerMask = PreviewLayerMask,
            },
        };
        // BuildController.SetupTool takes a BlockType and a handler object. The connection,
        // hammer, paint, gravity and Nothing handlers below are registered through this same
        // two-argument call.
        BuildController.SetupTool(BlockType.Bearing, bearingSetup);

        // WoodBlock, StoneBlock, GlassBlock and MetalBlock, and Cube further down, go through
        // AddDraggableControl. It takes a prefab and no preview object, unlike the three-argument
        // SetupTool calls that follow.
        AddDraggableControl(BlockType.WoodBlock, WoodBlockPrefab);
        AddDraggableControl(BlockType.StoneBlock, StoneBlockPrefab);
        AddDraggableControl(BlockType.GlassBlock, GlassPrefab);
        AddDraggableControl(BlockType.MetalBlock, MetalBlockPrefab);
        // Each SetupTool call here is this class's own helper taking BlockType, preview and
        // prefab, not BuildController.SetupTool. Preview objects can be shared between types:
        // DuckPreview serves Duck and DuckPond, and LogicPreview serves all six gates and Timer.
        // Editing a shared preview object therefore changes the ghost of every type that uses it.
        SetupTool(BlockType.Wheel, WheelPreview, WheelPrefab);
        SetupTool(BlockType.WheelBig, BigWheelPreview, BigWheelPrefab);
        SetupTool(BlockType.WheelMilitary, WheelBTRPreview, WheelBTRPrefab);
        SetupTool(BlockType.WheelPlane, WheelPlanePreview, WheelPlanePrefab);
        SetupTool(BlockType.WheelThin, WheelThinPreview, WheelThinPrefab);
        SetupTool(BlockType.Cannon, CannonPreview, CannonPrefab);
        SetupTool(BlockType.DriverSeat, SeatPreview, SeatPrefab);
        // Engine, Thruster, Sensor, Controller, Timer, Sign, SpeechBlock and HoverEngine also get
        // a setup button and popup on BuildController further down. A new configurable part needs
        // both its SetupTool call here and a button/popup block there.
        SetupTool(BlockType.Engine, EnginePreview, EnginePrefab);
        // Thruster is placed with the jet engine preview and prefab. Its registry entry uses
        // JetEngineIcon, and its popup is opened by SetupJetEngineClicked.
        SetupTool(BlockType.Thruster, JetEnginePreview, JetEnginePrefab);
        SetupTool(BlockType.Flank, FlankPreview, FlankPrefab);
        SetupTool(BlockType.Ladder, LadderPreview, LadderPrefab);
        SetupTool(BlockType.SmallPipeShort, PipeDirectPreview, PipeDirectPrefab);
        SetupTool(BlockType.SmallPipeBend, SmallPipeBendPreview, SmallPipeBendPrefab);
        SetupTool(BlockType.SmallPipeCorner, SmallPipeCornerPreview, SmallPipeCornerPrefab);
        SetupTool(BlockType.SmallPipeTee, SmallPipeTeePreview, SmallPipeTeePrefab);
        SetupTool(BlockType.Switch, SwitcherPreview, SwitcherPrefab);
        SetupTool(BlockType.PushButton, ButtonPreview, ButtonPrefab);
        SetupTool(BlockType.Sensor, SensorPreview, SensorPrefab);
        SetupTool(BlockType.Duck, DuckPreview, DuckPrefab);
        // Same preview object as Duck, but a different prefab is placed.
        SetupTool(BlockType.DuckPond, DuckPreview, DuckPondPrefab);
        // Cube sits among the paintable shapes but uses the draggable path. Edge, Inner and Corner
        // each go through SetupTool with their own preview.
        AddDraggableControl(BlockType.Cube, PaintableCubePrefab);
        SetupTool(BlockType.Edge, EdgePreview, PaintableEdgePrefab);
        SetupTool(BlockType.Inner, InnerPreview, PaintableInnerPrefab);
        SetupTool(BlockType.Corner, CornerPreview, PaintableCornerPrefab);
        SetupTool(BlockType.RailsLine, RailsLinePreview, RailsLinePrefab);
        SetupTool(BlockType.RailsCross, RailsCrossPreview, RailsCrossPrefab);
        SetupTool(BlockType.Controller, ControllerPreview, ControllerPrefab);
        SetupTool(BlockType.SciFiCab, SciFiCabPreview, SciFiCabPrefab);
        SetupTool(BlockType.VK1_A_Jet, Vk1AJetPreview, VK1JetPrefab);
        SetupTool(BlockType.SmallPipeCross, SmallPipeCrossPreview, SmallPipeCrossPrefab);
        SetupTool(BlockType.SmallPipeSixWay, SmallPipe6WaysPreview, SmallPipe6WaysPrefab);
        SetupTool(BlockType.StrutArcMetal, StrutArcPreview, StrutArcMetalPrefab);
        SetupTool(BlockType.StrutLineMetal, StrutLinePreview, StrutLineMetalPrefab);
        SetupTool(BlockType.Pixel, PixelPreview, PixelPrefab);
        SetupTool(BlockType.FlashLights, FlashLightsPreview, FlashLightsPrefab);
        // All six gate types place different prefabs behind the one LogicPreview ghost.
        SetupTool(BlockType.LogicAnd, LogicPreview, LogicAndPrefab);
        SetupTool(BlockType.LogicOr, LogicPreview, LogicOrPrefab);
        SetupTool(BlockType.LogicXor, LogicPreview, LogicXorPrefab);
        SetupTool(BlockType.LogicNand, LogicPreview, LogicNandPrefab);
        SetupTool(BlockType.LogicNor, LogicPreview, LogicNorPrefab);
        SetupTool(BlockType.LogicNxor, LogicPreview, LogicNxorPrefab);
        SetupTool(BlockType.SimpleModBlock, SimpleModBlockPreview, SimpleModBlockPrefab);
        SetupTool(BlockType.WheelModBlock, WheelModPreview, WheelModPrefab);
        // Timer reuses the gates' LogicPreview as its placement ghost.
        SetupTool(BlockType.Timer, LogicPreview, TimerPrefab);
        SetupTool(BlockType.StrobeLights, StrobeLightsPreview, StrobeLightsPrefab);
        SetupTool(BlockType.TV, TVPreview, TVPrefab);
        SetupTool(BlockType.Camera, CameraPreview, CameraPrefab);
        SetupTool(BlockType.Sign, SignPreview, SignPrefab);
        SetupTool(BlockType.SpeechBlock, SpeechBlockPreview, SpeechBlockPrefab);
        SetupTool(BlockType.Barrel, BarrelPreview, BarrelPrefab);
        SetupTool(BlockType.GlassCab1, GlassCab1Preview, GlassCab1Prefab);
        SetupTool(BlockType.GlassCab2, GlassCab2Preview, GlassCab2Prefab);
        SetupTool(BlockType.GlassCab3, GlassCab3Preview, GlassCab3Prefab);
        SetupTool(BlockType.HoverEngine, HoverEnginePreview, HoverEnginePrefab);
        SetupTool(BlockType.Beacon, BeaconPrevew, BeaconPrefab);

        // connectionRules is a field, not a local. The same instance becomes the wire connector's
        // Graph just below and BuildController.ItemsConnector later, so both refer to one
        // connection graph. LinePrefab is given to it and also used as the connector's
        // AuxiliaryObject.
        connectionRules = new ConnectionRules
        {
            LinePrefab = LinePrefab,
        };
        // The wire connector aims from the camera, draws the pending wire with
        // LineRendererPreview, and only hits colliders in ConnectionToolLayerMask. ConnectRoot is
        // the ConnectionTool object.
        var connectionSetup = new ConnectionScreenController
        {
            MainCamera = Camera,
            ConnectRoot = ConnectionTool,
            Screens = new WireConnector
            {
                WireLine = LineRendererPreview,
                AimTransform = Camera.transform,
                ConnectionMask = ConnectionToolLayerMask,
                AuxiliaryObject = LinePrefab,
                Graph = connectionRules,
                PlacementMarker = ToggleRotationButton.gameObject,
            },
        };
        // connectionSetup stays a local because its Screens property is needed again when the
        // rotation toggle button is wired.
        BuildController.SetupTool(BlockType.ConnectionTool, connectionSetup);
        // The Animator is fetched with GetComponent, which yields null if HammerTool has none. Hit
        // sounds play through BuildController's AudioSource, the one the paint guns and gravity
        // tool also use.
        var hammer = new InteractionController
        {
            AimTransform = Camera.transform,
            TargetObject = HammerTool,
            HitLayers = PreviewLayerMask,
            StateAnimator = HammerTool.GetComponent<Animator>(),
            SfxSource = BuildController.AudioSource,
            SfxClip = HammerHitSound,
        };
        // HammerTool must carry a HammerToolEventListener, otherwise the subscription on the next
        // line throws NullReferenceException. Each OnHit raised by that listener is forwarded to
        // this controller's ApplyHitForceRange8.
        var hammerListener = HammerTool.GetComponent<HammerToolEventListener>();
        hammerListener.OnHit += hammer.ApplyHitForceRange8;
        // The hit handler is already attached when BuildController takes over the hammer.
        BuildController.SetupTool(BlockType.Hammer, hammer);
        // Thirteen PaintGun instances follow, one per paint BlockType. They differ only in
        // paintColor, read from a GameConfig colour. They share the camera aim, the PaintTool
        // panel, PaintToolLayerMask, PaintSound and BuildController's AudioSource. A new paint
        // needs its own instance registered under its own BlockType here plus a registry entry
        // below.
        var whitePaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.LightBackgroundColor,
        };
        BuildController.SetupTool(BlockType.PaintWhite, whitePaint);
        var redPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.AlertColor,
        };
        // The BlockType name and the GameConfig colour name differ for most paints. The colour
        // actually applied is always the GameConfig value given to paintColor.
        BuildController.SetupTool(BlockType.PaintBrightRed, redPaint);
        var bluePaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.BrandBlueColor,
        };
        BuildController.SetupTool(BlockType.PaintBrightBlue, bluePaint);
        var darkAzurePaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.SkyBlueColor,
        };
        BuildController.SetupTool(BlockType.PaintDarkAzure, darkAzurePaint);
        var yellowishGreenPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.PaleGreenColor,
        };
        BuildController.SetupTool(BlockType.PaintYellowishGreen, yellowishGreenPaint);
        var brightGreenPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.ProgressGreenColor,
        };
        BuildController.SetupTool(BlockType.PaintBrightGreen, brightGreenPaint);
        var reddishBrownPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.BrownColor,
        };
        BuildController.SetupTool(BlockType.PaintReddishBrown, reddishBrownPaint);
        var brickYellowPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.SandColor,
        };
        BuildController.SetupTool(BlockType.PaintBrickYellow, brickYellowPaint);
        var blackPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.DarkGrayColor,
        };
        BuildController.SetupTool(BlockType.PaintBlack, blackPaint);
        var darkStoneGrayPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.SlateColor,
        };
        BuildController.SetupTool(BlockType.PaintDarkStoneGray, darkStoneGrayPaint);
        var brightYellowPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.AmberColor,
        };
        BuildController.SetupTool(BlockType.PaintBrightYellow, brightYellowPaint);
        var lightPurplePaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.RoseColor,
        };
        BuildController.SetupTool(BlockType.PaintLightPurple, lightPurplePaint);
        var oliveGreenPaint = new PaintGun
        {
            aimTransform = Camera.transform,
            infoPanel = PaintTool,
            paintLayers = PaintToolLayerMask,
            audioSource = BuildController.AudioSource,
            paintSound = PaintSound,
            paintColor = GameConfig.OliveColor,
        };
        BuildController.SetupTool(BlockType.PaintOliveGreen, oliveGreenPaint);
        // GravityToolControlObject is a field. The same PartChainController is BuildController's
        // GravityTool handler and, two lines down, GravityToolGUI.GravityToolControl. The GUI's
        // own GameObject is its activeIndicator, and CenterOfMassOfStoppedObjects is its pivot.
        GravityToolControlObject = new PartChainController
        {
            rayOrigin = Camera.transform,
            readyIndicator = GravityTool,
            raycastMask = GravityToolLayerMask,
            releaseClip = GravityOnSound,
            grabClip = GravityOffSound,
            audioPlayer = BuildController.AudioSource,
            activeIndicator = GravityToolGUI.gameObject,
            pivot = CenterOfMassOfStoppedObjects,
        };
        BuildController.SetupTool(BlockType.GravityTool, GravityToolControlObject);
        // Both the build controller and the GUI now hold this one instance, so a change made
        // through either is seen by the other.
        GravityToolGUI.GravityToolControl = GravityToolControlObject;

        // BlockType.Nothing receives a NullBlockPlacementHandler rather than being left
        // unregistered.
        var nothingHandler = new NullBlockPlacementHandler();
        BuildController.SetupTool(BlockType.Nothing, nothingHandler);

        // The listener targets connectionSetup.Screens, the WireConnector created above, so the
        // button acts on the registered connection tool and not on a copy.
        ToggleRotationButton.onClick.AddListener(connectionSetup.Screens.ToggleBearingMultiplier);

        // The same connectionRules already set as the connector's Graph.
        BuildController.ItemsConnector = connectionRules;
        BuildController.PreviewLayerMask = PreviewLayerMask;

        // Each setup block below follows one pattern. BuildController stores the button's
        // GameObject and, where present, its popup, then the button's onClick calls the matching
        // BuildController method. Engine, jet engine, sensor and controller use the
        // Setup...Clicked handlers; timer, sign, speech and hover engine use the Setup...AtAim
        // handlers.
        BuildController.EngineSetupButton = SetupEngineButton.gameObject;
        BuildController.EngineSetupPopup = EngineSetupPopup;
        SetupEngineButton.onClick.AddListener(BuildController.SetupEngineClicked);

        BuildController.jetEngineSetupButton = SetupJetEngineButton.gameObject;
        BuildController.jetEnginePopup = JetEngineSetupPopup;
        SetupJetEngineButton.onClick.AddListener(BuildController.SetupJetEngineClicked);

        // Entering a vehicle has a button but no popup.
        BuildController.EnterVehicleButton = EnterVehicleButton.gameObject;
        EnterVehicleButton.onClick.AddListener(BuildController.EnterVehicleClicked);

        // The switcher button also hands over its text component, and a click toggles the switch
        // under the aim.
        BuildController.ToggleSwitcherButton = ToggleSwitcherButton.gameObject;
        BuildController.ToggleSwitcherButtonText = ToggleSwitcherButtonText;
        ToggleSwitcherButton.onClick.AddListener(BuildController.ToggleSwitcherAtAim);

        // PushButtonButton is passed as the component itself. No GameObject is extracted and no
        // onClick listener is added here.
        BuildController.PushButtonButton = PushButtonButton;

        BuildController.SensorSetupButton = SetupSensorButton.gameObject;
        BuildController.SensorSetupPopup = SensorSetupPopup;
        SetupSensorButton.onClick.AddListener(BuildController.SetupSensorClicked);

        BuildController.ControllerSetupButton = SetupControllerButton.gameObject;
        BuildController.ControllerSetupPopup = ControllerSetupPopup;
        SetupControllerButton.onClick.AddListener(BuildController.SetupControllerClicked);

        BuildController.TimerSetupButton = SetupTimerButton.gameObject;
        BuildController.TimerSetupPopup = TimerSetupPopup;
        SetupTimerButton.onClick.AddListener(BuildController.SetupTimerAtAim);

        BuildController.SignSetupButton = SetupSignButton.gameObject;
        BuildController.SignSetupPopup = SignSetupPopup;
        SetupSignButton.onClick.AddListener(BuildController.SetupSignAtAim);

        BuildController.SpeechSetupButton = SetupSpeechButton.gameObject;
        BuildController.SpeechSetupPopup = SpeechSetupPopup;
        SetupSpeechButton.onClick.AddListener(BuildController.SetupSpeechBlockAtAim);

        BuildController.HoverEngineSetupButton = SetupHoverEngineButton.gameObject;
        BuildController.HoverEngineSetupPopup = HoverEngineSetupPopup;
        SetupHoverEngineButton.onClick.AddListener(BuildController.SetupHoverEngineAtAim);

        // The vehicle camera controller switches between on-foot and vehicle objects. The
        // first-person controller's GameObject is its AerialCamera, and CharacterUI, CarCamera,
        // CarUI and the car's GameObject are the rest.
        camerasManager = new VehicleCameraController
        {
            AerialCamera = FirstPersonController.gameObject,
            CharacterObject = CharacterUI,
            FollowCameraObject = CarCamera,
            CarUIObject = CarUI,
            CarObject = CarController.gameObject
        };

        // BuildController and CarController receive the same camerasManager, which LevelSaver also
        // gets at the end as PartSelector. BuildController additionally gets the CarController
        // itself.
        BuildController.CamerasManager = camerasManager;
        BuildController.CarController = CarController;
        CarController.CamerasManager = camerasManager;

        // One BlockRegistry is shared by every consumer below. PromoPanel and ShopPopup receive it
        // before any AddBlock28 call, so at that moment it holds no entries and fills in as this
        // method continues.
        var registry = new BlockRegistry();
        PromoPanel.Inventory = registry;
        ShopPopup.Inventory = registry;

        // Every built-in entry builds ResourcePath as "Items/" plus the icon object's name at run
        // time, so renaming an icon asset changes the path for that item. Example: an icon object
        // named X gives "Items/X". Category carries the item's help text, Description a credit
        // line with a rich-text colour tag, and Tooltip a link.
        var hammerItem = new BlockData
        {
            ResourcePath = "Items/" + HammerIcon.name,
            Kind = BlockType.Hammer,
            Label = "Hammer",
            Category = "Use hammer to hit objects",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample",
        };
        // hammerItem, connectionItem and gravityItem are kept in locals because
        // ModLoader.LoadTools receives these same objects after they are already in the registry.
        registry.AddBlock28(hammerItem);
        var connectionItem = new BlockData
        {
            ResourcePath = "Items/" + ConnectionToolIcon.name,
            Kind = BlockType.ConnectionTool,
            Label = "Connection Tool",
            Category = "Is used to connect functional parts together, for example, you can connect the Engine to the Bearing, the Driver Seat to Engine and Bearings",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        };
        registry.AddBlock28(connectionItem);

        // No Description or Tooltip is set, so this entry keeps BlockData's defaults for them. The
        // duck, wood, stone and glass block, pixel, gate and Timer entries do the same.
        var gravityItem = new BlockData
        {
            ResourcePath = "Items/" + GravityIcon.name,
            Kind = BlockType.GravityTool,
            Label = "Physics Switcher",
            Category = "Turn On and Off the physics of the object. You can move and rotate any object with this tool.",
        };
        registry.AddBlock28(gravityItem);

        // Each built-in entry's Kind matches a BlockType given a handler earlier in this method.
        // Cannon, the struts, FlashLights, TV, Camera, Sign, SpeechBlock, Barrel, the glass cabs,
        // HoverEngine, Beacon, SciFiCab, VK1_A_Jet and StrobeLights get entries only through the
        // catalog checks at the end. SimpleModBlock and WheelModBlock get none in this method.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + GasEngineIcon.name,
            Kind = BlockType.Engine,
            Label = "Gas Engine",
            Category = "Engine that works on a gas fuel",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + DriverSeatIcon.name,
            Kind = BlockType.DriverSeat,
            Label = "Driver Seat",
            Category = "Is used to control the vehicle",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + BearingIcon.name,
            Kind = BlockType.Bearing,
            Label = "Bearing",
            Category = "Bearing is used to connect rotating parts",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + JetEngineIcon.name,
            Kind = BlockType.Thruster,
            Label = "Thruster",
            Category = "Wonna fly?",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        // Category is set to string.Empty rather than left unset, so this entry and the others
        // written the same way carry an empty string instead of BlockData's default.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SwitcherIcon.name,
            Kind = BlockType.Switch,
            Label = "Switch",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + ButtonIcon.name,
            Kind = BlockType.PushButton,
            Label = "Button",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SensorIcon.name,
            Kind = BlockType.Sensor,
            Label = "Sensor",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + ControllerIcon.name,
            Kind = BlockType.Controller,
            Label = "Rotation Controller",
            Category = "Controls rotation of bearings. Connect it to bearing and button",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LadderIcon.name,
            Kind = BlockType.Ladder,
            Label = "Ladder",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + FlankIcon.name,
            Kind = BlockType.Flank,
            Label = "Flank",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + RailsLineIcon.name,
            Kind = BlockType.RailsLine,
            Label = "Rails Line",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + RailsCrossIcon.name,
            Kind = BlockType.RailsCross,
            Label = "Rails Cross",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        // Wheel uses Wheel2Icon while Big Wheel uses WheelIcon. The icon object's name, not the
        // variable, decides the resource path.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + Wheel2Icon.name,
            Kind = BlockType.Wheel,
            Label = "Wheel",
            Category = "Wheel",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + WheelIcon.name,
            Kind = BlockType.WheelBig,
            Label = "Big Wheel",
            Category = "Big Wheel",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + WheelBTRIcon.name,
            Kind = BlockType.WheelMilitary,
            Label = "Wheel BTR",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + WheelThinIcon.name,
            Kind = BlockType.WheelThin,
            Label = "Wheel Thin",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + WheelPlaneIcon.name,
            Kind = BlockType.WheelPlane,
            Label = "Wheel Plane",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PipeDirectIcon.name,
            Kind = BlockType.SmallPipeShort,
            Label = "Small Pipe Short",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SmallPipeBendIcon.name,
            Kind = BlockType.SmallPipeBend,
            Label = "Small Pipe Bend",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SmallPipeCornerIcon.name,
            Kind = BlockType.SmallPipeCorner,
            Label = "Small Pipe Corner",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SmallPipeTeeIcon.name,
            Kind = BlockType.SmallPipeTee,
            Label = "Small Pipe Tee",
            Category = string.Empty,
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        // The four-way and six-way pipes reuse their Label as Category.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SmallPipeCrossIcon.name,
            Kind = BlockType.SmallPipeCross,
            Label = "Small Pipe Four Way",
            Category = "Small Pipe Four Way",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + SmallPipe6WaysIcon.name,
            Kind = BlockType.SmallPipeSixWay,
            Label = "Small Pipe Six Way",
            Category = "Small Pipe Six Way",
            Description = "by Jordan Sample\n<color=#ff0>portfolio.example/jordansample</color>",
            Tooltip = "https://portfolio.example/jordansample"
        });
        // Both duck entries share the Category "Rubber Duck" and set no Description or Tooltip.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + DuckIcon.name,
            Kind = BlockType.Duck,
            Label = "Duck",
            Category = "Rubber Duck"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + DuckPondIcon.name,
            Kind = BlockType.DuckPond,
            Label = "Duck Pond",
            Category = "Rubber Duck"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + WoodBlockIcon.name,
            Kind = BlockType.WoodBlock,
            Label = "Wooden Block",
            Category = "Block made of wood"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + StoneBlockIcon.name,
            Kind = BlockType.StoneBlock,
            Label = "Stone Block",
            Category = "Block made of rock"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + GlassIcon.name,
            Kind = BlockType.GlassBlock,
            Label = "Glass Block",
            Category = "Block made of glass"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + MetalBlockIcon.name,
            Kind = BlockType.MetalBlock,
            Label = "Metal Block",
            Category = string.Empty,
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        // Cube, Inner, Edge and Corner share the Category "Paintable", matching the shapes the
        // paint guns above are meant for.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintableCubeIcon.name,
            Kind = BlockType.Cube,
            Label = "Cube",
            Category = "Paintable",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintableInnerIcon.name,
            Kind = BlockType.Inner,
            Label = "Inner",
            Category = "Paintable",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintableEdgeIcon.name,
            Kind = BlockType.Edge,
            Label = "Edge",
            Category = "Paintable",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintableCornerIcon.name,
            Kind = BlockType.Corner,
            Label = "Corner",
            Category = "Paintable",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });
        // Each paint entry's Kind matches one of the thirteen PaintGun handlers. The colour word
        // in Label follows the BlockType name, while the applied colour is the GameConfig value on
        // that handler.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintWhiteIcon.name,
            Kind = BlockType.PaintWhite,
            Label = "White Paint",
            Category = "White Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintRedIcon.name,
            Kind = BlockType.PaintBrightRed,
            Label = "Red Paint",
            Category = "Red Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintBrightBlueIcon.name,
            Kind = BlockType.PaintBrightBlue,
            Label = "Blue Paint",
            Category = "Blue Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintDarkAzureIcon.name,
            Kind = BlockType.PaintDarkAzure,
            Label = "Dark Azure Paint",
            Category = "Dark Azure Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintYellowishGreenIcon.name,
            Kind = BlockType.PaintYellowishGreen,
            Label = "Yellowish Green Paint",
            Category = "Yellowish Green Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintBrightGreenIcon.name,
            Kind = BlockType.PaintBrightGreen,
            Label = "Bright Green Paint",
            Category = "Bright Green Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintReddishBrownIcon.name,
            Kind = BlockType.PaintReddishBrown,
            Label = "Reddish Brown Paint",
            Category = "Reddish Brown Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintBrickYellowIcon.name,
            Kind = BlockType.PaintBrickYellow,
            Label = "Brick Yellow Paint",
            Category = "Brick Yellow Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintBlackIcon.name,
            Kind = BlockType.PaintBlack,
            Label = "Black Paint",
            Category = "Black Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintDarkStoneGrayIcon.name,
            Kind = BlockType.PaintDarkStoneGray,
            Label = "Dark Stone Gray Paint",
            Category = "Dark Stone Gray Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintBrightYellowIcon.name,
            Kind = BlockType.PaintBrightYellow,
            Label = "Bright Yellow Paint",
            Category = "Bright Yellow Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintLightPurpleIcon.name,
            Kind = BlockType.PaintLightPurple,
            Label = "Light Purple Paint",
            Category = "Light Purple Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PaintOliveGreenIcon.name,
            Kind = BlockType.PaintOliveGreen,
            Label = "Olive Green Paint",
            Category = "Olive Green Paint. You can paint paintable items",
            Description = "by Casey Example\n<color=#ff0>profile.example/caseyexample</color>",
            Tooltip = "https://profile.example/caseyexample"
        });

        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + PixelIcon.name,
            Kind = BlockType.Pixel,
            Label = "Pixel",
            Category = "Can be On or Off"
        });
        // For the gates, Category holds a plain-text truth table with inputs A and B and output Y,
        // one row per input pair in the order 00, 10, 01, 11. For AND, only the row A=1, B=1 gives
        // Y=1.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicAndIcon.name,
            Kind = BlockType.LogicAnd,
            Label = "AND gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 0 \n" +
                       " 1 | 0 | 0 \n" +
                       " 0 | 1 | 0 \n" +
                       " 1 | 1 | 1 \n",
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicOrIcon.name,
            Kind = BlockType.LogicOr,
            Label = "OR gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 0 \n" +
                       " 1 | 0 | 1 \n" +
                       " 0 | 1 | 1 \n" +
                       " 1 | 1 | 1 \n",
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicXorIcon.name,
            Kind = BlockType.LogicXor,
            Label = "XOR gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 0 \n" +
                       " 1 | 0 | 1 \n" +
                       " 0 | 1 | 1 \n" +
                       " 1 | 1 | 0 \n",
        });

        // The NAND, NOR and NXOR tables are the AND, OR and XOR Y columns inverted. For example,
        // AND gives 0,0,0,1 and NAND gives 1,1,1,0 over the same four rows.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicNandIcon.name,
            Kind = BlockType.LogicNand,
            Label = "NAND gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 1 \n" +
                       " 1 | 0 | 1 \n" +
                       " 0 | 1 | 1 \n" +
                       " 1 | 1 | 0 \n",
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicNorIcon.name,
            Kind = BlockType.LogicNor,
            Label = "NOR gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 1 \n" +
                       " 1 | 0 | 0 \n" +
                       " 0 | 1 | 0 \n" +
                       " 1 | 1 | 0 \n",
        });
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + LogicNxorIcon.name,
            Kind = BlockType.LogicNxor,
            Label = "NXOR gate",
            Category = " A | B | Y\n" +
                       "-------------\n" +
                       " 0 | 0 | 1 \n" +
                       " 1 | 0 | 0 \n" +
                       " 0 | 1 | 0 \n" +
                       " 1 | 1 | 1 \n",
        });

        // Timer has an empty Category and no credit fields, and its placement ghost is the shared
        // LogicPreview.
        registry.AddBlock28(new BlockData
        {
            ResourcePath = "Items/" + TimerIcon.name,
            Kind = BlockType.Timer,
            Label = "Timer",
            Category = string.Empty,
        });

        // Mods are loaded into the registry only when both BuildBattleManager.Instance and
        // MultiplayerManager.Instance test false. Mod entries are added after every built-in entry
        // and before any catalog item.
        if (!BuildBattleManager.Instance && !MultiplayerManager.Instance)
        {
            ModLoader.LoadMods(registry);
        }
        // LoadTools runs in every mode, battle and multiplayer included. It receives this
        // component, the default connection, hammer and gravity tool objects with their parents,
        // and the three registry entries created above for them.
        ModLoader.LoadTools(this, DefaultConnectionTool, ConnectionToolParent, connectionItem, DefaultHammerTool, HammerToolParent, hammerItem, DefaultGravityTool, GravityToolParent, gravityItem);

        // Each catalog key is checked with IsFirstOptionOn, and when it is on, the entry returned
        // by PickItemInfo for that key is added. An item whose option is off gets no registry
        // entry, although its placement handler was still registered above.
        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("strut-arc-metal"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("strut-arc-metal"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("strut-line-metal"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("strut-line-metal"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("cannon"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("cannon"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("flashlights"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("flashlights"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("securitycamera"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("securitycamera"));
        }
        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("tv"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("tv"));

        }
        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("sign"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("sign"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("barrel"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("barrel"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("hover"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("hover"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("sci-fi-cab"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("sci-fi-cab"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("vk1-a-jet"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("vk1-a-jet"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("strobe-lights"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("strobe-lights"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("speech-block"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("speech-block"));
        }

        // One bundle key gates three entries, each picked by its own key, so the three glass cabs
        // are added together or not at all.
        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("glasscab-bundle"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab1"));
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab2"));
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("glasscab3"));
        }

        if (ItemCatalog.SharedCatalog.IsFirstOptionOn("beacon"))
        {
            registry.AddBlock28(ItemCatalog.SharedCatalog.PickItemInfo("beacon"));
        }

        // This single SlotAllocator is shared by the inventory popup, both quick-access panels and
        // LevelSaver. Its five slot values are passed in this order.
        var quickAccess = new SlotAllocator
        {
            Slots = new[] {31, 0, 1, 2, 5},
        };
        InventoryPopup.Inventory = registry;
        InventoryPopup.QuickAccess = quickAccess;
        // InventoryPopup.Init runs before either quick-access panel subscribes to SlotChanged or
        // SlotReleased, so slot events raised during it reach neither panel's handlers.
        InventoryPopup.Init();
        QuickAccessInventoryPanel.Inventory = registry;
        QuickAccessInventoryPanel.QuickAccess = quickAccess;
        // QuickAccessInventoryPanel subscribes before its own Init. QuickAccessPanel subscribes
        // only after that Init, so events raised during QuickAccessInventoryPanel.Init reach only
        // the first panel.
        quickAccess.SlotChanged += QuickAccessInventoryPanel.OnItemAdded;
        quickAccess.SlotReleased += QuickAccessInventoryPanel.OnItemRemoved;
        QuickAccessInventoryPanel.Init();

        QuickAccessPanel.Inventory = registry;
        QuickAccessPanel.QuickAccess = quickAccess;
        // Of the two quick-access panels, only this one is given BuildController.
        QuickAccessPanel.BuildController = BuildController;
        quickAccess.SlotChanged += QuickAccessPanel.OnItemAdded;
        quickAccess.SlotReleased += QuickAccessPanel.OnItemRemoved;
        QuickAccessPanel.Init();
        // Each crouch change on the first-person controller calls this class's UpdateCrouchIcon.
        FirstPersonController.OnCrouchedChanged += UpdateCrouchIcon;
        // LevelSaver is reached through its Instance. The map name is SceneLoader.CurrentWorld
        // formatted with the "g" specifier, the player transform comes from the first-person
        // controller, and DynamicParent serves as the container.
        LevelSaver.Instance.MapName = SceneLoader.CurrentWorld.ToString("g");
        LevelSaver.Instance.PlayerTransform = FirstPersonController.transform;
        LevelSaver.Instance.ContainerTransform = DynamicParent;
        LevelSaver.Instance.QuickAccess = quickAccess;
        // PartSelector is the same VehicleCameraController held by BuildController and
        // CarController.
        LevelSaver.Instance.PartSelector = camerasManager;
        // Activated last, after every tool, button, registry entry and panel is assigned. If its
        // GameObject was inactive, Unity runs its Awake and OnEnable during this call, so they see
        // the fully wired fields.
        BuildController.gameObject.SetActive(true);
    }
}
