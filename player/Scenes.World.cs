using System;
using System.Collections.Generic;
using SmartFPController;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The world scene's composition root (LevelCore's DependencyInjector) with every field it reads: the first-person player
// and its camera, the build controller and the tools' objects, the panels, popups and buttons it wires, the icons and
// sounds, and each block type's prefab and preview as blank placeholders. It is built inactive and woken last, so that
// its Awake (SetupBuildTools) finds the scene complete.
public static partial class Scenes
{
    // Prefab fields by block type: "Type" when the field is TypePrefab, else "Type:FieldStem".
    static readonly string[] PrefabFields = ("WoodBlock StoneBlock Engine DriverSeat:Seat Wheel Bearing WheelBig:BigWheel GlassBlock:Glass " +
        "Thruster:JetEngine SmallPipeShort:PipeDirect SmallPipeBend SmallPipeCorner SmallPipeTee Switch:Switcher PushButton:Button Duck " +
        "Sensor Flank MetalBlock Ladder Cannon WheelMilitary:WheelBTR WheelThin RailsLine RailsCross Cube:PaintableCube Edge:PaintableEdge " +
        "Corner:PaintableCorner Inner:PaintableInner Controller DuckPond WheelPlane SciFiCab VK1_A_Jet:VK1Jet SmallPipeCross " +
        "SmallPipeSixWay:SmallPipe6Ways StrutArcMetal StrutLineMetal Pixel FlashLights LogicAnd LogicOr LogicXor LogicNand LogicNor " +
        "LogicNxor SimpleModBlock WheelModBlock:WheelMod Timer StrobeLights TV Camera Sign SpeechBlock Barrel GlassCab1 GlassCab2 " +
        "GlassCab3 HoverEngine Beacon").Split(' ');

    // The functional block types' scripts (the controller's on a "Controller" child beside its "ControllerConnection").
    static readonly Dictionary<BlockType, Type> Scripts = new Dictionary<BlockType, Type>
    {
        { BlockType.Engine, typeof(Engine) }, { BlockType.Thruster, typeof(JetEngine) }, { BlockType.VK1_A_Jet, typeof(JetEngine) },
        { BlockType.DriverSeat, typeof(DriverSeat) }, { BlockType.Sensor, typeof(Sensor) }, { BlockType.PushButton, typeof(PushButton) },
        { BlockType.Controller, typeof(Controller) }, { BlockType.Cannon, typeof(Cannon) }, { BlockType.FlashLights, typeof(FlashLights) },
        { BlockType.HoverEngine, typeof(HoverEngine) }, { BlockType.Beacon, typeof(Beacon) }, { BlockType.TV, typeof(ScreenTexture) },
        { BlockType.Camera, typeof(SecurityCamera) }, { BlockType.StrobeLights, typeof(StrobeLight) },
    };

