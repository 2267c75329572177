/*
 * The other half of the partial class holds references set in the Unity inspector: previews, block
 * prefabs, UI buttons, popups, icons, tools and sounds. Start loads the current level when there
 * is one. Otherwise, outside multiplayer, it enables the first-person controller. Build tools are
 * set up in Awake when there is no MultiplayerManager, or when the local player is created. The
 * remaining helpers queue restore work and copy saved state onto components for the restore code
 * in RestoreRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartFPController;
using UnityEngine;
using UnityEngine.UI;

public partial class DependencyInjector : MonoBehaviour
{
    [Header("Previews")]
    public GameObject BlockPreview;

    public GameObject EnginePreview;

    public GameObject SeatPreview;

    public GameObject WheelPreview;

    public GameObject BearingPreview;

    public GameObject BigWheelPreview;

    public GameObject JetEnginePreview;

    public GameObject PipeDirectPreview;

    public GameObject SmallPipeBendPreview;

    public GameObject SmallPipeCornerPreview;

    public GameObject SmallPipeTeePreview;

    public GameObject SwitcherPreview;

    public GameObject ButtonPreview;

    public GameObject DuckPreview;

    public GameObject SensorPreview;

    public GameObject FlankPreview;

    public GameObject ControllerPreview;

    public GameObject LadderPreview;

    public GameObject CannonPreview;

    public GameObject WheelBTRPreview;

    public GameObject WheelThinPreview;

    public GameObject RailsLinePreview;

    public GameObject RailsCrossPreview;

    public GameObject InnerPreview;

    public GameObject EdgePreview;

    public GameObject CornerPreview;
    public GameObject WheelPlanePreview;
    public GameObject SciFiCabPreview;

    public GameObject Vk1AJetPreview;

    public GameObject SmallPipeCrossPreview;

    public GameObject SmallPipe6WaysPreview;

    public GameObject StrutArcPreview;



    public GameObject StrutLinePreview;

    public GameObject PixelPreview;

    public GameObject FlashLightsPreview;

    public GameObject LogicPreview;

    public GameObject SimpleModBlockPreview;

    public GameObject WheelModPreview;
    public GameObject StrobeLightsPreview;

    /// <summary>
    /// SetupDraggableTool uses NoDragPreview for placement, DragPreview once a block is placed, and
    /// DragArrow as the mirror proxy.
    /// </summary>
    public GameObject DragPreview;

    public GameObject NoDragPreview;

    public GameObject DragArrow;

    public GameObject TVPreview;
    public GameObject CameraPreview;

    public GameObject SignPreview;
    public GameObject SpeechBlockPreview;

    public GameObject BarrelPreview;

    public GameObject GlassCab1Preview;

    public GameObject GlassCab2Preview;

    public GameObject GlassCab3Preview;

    public GameObject HoverEnginePreview;

    public GameObject BeaconPrevew;

    /// <summary>
    /// RestoreRoot instantiates one of these for each saved block type. BearingPrefab is created
    /// under a block for each saved bearing.
    /// </summary>
    [Header("Prefabs")]
    public GameObject WoodBlockPrefab;

    public GameObject StoneBlockPrefab;

    public GameObject EnginePrefab;

    public GameObject SeatPrefab;

    public GameObject WheelPrefab;

    public GameObject BearingPrefab;

    public GameObject BigWheelPrefab;

    public GameObject GlassPrefab;

    public GameObject JetEnginePrefab;

    public GameObject PipeDirectPrefab;
    public GameObject SmallPipeBendPrefab;
    public GameObject SmallPipeCornerPrefab;
    public GameObject SmallPipeTeePrefab;

    public GameObject SwitcherPrefab;
    public GameObject ButtonPrefab;
    public GameObject DuckPrefab;

    public GameObject SensorPrefab;

    public GameObject FlankPrefab;

    public GameObject MetalBlockPrefab;

    public GameObject LadderPrefab;
    public GameObject CannonPrefab;

    public GameObject WheelBTRPrefab;

    public GameObject WheelThinPrefab;
    public GameObject RailsLinePrefab;
    public GameObject RailsCrossPrefab;     
    public GameObject PaintableCubePrefab;
    public GameObject PaintableEdgePrefab;
    public GameObject PaintableCornerPrefab;      
    public GameObject PaintableInnerPrefab;       
    public GameObject ControllerPrefab;
    public GameObject DuckPondPrefab;
    public GameObject WheelPlanePrefab;
    public GameObject SciFiCabPrefab;

    public GameObject VK1JetPrefab;

    public GameObject SmallPipeCrossPrefab;

    public GameObject SmallPipe6WaysPrefab;

    public GameObject StrutArcMetalPrefab;

    public GameObject StrutLineMetalPrefab;

    public GameObject PixelPrefab;

    public GameObject FlashLightsPrefab;

    public GameObject LogicAndPrefab;

    public GameObject LogicOrPrefab;
    public GameObject LogicXorPrefab;
    public GameObject LogicNandPrefab;
    public GameObject LogicNorPrefab;
    public GameObject LogicNxorPrefab;
    public GameObject SimpleModBlockPrefab;

    public GameObject WheelModPrefab;
    public GameObject TimerPrefab;
    public GameObject StrobeLightsPrefab;

    public GameObject TVPrefab;
    public GameObject CameraPrefab;

    public GameObject SignPrefab;
    public GameObject SpeechBlockPrefab;

    public GameObject BarrelPrefab;

    public GameObject GlassCab1Prefab;

    public GameObject GlassCab2Prefab;

    public GameObject GlassCab3Prefab;

    public GameObject HoverEnginePrefab;

    public GameObject BeaconPrefab;

    [Header("Smart Input Manager")]
    public SmartInputManager SmartInputManager;

    [Header("BuildController")]
    public BuildController BuildController;

    [Header("Camera")]
    public Camera Camera;

    [Header("Connection Tool")]
    public GameObject ConnectionTool;

    public LayerMask PreviewLayerMask;

    public LineRenderer LineRendererPreview;

    public LayerMask ConnectionToolLayerMask;

    public LayerMask PaintToolLayerMask;

    public LayerMask GravityToolLayerMask;

    public GameObject LinePrefab;

    [Header("Buttons")]
    public Button ToggleRotationButton;

    public Button SetupEngineButton;
    public Button SetupJetEngineButton;

    public Button EnterVehicleButton;

    public Button ToggleSwitcherButton;
    public Text ToggleSwitcherButtonText;

    public GameObject PushButtonButton;

    public Button SetupSensorButton;

    public Button SetupControllerButton;
    public Button SetupTimerButton;

    public Button SetupSignButton;
    public Button SetupSpeechButton;
    public Button SetupHoverEngineButton;

    [Header("Popups")]
    public EngineSetupPopup EngineSetupPopup;
    public JetEngineSetupPopup JetEngineSetupPopup;

    public SensorSetupPopup SensorSetupPopup;

    public ControllerSetupPopup ControllerSetupPopup;
    public TimerSetupPopup TimerSetupPopup;

    public SignSetupPopup SignSetupPopup;
    public SpeechSetupPopup SpeechSetupPopup;
    public HoverEngineSetupPopup HoverEngineSetupPopup;

    [Header("Car Mode")]
    public GameObject CarCamera;

    public CarController CarController;

    [Header("UIs")]
    public GameObject CarUI;

    public GameObject CharacterUI;

    public GravityToolGUI GravityToolGUI;

    [Header("Icons")]
    public Sprite WoodBlockIcon;
    public Sprite StoneBlockIcon;

    public Sprite BearingIcon;

    public Sprite WheelIcon;

    public Sprite GasEngineIcon;

    public Sprite DriverSeatIcon;

    public Sprite ConnectionToolIcon;

    public Sprite HammerIcon;

    public Sprite Wheel2Icon;

    public Sprite GlassIcon;

    public Sprite WoodCornerBlockIcon;

    public Sprite GlassCornerBlockIcon;

    public Sprite StoneCornerBlockIcon;

    public Sprite JetEngineIcon;

    public Sprite PipeDirectIcon;
    public Sprite SmallPipeBendIcon;
    public Sprite SmallPipeCornerIcon;
    public Sprite SmallPipeTeeIcon;

    public Sprite SwitcherIcon;
    public Sprite ButtonIcon;
    public Sprite DuckIcon;
    public Sprite DuckPondIcon;
    public Sprite SensorIcon;
    public Sprite WoodRealCornerBlockIcon;
    public Sprite FlankIcon;
    public Sprite ControllerIcon;

    public Sprite MetalBlockIcon;

    public Sprite MetalEdgeIcon;

    public Sprite KhakiBlockIcon;

    public Sprite Wood2BlockIcon;

    public Sprite CarbonBlockIcon;

    public Sprite RubberBlockIcon;

    public Sprite RedMetalBlockIcon;

    public Sprite LadderIcon;
    public Sprite WheelBTRIcon;

    public Sprite WheelThinIcon;

    public Sprite WheelPlaneIcon;
    public Sprite RailsLineIcon;

    public Sprite RailsCrossIcon;

    public Sprite PaintWhiteIcon;
    public Sprite PaintRedIcon;
    public Sprite PaintBrightBlueIcon;
    public Sprite PaintDarkAzureIcon;
    public Sprite PaintYellowishGreenIcon;
    public Sprite PaintBrightGreenIcon;
    public Sprite PaintReddishBrownIcon;
    public Sprite PaintBrickYellowIcon;
    public Sprite PaintBlackIcon;
    public Sprite PaintDarkStoneGrayIcon;
    public Sprite PaintBrightYellowIcon;
    public Sprite PaintLightPurpleIcon;
    public Sprite PaintOliveGreenIcon;

    public Sprite PaintableCubeIcon;

    public Sprite PaintableEdgeIcon;

    public Sprite PaintableInnerIcon;

    public Sprite PaintableCornerIcon;

    public Sprite SciFiCabIcon;

    public Sprite VK1JetIcon;

    public Sprite SmallPipeCrossIcon;

    public Sprite SmallPipe6WaysIcon;

    public Sprite GravityIcon;

    public Sprite PixelIcon;

    public Sprite LogicAndIcon;

    public Sprite LogicOrIcon;

    public Sprite LogicXorIcon;

    public Sprite LogicNandIcon;

    public Sprite LogicNorIcon;

    public Sprite LogicNxorIcon;

    public Sprite TimerIcon;
    public Sprite StrobeLightsIcon;

    public Sprite TVIcon;
    public Sprite CameraIcon;

    public Sprite SignIcon;

    public Sprite BarrelIcon;

    public Sprite GlassCab1Icon;
    public Sprite GlassCab2Icon;
    public Sprite GlassCab3Icon;

    public Sprite HoverEngineIcon;

    public Sprite BeaconIcon;

    [Header("Inventory")]
    public InventoryPopup InventoryPopup;
    public QuickAccessInventoryPanel QuickAccessInventoryPanel;

    public QuickAccessPanel QuickAccessPanel;

    public PromoPanel PromoPanel;

    public ShopPopup ShopPopup;

    [Header("Crouch Button")]
    public TouchControlsKit.TCKButton CrouchButton;

    public Sprite CrouchDownIcon;
    public Sprite CrouchUpIcon;

    public FirstPersonController FirstPersonController;

    public GameObject HammerTool;

    public GameObject PaintTool;

    public GameObject GravityTool;

    public PartChainController GravityToolControlObject;

    public Transform CenterOfMassOfStoppedObjects;

    [Header("Sounds")]
    public AudioClip HammerHitSound;

    public AudioClip PaintSound;

    public AudioClip GravityOnSound;

    public AudioClip GravityOffSound;

    public Transform DynamicParent;

    public GameObject LoadingPanel;

    [Header("Mods")]
    public GameObject DefaultConnectionTool;

    public Transform ConnectionToolParent;

    public GameObject DefaultHammerTool;

    public Transform HammerToolParent;

    public GameObject DefaultGravityTool;

    public Transform GravityToolParent;

    private ConnectionRules connectionRules;

    private VehicleCameraController camerasManager;

    /// <summary>
    /// Wraps LoadLevelRoutine so Start can pass it to StartCoroutine.
    /// </summary>
    private IEnumerator LoadLevel()
    {
        return LoadLevelRoutine();
    }

    /// <summary>
    /// With a MultiplayerManager present, tool setup waits for the OnLocalPlayerCreated event
    /// instead.
    /// </summary>
    void Awake()
    {
        if (!MultiplayerManager.Instance)
        {
            SetupBuildTools();
        }
    }

    public void Start()
    {
        // The loading panel is shown before the load coroutine starts. The first-person controller
        // is enabled only when there is no level to load and no MultiplayerManager.
        if (LevelSaver.Instance.CurrentLevel != null)
        {
            LoadingPanel.SetActive(true);

            StartCoroutine(LoadLevel());
        }
        else if (!MultiplayerManager.Instance)
        {

            FirstPersonController.enabled = true;
        }

        // This listener is registered in every case, including single player.
        EventBus.AddListener("OnLocalPlayerCreated", OnLocalPlayerCreated);
    }

    /// <summary>
    /// Sets the base, normal and pressed sprites together so the button shows the same icon whether
    /// or not it is held. While crouching it shows CrouchUpIcon.
    /// </summary>
    private void UpdateCrouchIcon(bool isCrouching)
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
    /// The event must carry a BuildEventArgs; any other type makes args null and the next line
    /// throws. The camera, build controller and tool fields are replaced by the local player's
    /// objects before SetupBuildTools runs, so the tools bind to that player.
    /// </summary>
    private void OnLocalPlayerCreated(EventArgs eventArgs)
    {
        BuildEventArgs args = eventArgs as BuildEventArgs;

        Camera = args.Origin.GetComponent<Camera>();
        BuildController = args.Controller;
        HammerTool = args.HeaderObject;
        PaintTool = args.FooterObject;
        ConnectionTool = args.BodyObject;
        GravityTool = args.ButtonObject;

        SetupBuildTools();
    }

    private void SetupDraggableTool(BlockType blockType, GameObject prefab)
    {
        Debug.Log("[Singleton] Instance '" + blockType);

        // The placer aims from the camera and tests against PreviewLayerMask. Placed blocks come
        // from the given prefab, with sound played through the build controller's AudioSource.
        BlockPlacementController tool = new BlockPlacementController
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
            BlockPrefab = prefab,
            PlaceAudio = BuildController.AudioSource
        };

        // The updater needs a reference back to the tool, which cannot be set inside the
        // initializer that creates the tool, so it is set afterwards.
        tool.DragUpdater.DraggableBlock = tool;

        BuildController.SetupTool(blockType, tool);
    }

    /// <summary>
    /// A PushButton wins if the block has one. A block with neither a PushButton nor a Switcher
    /// throws when Index is read.
    /// </summary>
    private static int GetBlockIndex(GameObject block)
    {
        if (block.GetComponent<PushButton>())
        {
            return block.GetComponent<PushButton>().Index;
        }

        return block.GetComponent<Switcher>().Index;
    }

    /// <summary>
    /// Overload for multiblocks. When the save has no connection data it returns without queuing,
    /// so ApplyPendingConnection never runs for that block. Otherwise the live Connection takes the
    /// saved GUID, and the node keeps the block and its save for deferred settings.
    /// </summary>
    private void QueueConnection(List<PartNode> nodes, MultiBlock multiBlock, MultiblockSave save)
    {
        Connection connection = multiBlock.Connection;

        if (save.Connection == null)
        {
            return;
        }

        connection.GUID = new Guid(save.Connection.GUID);

        ConnectionSave connectionSave = save.Connection;

        nodes.Add(new PartNode
        {
            JointConnection = connection,
            SaveData = connectionSave,
            MultiBlockPart = multiBlock,
            MultiblockSaveData = save
        });
    }

    /// <summary>
    /// Pairs a block with its saved bearing data and adds the pair to the list the caller passed
    /// in.
    /// </summary>
    private void QueueArticulatedPart(List<ArticulatedPart> parts, Block block, BearingSave save)
    {
        parts.Add(new ArticulatedPart
        {
            BlockHolder = block,
            BearingData = save
        });
    }

    /// <summary>
    /// Restores the on state and the index used to tell switches apart.
    /// </summary>
    private void ApplySwitchSave(Switcher switcher, SwitchSave save)
    {
        switcher.IsOn = save.IsOn;
        switcher.Index = save.Index;
    }

    private void ApplyPushButtonSave(PushButton button, PushButtonSave save)
    {
        button.IsOn = save.IsOn;
        button.Index = save.Index;
    }

    /// <summary>
    /// The saved MaxSpeed becomes BaseSpeed, and IsInputConnected becomes IsDriverSeatConnected.
    /// </summary>
    private void ApplyEngineSave(Engine engine, EngineSave save)
    {
        engine.BaseSpeed = save.MaxSpeed;
        engine.CurrentSpeed = save.CurrentSpeed;
        engine.IsDriverSeatConnected = save.IsInputConnected;
    }

    /// <summary>
    /// The three control flags are set on the bearing, but the multiplier is stored on the parent
    /// block for the saved side.
    /// </summary>
    private void ApplyBearingSave(Bearing bearing, BearingSave save, Block block)
    {
        bearing.IsControlledByEngine = save.IsControlledByEngine;
        bearing.IsControlledBySeat = save.IsControlledBySeat;
        bearing.IsNeutral = save.IsNeutral;

        block.SetMultiplierBySide(save.Side, save.Multiplier);
    }

    /// <summary>
    /// Returns the Tasks of the first saved entry whose connection GUID matches. If none matches,
    /// it logs an error and returns seven zeros.
    /// </summary>
    private int[] GetBearingTasks(ControllerSave save, string connectionGuid)
    {
        foreach (BearingInfoSave bearingInfo in save.Bearings)
        {
            if (bearingInfo.connectionGUID == connectionGuid)
            {
                return bearingInfo.Tasks;
            }
        }

        Debug.LogError("failed to find bearing guid for controller");

        return new int[7];
    }

    /// <summary>
    /// Replaces the controller's bearing list with one built from its live connections, so the
    /// saved connections must already be linked. The ControllerConnection object must be a sibling
    /// of the controller under the same parent.
    /// </summary>
    private void ApplyControllerSave(Controller controller, ControllerSave save)
    {
        controller.Speed = save.Speed;
        controller.SignalActive = save.IsOn;
        controller.IsLooped = save.IsLooped;
        controller.Bearings = new List<Controller.BearingEntry>();
        controller.CurrentPosition = save.CurrentPosition;

        Connection controllerConnection = controller.transform.parent.Find("ControllerConnection").GetComponent<Connection>();

        // Each outgoing connection gives one entry. The target bearing is found under that
        // connection's parent, and the connection GUID text is both the label and the key for
        // finding its saved tasks.
        foreach (ConnectionLinerendererCombination outgoing in controllerConnection.OutgoingConnections)
        {
            Bearing bearing = outgoing.Connection.transform.parent.GetComponentInChildren<Bearing>();
            string guid = outgoing.Connection.GUID.ToString();

            Controller.BearingEntry entry = new Controller.BearingEntry
            {
                Target = bearing,
                Label = guid,
                Values = GetBearingTasks(save, guid)
            };

            controller.Bearings.Add(entry);
        }

        // OrderBy is a stable sort, so entries with equal sort keys keep their connection order.
        controller.Bearings = new List<Controller.BearingEntry>(controller.Bearings.OrderBy(entry => GetBearingSortKey(entry)));

        // Settings are applied only after the bearing list is complete and sorted.
        controller.ApplySettings();
    }
}
