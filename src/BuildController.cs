/*
 * Drives block building and editing from the player's aim: it turns input into actions for the
 * selected placement tool, shows per-block action buttons and setup popups, and deletes blocks.
 * Input is read each frame in Update, but placement and deletion run in FixedUpdate through the
 * placeRequested and deleteRequested flags. FixedUpdate also casts a ray each physics step to
 * decide which context buttons are visible. Deletions come from the player's aim, cannon hits,
 * network events and mod events, and all of them end in DeleteByHitInfo or DeleteMultiblock. While
 * IsDeleting is set, new deletions are queued in the two public request lists instead of running
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Linq;
using QFSW.QC;
using TouchControlsKit;

public class BuildController : MonoBehaviour
{
    /// <summary>
    /// Reach in world units of every aim raycast from this transform: the button check, the setup
    /// popups and the player's own delete. Cannon deletes pass their own distance instead.
    /// </summary>
    private const float raycastDistance = 8f;

    /// <summary>
    /// Maps each block type to the tool that places it. GetCurrentTool reads it with the indexer,
    /// so the selected type must be registered before Update or FixedUpdate runs, or a
    /// KeyNotFoundException is thrown.
    /// </summary>
    public Dictionary<BlockType, ChainedPartBase> ToolsControls = new Dictionary<BlockType, ChainedPartBase>();

    public ConnectionRules ItemsConnector;

    /// <summary>
    /// Set by Place and Delete from input handling and cleared in FixedUpdate. This lets the work
    /// happen in the physics step and merges several presses that arrive before one step into a
    /// single action.
    /// </summary>
    private bool placeRequested;
    private bool deleteRequested;

    /// <summary>
    /// Starts at the enum's default value, so a tool for that value has to be registered before the
    /// first Update.
    /// </summary>
    private BlockType _selectedItemType;

    /// <summary>
    /// Used to find the aimed block for button visibility, setup popups, switchers, push buttons
    /// and vehicle entry. Deletion uses its own fixed layer list instead.
    /// </summary>
    public LayerMask PreviewLayerMask;

    public GameObject EngineSetupButton;
    public EngineSetupPopup EngineSetupPopup;

    public GameObject EnterVehicleButton;
    public VehicleCameraController CamerasManager;
    public CarController CarController;

    public GameObject ToggleSwitcherButton;
    public Text ToggleSwitcherButtonText;

    public GameObject PushButtonButton;

    public AudioSource AudioSource;

    internal GameObject jetEngineSetupButton;
    internal JetEngineSetupPopup jetEnginePopup;

    public GameObject SensorSetupButton;
    public SensorSetupPopup SensorSetupPopup;

    public GameObject ControllerSetupButton;
    public ControllerSetupPopup ControllerSetupPopup;

    public GameObject TimerSetupButton;
    public TimerSetupPopup TimerSetupPopup;

    public GameObject SignSetupButton;
    public SignSetupPopup SignSetupPopup;

    public GameObject SpeechSetupButton;
    public SpeechSetupPopup SpeechSetupPopup;

    public GameObject HoverEngineSetupButton;
    public HoverEngineSetupPopup HoverEngineSetupPopup;

    private SmartFPController.SmartInputManager.Actions inputActions = new SmartFPController.SmartInputManager.Actions();

    /// <summary>
    /// Filled while IsDeleting is true. This class only appends to these lists and never reads from
    /// them.
    /// </summary>
    public List<DeleteByHitInfoRequest> DeleteByHitInfoRequests = new List<DeleteByHitInfoRequest>();
    public List<DeleteMultiblockRequest> DeleteMultiblockRequests = new List<DeleteMultiblockRequest>();

    /// <summary>
    /// Passed to the newly selected tool's ResetActionTimer every time the selection changes.
    /// </summary>
    public string ItemData;
    /// <summary>
    /// True from the start of a multiblock processing routine until its callback,
    /// CancelDeleteRequest, runs. While it is set, every delete path queues its request instead of
    /// acting.
    /// </summary>
    public bool IsDeleting;

    /// <summary>
    /// Remembers the button found by the last press whose ray hit a collider, so the release turns
    /// off that same button even if the aim has moved.
    /// </summary>
    private PushButton PushButton;

    public BlockType SelectedItemType
    {
        get { return _selectedItemType; }
        private set { _selectedItemType = value; }
    }

    /// <summary>
    /// The cannon listener is added here and removed only in OnDestroy, so cannon hits are handled
    /// even while this component is disabled. The network and mod listeners follow the OnEnable and
    /// OnDisable cycle instead.
    /// </summary>
    private void Start()
    {
        EventBus.AddListener("OnCannonShoot", new Action<EventArgs>(OnCannonShoot));
        StartCoroutine(AnnounceSelectedToolDelayed());
    }

    /// <summary>
    /// Network and mod build or delete events reach this controller only while it is enabled.
    /// </summary>
    void OnEnable()
    {
        EventBus.AddListener("OnBuildFromNetwork", new Action<EventArgs>(OnBuildFromNetwork));
        EventBus.AddListener("OnDeleteFromNetwork", new Action<EventArgs>(OnDeleteFromNetwork));
        EventBus.AddListener("OnDeleteFromMod", new Action<EventArgs>(OnDeleteFromMod));
    }

    void OnDisable()
    {
        EventBus.RemoveListener("OnBuildFromNetwork", new Action<EventArgs>(OnBuildFromNetwork));
        EventBus.RemoveListener("OnDeleteFromNetwork", new Action<EventArgs>(OnDeleteFromNetwork));
        EventBus.RemoveListener("OnDeleteFromMod", new Action<EventArgs>(OnDeleteFromMod));
    }

    void OnDestroy()
    {
        EventBus.RemoveListener("OnCannonShoot", new Action<EventArgs>(OnCannonShoot));
    }

    /// <summary>
    /// Announces the initial tool to OnControlSelected listeners 0.2 seconds after Start. The tool
    /// for the default type must be registered by then.
    /// </summary>
    IEnumerator AnnounceSelectedToolDelayed()
    {
        yield return new WaitForSeconds(0.2f);
        DispatchControlSelected();
    }

    /// <summary>
    /// Reads input once per frame. Place and Delete only raise flags, while tool changes and
    /// push-button presses take effect immediately.
    /// </summary>
    void Update()
    {
        // Because of the else-if, a frame that reports both down and up for the push-button action
        // only presses the button.
        if (TCKInput.GetAction("PushButtonButton", InputPhase.Down))
        {
            PressPushButtonAtAim();
        }
        else if (TCKInput.GetAction("PushButtonButton", InputPhase.Up))
        {
            ReleasePushButton();
        }

        // Each action needs its controller to exist (CheckController) and to be in the Down phase,
        // so holding a control fires once.
        if (TCKInput.CheckController(inputActions.place) && TCKInput.GetAction(inputActions.place, InputPhase.Down))
        {
            Place();
        }
        if (TCKInput.CheckController(inputActions.change) && TCKInput.GetAction(inputActions.change, InputPhase.Down))
        {
            Change();
        }
        if (TCKInput.CheckController(inputActions.changeReverse) && TCKInput.GetAction(inputActions.changeReverse, InputPhase.Down))
        {
            ChangeReverse();
        }
        if (TCKInput.CheckController(inputActions.delete) && TCKInput.GetAction(inputActions.delete, InputPhase.Down))
        {
            Delete();
        }

        // Runs after any tool change in this frame, so the preview update always uses the tool
        // that is now selected.
        GetCurrentTool().UpdatePlacement();
    }

    /// <summary>
    /// Runs the tool's physics work first, then at most one pending action: a placement wins over a
    /// deletion, and the deletion stays flagged until a later step.
    /// </summary>
    void FixedUpdate()
    {
        GetCurrentTool().HandleFixedUpdate();
        if (placeRequested)
        {
            PlaceFixed();
        }
        else if (deleteRequested)
        {
            DeleteAtAim();
        }

        // Every flag starts false each step, so a button stays visible only while its block type
        // is still under the aim.
        bool engineControlsVisible = false;
        bool driverSeatControlsVisible = false;
        bool jetEngineControlsVisible = false;
        bool switcherControlsVisible = false;
        bool pushbuttonControlsVisible = false;
        bool sensorControlsVisible = false;
        bool controllerControlsVisible = false;
        bool timerControlsVisible = false;
        bool signControlsVisible = false;
        bool speechControlsVisible = false;
        bool hoverEngineControlsVisible = false;
        RaycastHit hit;
        // Only the first collider hit is inspected, and the first matching component in the chain
        // below wins. For example, a collider holding both an Engine and a Sensor shows only the
        // engine button.
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            // A collider that has an Engine but no component earlier in the chain is the only case
            // that shows the engine button.
            if (hit.collider.GetComponent<Engine>())
            {
                engineControlsVisible = true;
            }
            else if (hit.collider.GetComponent<DriverSeat>())
            {
                driverSeatControlsVisible = true;
            }
            else if (hit.collider.GetComponent<JetEngine>())
            {
                jetEngineControlsVisible = true;
            }
            else if (hit.collider.GetComponent<Switcher>())
            {
                // The switcher label is refreshed on every step while it is aimed at: ON in green
                // or OFF in yellow.
                Switcher switcher = hit.collider.GetComponent<Switcher>();
                switcherControlsVisible = true;
                ToggleSwitcherButtonText.text = switcher.IsOn ? "ON" : "OFF";
                ToggleSwitcherButtonText.color = switcher.IsOn ? Color.green : Color.yellow;
            }
            else if (hit.collider.GetComponent<PushButton>())
            {
                pushbuttonControlsVisible = true;
            }
            else if (hit.collider.GetComponent<Sensor>())
            {
                sensorControlsVisible = true;
            }
            else if (hit.collider.GetComponent<Controller>())
            {
                controllerControlsVisible = true;
            }
            else if (hit.collider.GetComponent<Timer>())
            {
                timerControlsVisible = true;
            }
            else if (hit.collider.GetComponent<Sign>())
            {
                signControlsVisible = true;
            }
            else if (hit.collider.GetComponent<SpeechBlock>())
            {
                speechControlsVisible = true;
            }
            else if (hit.collider.GetComponent<HoverEngine>())
            {
                hoverEngineControlsVisible = true;
            }
            else if (hit.collider.GetComponent<MultiBlockProxy>())
            {
                // A proxy collider stands for part of a larger multiblock. Its owning multiblock
                // is checked only for jet engine, driver seat and hover engine, so the other block
                // types need a direct hit to show their buttons.
                MultiBlockProxy mbp = hit.collider.GetComponent<MultiBlockProxy>();
                if (mbp.MultiBlock.GetComponent<JetEngine>())
                {
                    jetEngineControlsVisible = true;
                }
                else if (mbp.MultiBlock.GetComponent<DriverSeat>())
                {
                    driverSeatControlsVisible = true;
                }
                else if (mbp.MultiBlock.GetComponent<HoverEngine>())
                {
                    hoverEngineControlsVisible = true;
                }
            }
        }
        // SetActive is called only when the visibility really changes, which avoids toggling UI
        // objects on every physics step.
        if (EngineSetupButton.activeSelf != engineControlsVisible)
        {
            EngineSetupButton.SetActive(engineControlsVisible);
        }
        if (EnterVehicleButton.activeSelf != driverSeatControlsVisible)
        {
            EnterVehicleButton.SetActive(driverSeatControlsVisible);
        }
        if (jetEngineSetupButton.activeSelf != jetEngineControlsVisible)
        {
            jetEngineSetupButton.SetActive(jetEngineControlsVisible);
        }
        if (ToggleSwitcherButton.activeSelf != switcherControlsVisible)
        {
            ToggleSwitcherButton.SetActive(switcherControlsVisible);
        }
        if (PushButtonButton.activeSelf != pushbuttonControlsVisible)
        {
            PushButtonButton.SetActive(pushbuttonControlsVisible);
        }
        if (SensorSetupButton.activeSelf != sensorControlsVisible)
        {
            SensorSetupButton.SetActive(sensorControlsVisible);
        }
        if (ControllerSetupButton.activeSelf != controllerControlsVisible)
        {
            ControllerSetupButton.SetActive(controllerControlsVisible);
        }
        if (TimerSetupButton.activeSelf != timerControlsVisible)
        {
            TimerSetupButton.SetActive(timerControlsVisible);
        }
        if (SignSetupButton.activeSelf != signControlsVisible)
        {
            SignSetupButton.SetActive(signControlsVisible);
        }
        if (SpeechSetupButton.activeSelf != speechControlsVisible)
        {
            SpeechSetupButton.SetActive(speechControlsVisible);
        }
        if (HoverEngineSetupButton.activeSelf != hoverEngineControlsVisible)
        {
            HoverEngineSetupButton.SetActive(hoverEngineControlsVisible);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if nothing is registered for the selected type.
    /// </summary>
    private ChainedPartBase GetCurrentTool()
    {
        return ToolsControls[_selectedItemType];
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same block type is registered twice.
    /// </summary>
    public void SetupTool(BlockType type, ChainedPartBase tool)
    {
        ToolsControls.Add(type, tool);
    }

    /// <summary>
    /// Moves to the next registered block type by enum ordinal and wraps around. This assumes the
    /// enum values run from 0 to the name count minus 1.
    /// </summary>
    public void Change()
    {
        int curId = (int)SelectedItemType;
        // With 5 names and the current value at 4, the next value is (4 + 1) % 5 = 0. Unregistered
        // values are skipped, and the current type is registered, so the search always ends, at
        // worst back on itself.
        int nextId = (curId + 1) % Enum.GetNames(typeof(BlockType)).Length;
        while (!ToolsControls.ContainsKey((BlockType)nextId)) nextId = (nextId + 1) % Enum.GetNames(typeof(BlockType)).Length;
        // The old tool clears its previews before the switch, and the new tool resets its timer
        // after it, so each call reaches a different tool.
        GetCurrentTool().ResetPreviews();
        SelectedItemType = (BlockType)nextId;
        GetCurrentTool().ResetActionTimer(ItemData);
        DispatchControlSelected();
    }

    /// <summary>
    /// Same as Change but moving backwards. Adding the name count before subtracting 1 keeps the
    /// value from going negative.
    /// </summary>
    public void ChangeReverse()
    {
        int curId = (int)SelectedItemType;
        // With 5 names and the current value at 0: (0 + 5 - 1) % 5 = 4, the last value.
        int nextId = (curId + Enum.GetNames(typeof(BlockType)).Length - 1) % Enum.GetNames(typeof(BlockType)).Length;
        while (!ToolsControls.ContainsKey((BlockType)nextId)) nextId = (nextId + Enum.GetNames(typeof(BlockType)).Length - 1) % Enum.GetNames(typeof(BlockType)).Length;
        GetCurrentTool().ResetPreviews();
        SelectedItemType = (BlockType)nextId;
        GetCurrentTool().ResetActionTimer(ItemData);
        DispatchControlSelected();
    }

    /// <summary>
    /// Selects the given type directly, without checking that it is registered. An unregistered
    /// type makes the next GetCurrentTool call throw.
    /// </summary>
    public void Change(BlockType ty)
    {
        GetCurrentTool().ResetPreviews();
        SelectedItemType = ty;
        GetCurrentTool().ResetActionTimer(ItemData);
        DispatchControlSelected();
    }

    /// <summary>
    /// Sends the currently selected tool as the panel of an OnControlSelected event.
    /// </summary>
    private void DispatchControlSelected()
    {
        PanelArgs request = new PanelArgs { Panel = GetCurrentTool() };
        EventBus.DispatchEvent("OnControlSelected", request);
    }

    /// <summary>
    /// Only raises the flag. The placement itself runs in the next FixedUpdate through PlaceFixed.
    /// </summary>
    public void Place()
    {
        placeRequested = true;
    }

    /// <summary>
    /// Clears the flag after the tool call, so a request is consumed once even if several physics
    /// steps run in the same frame.
    /// </summary>
    public void PlaceFixed()
    {
        GetCurrentTool().ProcessPlacementInput();
        placeRequested = false;
    }

    /// <summary>
    /// Only raises the flag. FixedUpdate then calls DeleteAtAim unless a placement is pending in
    /// the same step.
    /// </summary>
    public void Delete()
    {
        Debug.Log("delete");
        deleteRequested = true;
    }

    /// <summary>
    /// Clears the flag first, then deletes along this transform's forward ray over raycastDistance
    /// with zero force, so nothing is pushed.
    /// </summary>
    private void DeleteAtAim()
    {
        deleteRequested = false;
        DeleteFixedCommon(transform, raycastDistance, 0f);
    }

    /// <summary>
    /// Passed as the completion callback to the root's multiblock processing routine. Ending
    /// IsDeleting here stops new deletions from being queued.
    /// </summary>
    private void CancelDeleteRequest()
    {
        IsDeleting = false;
    }

    /// <summary>
    /// Casts the ray again when clicked, so the popup opens for whatever is aimed at now. That can
    /// differ from the block that made the button appear in the last physics step.
    /// </summary>
    public void SetupEngineClicked()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Engine Engine = hit.collider.GetComponent<Engine>();
            if (Engine)
            {
                EngineSetupPopup.ShowPopup(Engine);
            }
        }
    }

    /// <summary>
    /// Opens the jet engine popup for a direct hit, or for the jet engine that owns a hit proxy
    /// collider.
    /// </summary>
    public void SetupJetEngineClicked()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            JetEngine JetEngine = hit.collider.GetComponent<JetEngine>();
            if (JetEngine)
            {
                jetEnginePopup.ShowPopup(JetEngine);
            }
            else
            {
                // A proxy is checked only when the hit collider has no JetEngine of its own.
                MultiBlockProxy mbp = hit.collider.GetComponent<MultiBlockProxy>();
                if (mbp)
                {
                    JetEngine Jet = mbp.MultiBlock.GetComponent<JetEngine>();

                    if (Jet)
                    {
                        jetEnginePopup.ShowPopup(Jet);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The popup opens only for a collider that carries a Sensor itself. Proxy colliders are not
    /// resolved here.
    /// </summary>
    public void SetupSensorClicked()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Sensor Sensor = hit.collider.GetComponent<Sensor>();
            if (Sensor)
            {
                SensorSetupPopup.ShowPopup(Sensor);
            }
        }
    }

    public void SetupControllerClicked()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Controller Controller = hit.collider.GetComponent<Controller>();
            if (Controller)
            {
                ControllerSetupPopup.ShowPopup(Controller);
            }
        }
    }

    /// <summary>
    /// Like the other setup handlers, this casts again and does nothing when the ray misses or the
    /// hit has no Timer.
    /// </summary>
    internal void SetupTimerAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Timer Timer = hit.collider.GetComponent<Timer>();
            if (Timer)
            {
                TimerSetupPopup.ShowPopup(Timer);
            }
        }
    }

    internal void SetupSignAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Sign Sign = hit.collider.GetComponent<Sign>();
            if (Sign)
            {
                SignSetupPopup.ShowPopup(Sign);
            }
        }
    }

    internal void SetupSpeechBlockAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            SpeechBlock speechBlock = hit.collider.GetComponent<SpeechBlock>();
            if (speechBlock)
            {
                SpeechSetupPopup.ShowPopup(speechBlock);
            }
        }
    }

    /// <summary>
    /// Checks for a proxy first and then for a direct HoverEngine component, the reverse of the jet
    /// engine order.
    /// </summary>
    internal void SetupHoverEngineAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            // When the hit collider has a proxy, only the proxy's multiblock is searched, even if
            // the collider also has a HoverEngine.
            MultiBlockProxy mbp = hit.collider.GetComponent<MultiBlockProxy>();
            if (mbp)
            {
                HoverEngine engine = mbp.MultiBlock.GetComponent<HoverEngine>();

                if (engine)
                {
                    HoverEngineSetupPopup.ShowPopup(engine);
                }
            }
            else
            {
                HoverEngine engine = hit.collider.GetComponent<HoverEngine>();

                if (engine)
                {
                    HoverEngineSetupPopup.ShowPopup(engine);
                }
            }
        }
    }

    /// <summary>
    /// Flips the switcher's state. The label colour catches up on the next FixedUpdate while it
    /// stays aimed at.
    /// </summary>
    internal void ToggleSwitcherAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            Switcher Switcher = hit.collider.GetComponent<Switcher>();
            if (Switcher)
            {
                Switcher.IsOn = !Switcher.IsOn;
            }
        }
    }

    /// <summary>
    /// Holds the button on while the input is down. ReleasePushButton turns it off when the input
    /// goes up.
    /// </summary>
    void PressPushButtonAtAim()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            // A hit without a PushButton sets the field to null, so the matching release does
            // nothing. A miss leaves the earlier button stored.
            PushButton = hit.collider.GetComponent<PushButton>();
            if (PushButton)
            {
                PushButton.IsOn = true;
            }
        }
    }

    /// <summary>
    /// Uses Unity's overloaded null check, so a destroyed button is also skipped.
    /// </summary>
    void ReleasePushButton()
    {
        if (PushButton != null)
        {
            PushButton.IsOn = false;
        }
    }

    /// <summary>
    /// Starts driving the aimed driver seat: the car controller gets the seat, then the camera
    /// manager attaches to the seat's transform.
    /// </summary>
    public void EnterVehicleClicked()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance, PreviewLayerMask))
        {
            DriverSeat DriverSeat = hit.collider.GetComponent<DriverSeat>();
            if (DriverSeat)
            {
                CarController.Init(DriverSeat);
                CamerasManager.AttachCarWithInitFollowAllOff(DriverSeat.transform);
            }
            else
            {
                // Falls back to the proxy's owning multiblock when the hit collider has no
                // DriverSeat itself.
                MultiBlockProxy mbp = hit.collider.GetComponent<MultiBlockProxy>();
                DriverSeat = mbp ? mbp.MultiBlock.GetComponent<DriverSeat>() : null;
                if (DriverSeat)
                {
                    CarController.Init(DriverSeat);
                    CamerasManager.AttachCarWithInitFollowAllOff(DriverSeat.transform);
                }
            }
        }
    }

    /// <summary>
    /// Reuses the aim-delete path for cannon hits. The event's Anchor is the ray origin, Speed is
    /// the ray length and Offset is the impulse force.
    /// </summary>
    void OnCannonShoot(EventArgs eventArgs)
    {
        DragArgs args = eventArgs as DragArgs;
        DeleteFixedCommon(args.Anchor, args.Speed, args.Offset);
    }

    /// <summary>
    /// Rebuilds a block received over the network. AttachPoint selects the tool, Target is the
    /// parent root, and Position and Rotation are relative to that parent.
    /// </summary>
    void OnBuildFromNetwork(EventArgs eventArgs)
    {
        TransformPoseArgs args = eventArgs as TransformPoseArgs;
        // Uses the indexer, so an AttachPoint with no registered tool throws before anything is
        // built.
        ChainedPartBase tool = ToolsControls[args.AttachPoint];
        bool isBuildTool = false;
        Root Root = args.Target.GetComponent<Root>();

        MultiBlock mb = null;
        // Only these two tool kinds can rebuild a block, and both take the same steps with their
        // own prefab field. Any other tool leaves isBuildTool false.
        if (tool is BlockPlacementHandler)
        {
            BlockPlacementHandler buildTool = (BlockPlacementHandler)tool;
            GameObject buildToolPrefab = buildTool.blockPrefab;
            Transform parent = args.Target;
            // Turns the local pose into world space. For example, a parent at (10, 0, 0) with no
            // rotation or scale and a local position of (1, 0, 0) gives a world position of (11,
            // 0, 0).
            Vector3 pos = parent.TransformPoint(args.Position);
            Quaternion rot = parent.rotation * args.Rotation;
            GameObject copiedBuild = Instantiate(buildToolPrefab, pos, rot, parent);
            mb = copiedBuild.GetComponent<MultiBlock>();
            mb.SetRoot(Root);
            mb.SetGrounded(args.IsLocked);
            isBuildTool = true;
        }
        else if (tool is BlockPlacementController)
        {
            // Mirrors the branch above and reads the prefab from the placement controller's
            // BlockPrefab.
            BlockPlacementController dragTool = (BlockPlacementController)tool;
            GameObject prefab = dragTool.BlockPrefab;
            Transform parent = args.Target;
            Vector3 pos = parent.TransformPoint(args.Position);
            Quaternion rot = parent.rotation * args.Rotation;
            GameObject copiedBuild = Instantiate(prefab, pos, rot, parent);
            mb = copiedBuild.GetComponent<MultiBlock>();
            mb.SetRoot(Root);
            mb.SetGrounded(args.IsLocked);
            isBuildTool = true;
        }

        // IsActive selects whether the root recalculates its mass while adding the block.
        // IsVisible goes to both calls.
        if (isBuildTool)
        {
            if (args.IsActive)
            {
                Root.PutAndRecalculateMass(mb, args.IsVisible);
            }
            else
            {
                Root.Put(mb, args.IsVisible);
            }
        }
        else
        {
            Debug.Log("WARNING! nothing was built");
        }
    }

    /// <summary>
    /// Finds the multiblock at the given grid point of the target root and deletes it, or queues it
    /// while another deletion is being processed.
    /// </summary>
    void OnDeleteFromNetwork(EventArgs eventArgs)
    {
        RootPointSelectArgs args = eventArgs as RootPointSelectArgs;
        Root.PointBlockDictionary matrix = args.Target.GetMatrix();
        if (matrix.ContainsKey(args.HitPoint))
        {
            MultiBlock multiBlock = matrix[args.HitPoint].MultiBlock;
            // Even when IsDeleting is false, DeleteMultiblock can still queue the block if its
            // root is locked.
            if (IsDeleting)
            {
                DeleteMultiblockRequests.Add(new DeleteMultiblockRequest { Multiblock = multiBlock });
            }
            else
            {
                DeleteMultiblock(multiBlock);
            }
        }
        else
        {
            Debug.Log("DELETE FROM NETWORK FAILED. no block in this point");
        }
    }

    /// <summary>
    /// Same as the network delete, but a failed lookup is also written to the Quantum Console.
    /// </summary>
    void OnDeleteFromMod(EventArgs eventArgs)
    {
        RootPointArgs args = eventArgs as RootPointArgs;
        Root.PointBlockDictionary matrix = args.Target.GetMatrix();
        if (matrix.ContainsKey(args.HitPoint))
        {
            MultiBlock multiBlock = matrix[args.HitPoint].MultiBlock;
            if (IsDeleting)
            {
                DeleteMultiblockRequests.Add(new DeleteMultiblockRequest { Multiblock = multiBlock });
            }
            else
            {
                DeleteMultiblock(multiBlock);
            }
        }
        else
        {
            string message = "DELETE FROM MOD FAILED. no block in this point";
            Debug.Log(message);
            QuantumConsole.LogToConsole(message);
        }
    }

    /// <summary>
    /// Shared by the player's delete and cannon hits. The ray uses the origin's forward direction
    /// and a fixed set of three layers instead of PreviewLayerMask.
    /// </summary>
    public void DeleteFixedCommon(Transform origin, float distance, float force)
    {
        Vector3 fwd = origin.TransformDirection(Vector3.forward);
        RaycastHit raycastHit;
        // A miss does nothing, and nothing is queued either.
        if (Physics.Raycast(origin.position, fwd, out raycastHit, distance, LayerMask.GetMask("Default", "Bearing", "PaintTrigger")))
        {
            // While a deletion is being processed, the hit, the direction and the force are stored
            // together so the same call can be repeated later through DeleteByHitInfo.
            if (IsDeleting)
            {
                Debug.Log("added delete requests " + DeleteByHitInfoRequests.Count);
                DeleteByHitInfoRequests.Add(new DeleteByHitInfoRequest(raycastHit,
                    origin.forward, force));
            }
            else
            {
                DeleteByHitInfo(raycastHit, origin.forward, force);
            }
        }
    }

    /// <summary>
    /// Deletes whatever a raycast hit: a bearing is removed with its joint, and a multiblock or
    /// proxy goes through DeleteMultiblock, with a network sync and an optional impulse.
    /// </summary>
    public void DeleteByHitInfo(RaycastHit info, Vector3 fwd, float force)
    {
        // A RaycastHit with no collider, such as a default value, is ignored.
        if (info.collider == null)
        {
            return;
        }

        if (info.collider.GetComponent<Bearing>() != null)
        {
            Bearing bearing = info.collider.GetComponent<Bearing>();
            // A bearing that is not neutral is linked to another part, so its connection is first
            // disconnected from its first other connection.
            if (!bearing.IsNeutral)
            {
                Connection cnn = bearing.RootObject.GetComponentInChildren<Connection>();
                Connection cnnR = cnn.OtherConnections[0];
                ItemsConnector.RaiseDisconnect(cnn, cnnR);
            }

            // The joint on the parent block's side is cleared in three places: the side slot, the
            // root's BearingJoints list and the component itself.
            var joint = bearing.ParentBlock.GetJointBySide(bearing.Side);
            if (joint)
            {
                bearing.ParentBlock.SetJointBySide(bearing.Side, null);
                bearing.ParentBlock.Root.BearingJoints.Remove(joint);
                Destroy(joint);
            }

            // Destroying the root object removes the whole bearing, not just the collider that was
            // hit.
            Destroy(bearing.RootObject);
        }
        else if (info.collider.GetComponent<MultiBlock>() != null || info.collider.GetComponent<MultiBlockProxy>() != null)
        {
            // A proxy collider resolves to the multiblock it belongs to, so hitting any part
            // deletes the whole multiblock.
            MultiBlock Prefab = info.collider.GetComponent<MultiBlock>();
            if (Prefab == null)
            {
                Prefab = info.collider.GetComponent<MultiBlockProxy>().MultiBlock;
            }

            DeleteMultiblock(Prefab);
            // The remove command is sent right after DeleteMultiblock returns, whether it deleted
            // the block or queued it.
            if (MultiplayerManager.Instance)
            {
                Prefab.Root.GetComponent<NetworkRoot>().SendSyncCommandRemoveMultiblock(Prefab);
            }
            // Only cannon hits pass a positive force. For example, a force of 50 along a unit
            // direction pushes the root's rigidbody with a 50-unit force at the hit point.
            if (force > 0)
            {
                Rigidbody rb = Prefab.Root.GetComponent<Rigidbody>();
                if (rb)
                {
                    rb.AddForceAtPosition(fwd * force, info.point);
                }
            }
        }
        else
        {
            Debug.Log("what to delete? " + info.collider.name);
        }
    }

    /// <summary>
    /// Removes a multiblock: it plays effects, disconnects the logic and bearing links, then hands
    /// the block to its root's processing routine and marks IsDeleting.
    /// </summary>
    public void DeleteMultiblock(MultiBlock Prefab)
    {
        if (!Prefab)
        {
            return;
        }

        // A locked root cannot change now, so the request is queued and no effect or sound plays
        // yet.
        if (Prefab.Root.IsLocked)
        {
            Debug.Log("the root is busy");
            DeleteMultiblockRequests.Add(new DeleteMultiblockRequest { Multiblock = Prefab });
            return;
        }

        if (Prefab.EffectPrefab != null)
        {
            Instantiate(Prefab.EffectPrefab, Prefab.transform.position, Prefab.transform.rotation);
        }
        // The shared AudioSource gets a new clip, so a delete sound that is still playing is cut
        // off by the next one.
        if (Prefab.DeleteSound != null)
        {
            AudioSource.clip = Prefab.DeleteSound;
            AudioSource.Play();
        }
        // Only these component and item types have logic connections to undo. Other blocks skip
        // straight to the bearing checks.
        if (Prefab.GetComponent<Engine>() ||
            Prefab.GetComponent<JetEngine>() ||
            Prefab.GetComponent<DriverSeat>() ||
            Prefab.GetComponent<Switcher>() ||
            Prefab.GetComponent<PushButton>() ||
            Prefab.GetComponent<Sensor>() ||
            Prefab.ItemType == BlockType.Controller ||
            Prefab.ItemType == BlockType.Pixel ||
            Prefab.ItemType == BlockType.Cannon ||
            Prefab.ItemType == BlockType.FlashLights ||
            Prefab.ItemType == BlockType.LogicAnd ||
            Prefab.ItemType == BlockType.LogicOr ||
            Prefab.ItemType == BlockType.LogicXor ||
            Prefab.ItemType == BlockType.LogicNand ||
            Prefab.ItemType == BlockType.LogicNor ||
            Prefab.ItemType == BlockType.LogicNxor ||
            Prefab.ItemType == BlockType.Timer ||
            Prefab.ItemType == BlockType.StrobeLights ||
            Prefab.ItemType == BlockType.Camera ||
            Prefab.ItemType == BlockType.TV ||
            Prefab.ItemType == BlockType.SpeechBlock ||
            Prefab.ItemType == BlockType.HoverEngine ||
            Prefab.ItemType == BlockType.Beacon
            )
        {
            // Every connection other than a bearing's is disconnected from all of its partners.
            var connections = Prefab.GetComponentsInChildren<Connection>();

            Connection cnn = null;
            foreach (var connection in connections)
            {
                // Bearing connections are skipped here and handled by the bearing loop below.
                if (connection.gameObject.name == "BearingConnection")
                {
                    continue;
                }

                cnn = connection;
                // Counting down from the end keeps the remaining indices valid if RaiseDisconnect
                // removes entries from OtherConnections.
                for (var index = cnn.OtherConnections.Count - 1; index >= 0; index--)
                {
                    Connection cnnR = cnn.OtherConnections[index];
                    ItemsConnector.RaiseDisconnect(cnn, cnnR);
                }
            }
        }

        // Bearings on every block of the multiblock are unlinked, whichever type the multiblock
        // is.
        foreach (var block in Prefab.Blocks)
        {
            List<Bearing> bearings = block.GetListOfBearings();
            for (var index = 0; index < bearings.Count; index++)
            {
                var bearing = bearings[index];
                // Neutral bearings have no link, so only linked ones are disconnected, each from
                // its first other connection.
                if (!bearing.IsNeutral)
                {
                    Connection cnn = bearing.RootObject.GetComponentInChildren<Connection>();
                    Connection cnnR = cnn.OtherConnections[0];
                    ItemsConnector.RaiseDisconnect(cnn, cnnR);
                }
            }
        }

        // Effects and disconnects have already run before this check, so a null root still leaves
        // those changes in place.
        Root root = Prefab.Root;
        if (root == null || Prefab == null)
        {
            Debug.Log("root or multiblock null");
            return;
        }

        // The routine runs on the EventBus instance rather than on this component, and its
        // callback clears IsDeleting when it finishes.
        IsDeleting = true;
        EventBus.Instance.StartCoroutine(root.ProcessMultiBlockRoutine(Prefab, new Action(CancelDeleteRequest)));
    }

    /// <summary>
    /// Holds the three arguments of DeleteByHitInfo, so a hit taken while a deletion is being
    /// processed can be replayed later.
    /// </summary>
    public class DeleteByHitInfoRequest
    {
        public Vector3 RayDirection;
        public float ImpulseForce;
        public RaycastHit Hit;

        public DeleteByHitInfoRequest(RaycastHit hit, Vector3 rayDirection, float impulseForce)
        {
            RayDirection = rayDirection;
            ImpulseForce = impulseForce;
            Hit = hit;
        }
    }

    /// <summary>
    /// Holds one multiblock queued for a later DeleteMultiblock call, when its root is locked or
    /// another deletion is still running.
    /// </summary>
    public class DeleteMultiblockRequest
    {
        public MultiBlock Multiblock;
    }
}