    // A block prefab's box collider (the aim's rays find it), its script with the parts its fields name (signal ends,
    // texts, children, its block, sound source and clips, lamps and screens, materials, camera; the controller's on a
    // "Controller" child, whose collider leads to the block), and the wiring point (Connection) of every such block and
    // every block that sends or receives signals.
    static void Functional(MultiBlock mb)
    {
        GameObject go = mb.gameObject, part = mb.ItemType == BlockType.Controller ? Node("Controller", go.transform) : go;
        part.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        if (part != go) part.AddComponent<MultiBlockProxy>().MultiBlock = mb;
        bool scripted = Scripts.TryGetValue(mb.ItemType, out Type script);
        if (scripted)
        {
            var component = part.AddComponent(script);
            foreach (var field in script.GetFields())
            {
                if (field.IsStatic || field.GetValue(component) as UnityEngine.Object) continue;
                if (field.FieldType == typeof(MultiSignalReceiver) || field.FieldType == typeof(SignalSender))
                    field.SetValue(component, part.GetComponent(field.FieldType) ? part.GetComponent(field.FieldType) : part.AddComponent(field.FieldType));
                else if (field.FieldType == typeof(TextMesh)) field.SetValue(component, Add<TextMesh>(field.Name, part.transform));
                else if (field.FieldType == typeof(Transform)) field.SetValue(component, Node(field.Name, part.transform).transform);
                else if (field.FieldType == typeof(GameObject)) field.SetValue(component, Node(field.Name, part.transform, false));
                else if (field.FieldType == typeof(MultiBlock)) field.SetValue(component, mb);
                else if (field.FieldType == typeof(AudioClip)) field.SetValue(component, Clip(field.Name));
                else if (field.FieldType == typeof(Material)) field.SetValue(component, new Material(Shader.Find("Standard")) { name = field.Name });
                else if (field.FieldType == typeof(MeshRenderer)) field.SetValue(component, MeshPart(field.Name, part.transform));
                else if (field.FieldType == typeof(Camera)) field.SetValue(component, Add<Camera>(field.Name, part.transform));
                else if (field.FieldType == typeof(AudioSource))
                {
                    var source = part.AddComponent<AudioSource>();
                    source.playOnAwake = false;
                    // The engines play their source as it is, with their running sound; the others set a clip per sound.
                    if (script == typeof(JetEngine) || script == typeof(HoverEngine)) { source.clip = Clip(script.Name); source.loop = true; }
                    field.SetValue(component, source);
                }
            }
            // The rays: the sensor's and the hover engine's find blocks and the ground (Default); the hover's goes down. The
            // hover's idle blade shows, its side shields scroll their second material; the lights have their beams.
            if (component is Sensor sensor) sensor.RaycastLayerMask = LayerMask.GetMask("Default");
            else if (component is HoverEngine hover)
            {
                hover.LayerMask = LayerMask.GetMask("Default");
                hover.ForcePoint.localRotation = Quaternion.Euler(180f, 0f, 0f);
                hover.BladeIdle.SetActive(true);
                var shields = MeshPart("SideShields", part.transform);
                shields.sharedMaterials = new[] { shields.sharedMaterial, new Material(Shader.Find("Standard")) };
                hover.SideShieldsScroll = shields.gameObject.AddComponent<SideShieldsScroll>();
                hover.SideShieldsScroll.Renderer = shields;
            }
            else if (component is FlashLights flash) flash.Lights.Add(Beam(part.transform, false));
            else if (component is Beacon beacon)
            {
                var light = Beam(beacon.Rotor, true);
                light.GetComponent<Light>().enabled = light.GetComponent<VLB.VolumetricLightBeam>().enabled = false;
                beacon.Lights = new List<GameObject> { light };
            }
        }
        if (!scripted && !go.GetComponentInChildren<MultiSignalReceiver>(true) && !go.GetComponentInChildren<SignalSender>(true)) return;
        var connection = mb.Connection = WiringPoint(part == go ? "Connection" : "ControllerConnection", go.transform, mb.ItemType, part);
        mb.Connections.Add(connection);
        // A gate reads two inputs.
        if (part.GetComponent<Logic>()) connection.LimitIncomingConnections = 2;
        if (part.GetComponent<DriverSeat>()) part.GetComponent<DriverSeat>().Connection = connection;
    }

    // A lamp, screen or painted part: a renderer with a material of its own.
    static MeshRenderer MeshPart(string name, Transform parent)
    {
        var renderer = Add<MeshRenderer>(name, parent);
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        return renderer;
    }

    // A light with its volumetric beam.
    static GameObject Beam(Transform parent, bool active)
    {
        var light = Add<Light>("Light", parent, active);
        light.gameObject.AddComponent<VLB.VolumetricLightBeam>();
        return light.gameObject;
    }

    // The bearing: its root object holds the bearing (on the Bearing layer, thin along the axis it faces, with its rotation
    // icon), the load finds it there on the root it builds inactive; its wiring point is a child, under the bearing's root.
    static GameObject BearingPrefab()
    {
        var bearing = Add<Bearing>("Bearing", Node("Bearings", null, false).transform);
        var prefab = bearing.gameObject;
        prefab.layer = LayerMask.NameToLayer("Bearing");
        prefab.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
        bearing.RootObject = prefab;
        bearing.RotationIcon = Node("RotationIcon", bearing.transform, false);
        bearing.IndexText = Add<TextMesh>("Index", bearing.transform);
        WiringPoint("BearingConnection", prefab.transform, BlockType.Bearing, prefab);
        return prefab;
    }

    // A wiring point: a small ball on the ConnectMode layer, the only layer the connection tool's aim finds.
    static Connection WiringPoint(string name, Transform parent, BlockType type, GameObject main)
    {
        var connection = Add<Connection>(name, parent);
        connection.gameObject.layer = LayerMask.NameToLayer("ConnectMode");
        connection.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
        connection.Type = type;
        connection.MainObject = main;
        connection.OtherConnections = new List<Connection>();
        connection.DefaultScale = Vector3.one;
        return connection;
    }

    static void Injector(Camera cam, Transform canvas)
    {
        var di = Add<DependencyInjector>("DependencyInjector", null, false);
        Transform player = cam.transform.parent;
        player.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        di.Camera = cam;
        di.FirstPersonController = player.GetComponent<FirstPersonController>();
        di.SmartInputManager = player.GetComponent<SmartInputManager>();
        // BuildController aims along its own transform (delete, setup buttons, seats): it goes with the camera, as the tools
        // aim; the injector wakes it when the tools are set. DelayedDeleteRequests runs its queued deletes.
        di.BuildController = Add<BuildController>("BuildController", cam.transform, false);
        di.BuildController.AudioSource = di.BuildController.gameObject.AddComponent<AudioSource>();
        di.BuildController.gameObject.AddComponent<DelayedDeleteRequests>().BuildController = di.BuildController;
        foreach (string entry in PrefabFields)
        {
            string[] pair = entry.Split(':');
            var type = (BlockType)Enum.Parse(typeof(BlockType), pair[0]);
            typeof(DependencyInjector).GetField(pair[pair.Length - 1] + "Prefab").SetValue(di, BlockPrefab(type));
        }
        di.BearingPrefab = BearingPrefab();
        var previews = Node("Previews").transform;
        foreach (var field in typeof(DependencyInjector).GetFields())
        {
            if (field.FieldType == typeof(GameObject) && (field.Name.EndsWith("Preview") || field.Name == "BeaconPrevew" || field.Name == "DragArrow"))
            {
                var preview = Node(field.Name, previews, false);
                preview.AddComponent<Preview>().Models = Node("Models", preview.transform).transform;
                if (field.Name == "DragArrow") preview.AddComponent<MirrorPositionRotation>();
                // The drag grid counts in the single block's preview units: half a metre.
                if (field.Name == "NoDragPreview") preview.transform.localScale = Vector3.one * 0.5f;
                field.SetValue(di, preview);
            }
            else if (field.FieldType == typeof(Sprite)) field.SetValue(di, Icon(field.Name));
            else if (field.FieldType == typeof(AudioClip)) field.SetValue(di, Clip(field.Name));
            else if (field.FieldType == typeof(Button)) field.SetValue(di, Rect(field.Name, canvas, Vector2.zero, new Vector2(90f, 90f)).gameObject.AddComponent<Button>());
        }
        // Placing aims through a bearing onto the face it stands on (the place puts the block on that bearing); the gravity
        // tool's aim, as the delete's, finds bearings.
        di.PreviewLayerMask = LayerMask.GetMask("Default");
        di.GravityToolLayerMask = LayerMask.GetMask("Default", "Bearing");
        di.ConnectionToolLayerMask = LayerMask.GetMask("ConnectMode");
        di.PaintToolLayerMask = LayerMask.GetMask("Default", "PaintTrigger");
        di.ToggleSwitcherButtonText = Add<Text>("Text", di.ToggleSwitcherButton.transform);
        di.PushButtonButton = TouchButton("PushButtonButton", canvas, 600f).gameObject;
        di.LineRendererPreview = Add<LineRenderer>("LineRendererPreview");
        var line = Add<LineRenderer>("Line", Node("Prefabs", null, false).transform);
        line.sharedMaterial = new Material(Shader.Find("Standard"));
        di.LinePrefab = line.gameObject;
        di.LinePrefab.AddComponent<LineRendererInit>();
        Tool("ConnectionTool", cam, out di.ConnectionTool, out di.DefaultConnectionTool, out di.ConnectionToolParent);
        Tool("HammerTool", cam, out di.HammerTool, out di.DefaultHammerTool, out di.HammerToolParent);
        Tool("GravityTool", cam, out di.GravityTool, out di.DefaultGravityTool, out di.GravityToolParent);
        di.HammerTool.AddComponent<Animator>();
        di.HammerTool.AddComponent<HammerToolEventListener>();
        di.PaintTool = Node("PaintTool", cam.transform, false);
        di.CenterOfMassOfStoppedObjects = Node("CenterOfMassOfStoppedObjects", cam.transform).transform;
        di.DynamicParent = Node("DynamicParent").transform;
        di.LoadingPanel = Node("LoadingPanel", canvas, false);
        SetupPopups(canvas);
        foreach (var field in typeof(DependencyInjector).GetFields())
            if (field.FieldType.Name.EndsWith("SetupPopup")) field.SetValue(di, canvas.Find(field.FieldType.Name).GetComponent(field.FieldType));
        di.CarCamera = CarCamera();
        di.CarController = Add<CarController>("CarController", null, false);
        di.CarUI = CarUIObject(canvas);
        di.CharacterUI = TouchControls().gameObject;
        PauseMenu(cam);
        var actions = new SmartInputManager.Actions();
        di.CrouchButton = di.CharacterUI.transform.Find(actions.crouch).GetComponent<TCKButton>();
        float x = 0f;
        foreach (string action in new[] { actions.place, actions.delete, actions.change, actions.changeReverse }) TouchButton(action, di.CharacterUI.transform, x += 100f).transform.position += Vector3.up * 200f;
        di.GravityToolGUI = GravityPanel(canvas, cam.transform);
        di.QuickAccessPanel = QuickAccessBar<QuickAccessPanel>("QuickAccessPanel", canvas);
        di.QuickAccessPanel.Selection = Node("Selection", di.QuickAccessPanel.transform).transform;
        di.InventoryPopup = Inventory(canvas);
        di.QuickAccessInventoryPanel = QuickAccessBar<QuickAccessInventoryPanel>("QuickAccessInventoryPanel", di.InventoryPopup.transform);
        Add<GoogleInAppsListener>("GoogleInApps");
        Add<InAppsInit>("InAppsInit");
        di.ShopPopup = Shop(canvas);
        di.PromoPanel = Panel<PromoPanel>("PromoPanel", canvas);
        Button("ActivateButton", di.PromoPanel.transform, di.PromoPanel.OnActivateClicked);
        Button("BackButton", di.PromoPanel.transform, di.PromoPanel.OnBackClicked);
        Button("GiftCodeButton", canvas, () => di.PromoPanel.gameObject.SetActive(true));
        Button("ScreenshotButton", canvas, Add<CaptureAndShareImage>("CaptureAndShareImage").Shoot);
        di.gameObject.SetActive(true);
    }

    // The gravity tool's panel (shown while a structure is held): a button per move and turn, its press and lift joined
    // to the panel's handlers by an event trigger.
    static GravityToolGUI GravityPanel(Transform canvas, Transform cam)
    {
        var gui = Add<GravityToolGUI>("GravityToolGUI", canvas, false);
        gui.Camera = cam;
        var buttons = new (string, UnityAction, UnityAction)[]
        {
            ("Up", gui.UpPointerDown, gui.UpPointerUp), ("Down", gui.DownPointDown, gui.DownPointerUp),
            ("Left", gui.LeftPointerDown, gui.LeftPointerUp), ("Right", gui.RightPointerDown, gui.RightPointerUp),
            ("RotateXPlus", gui.RotateXPlusPointerDown, gui.RotateXPlusPointerUp), ("RotateXMinus", gui.RotateXMinusPointerDown, gui.RotateXMinusPointerUp),
            ("RotateYPlus", gui.RotateYPlusPointerDown, gui.RotateYPlusPointerUp), ("RotateYMinus", gui.RotateYMinusPointerDown, gui.RotateYMinusPointerUp),
        };
        float x = 0f;
        foreach (var (name, down, up) in buttons)
        {
            var trigger = Rect(name, gui.transform, new Vector2(x += 100f, 400f), new Vector2(90f, 90f)).gameObject.AddComponent<EventTrigger>();
            foreach (var (id, call) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddListener(_ => call());
                trigger.triggers.Add(entry);
            }
        }
        return gui;
    }

    static Sprite Icon(string name)
    {
        var sprite = BlankSprite();
        sprite.name = name;
        return sprite;
    }

    // A tool held before the camera (inactive until chosen), with its default model and the parent mods' models go under.
    static void Tool(string name, Camera cam, out GameObject tool, out GameObject model, out Transform parent)
    {
        tool = Node(name, cam.transform, false);
        parent = tool.transform;
        model = Node("Model", parent);
    }

    // A bar of five slot buttons (Image; the quick-access panel's select their slot, the inventory's empty theirs) and its
    // colours; the injector sets the rest.
    static T QuickAccessBar<T>(string name, Transform parent) where T : Component
    {
        var bar = Add<T>(name, parent);
        var inventory = parent.GetComponent<InventoryPopup>();
        var buttons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int slot = i;
            buttons[i] = Rect("Slot" + i, bar.transform, new Vector2(100f * i, 50f), new Vector2(90f, 90f)).gameObject;
            if (bar is QuickAccessPanel panel) buttons[i].AddComponent<Button>().onClick.AddListener(() => panel.OnButtonClicked(slot));
            else buttons[i].AddComponent<Button>().onClick.AddListener(() => inventory.OnQuickAccessItemRemovedClicked(slot));
        }
        typeof(T).GetField("Buttons").SetValue(bar, buttons);
        typeof(T).GetField("EmptyColor").SetValue(bar, Color.clear);
        typeof(T).GetField("ItemColor").SetValue(bar, Color.white);
        return bar;
    }

    // A panel with a child per GameObject, Text, Image, InputField, Transform field it names (inactive, as the game opens it).
    static T Panel<T>(string name, Transform canvas) where T : Component
    {
        var panel = Add<T>(name, canvas, false);
        foreach (var field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(panel, Node(field.Name, panel.transform, false));
            else if (field.FieldType == typeof(Transform) || field.FieldType == typeof(RectTransform)) field.SetValue(panel, Rect(field.Name, panel.transform, Vector2.zero, Vector2.zero).GetComponent(field.FieldType));
            else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image) || field.FieldType == typeof(InputField))
                field.SetValue(panel, Node(field.Name, panel.transform).AddComponent(field.FieldType));
        }
        return panel;
    }

    static InventoryPopup Inventory(Transform canvas)
    {
        var inventory = Panel<InventoryPopup>("InventoryPopup", canvas);
        inventory.FirstButton = Rect("Item", inventory.Content, Vector2.zero, new Vector2(90f, 90f)).gameObject;
        inventory.FirstButton.AddComponent<Button>();
        inventory.EmptyColor = Color.clear;
        inventory.ItemColor = Color.white;
        Button("AddButton", inventory.transform, inventory.OnAddToQuickAccessClick);
        Button("CloseButton", inventory.transform, inventory.Close);
        Button("InventoryButton", canvas, inventory.ShowPopup);
        return inventory;
    }

    static ShopPopup Shop(Transform canvas)
    {
        var shop = Panel<ShopPopup>("ShopPopup", canvas);
        var product = Add<ProductButton>("ProductButton", Node("Prefabs", shop.transform, false).transform);
        product.gameObject.AddComponent<Button>();
        product.PriceText = Add<Text>("Price", product.transform);
        product.Picture = Add<Image>("Picture", product.transform);
        product.Lamp = Node("Lamp", product.transform);
        product.Discount50 = Node("Discount50", product.transform);
        shop.ButtonPrefab = product.gameObject;
        shop.ButtonBuy.AddComponent<Button>().onClick.AddListener(shop.OnBuyClicked);
        shop.ButtonWatchAd.AddComponent<Button>().onClick.AddListener(shop.WatchRewardedAd);
        Button("CloseButton", shop.transform, shop.Close);
        Button("ShopButton", canvas, shop.ShowPopup);
        return shop;
    }
}
