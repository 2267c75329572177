using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Driving a built vehicle, wiring it through ConnectionRules and the block setup popups, in the world scene the player
// starts, with the car rig and popups from player's builders and blocks copied from the scene's prefabs.
public class VehicleTests : GameTest
{
    ConnectionRules rules;
    Root root;

    void StartWorld()
    {
        Program.Start(null);
        rules = new ConnectionRules { LinePrefab = Scenes.Node("Line", null, false) };
        rules.LinePrefab.AddComponent<LineRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        rules.LinePrefab.AddComponent<LineRendererInit>();
        root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Frames();
    }

    // The part of a block prefab the scene holds for its type (kept if the prefab already has it).
    static T Part<T>(GameObject go) where T : Component => go.GetComponent<T>() ? go.GetComponent<T>() : go.AddComponent<T>();

    // As BuildController places a block: a copy of the prefab (with its wiring point) under the root.
    MultiBlock Place(BlockType type, float x, System.Action<GameObject> prefabParts = null)
    {
        var prefab = Scenes.BlockPrefab(type);
        var connection = Part<Connection>(prefab);
        connection.Type = type;
        connection.MainObject = prefab;
        connection.OtherConnections ??= new System.Collections.Generic.List<Connection>();
        prefabParts?.Invoke(prefab);
        var mb = Object.Instantiate(prefab, root.transform.TransformPoint(new Vector3(x, 0f, 0f)), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    MultiBlock Seat(float x) => Place(BlockType.DriverSeat, x, go =>
    {
        var seat = Part<DriverSeat>(go);
        seat.Connection = go.GetComponent<Connection>();
        seat.FirstPersonCamera = go.transform.Find("Head") ?? Scenes.Node("Head", go.transform).transform;
    });

    MultiBlock Engine(float x) => Place(BlockType.Engine, x, go => Part<Engine>(go).SignalReceiver = Part<MultiSignalReceiver>(go));

    MultiBlock PushButton(float x) => Place(BlockType.PushButton, x, go =>
    {
        Part<PushButton>(go).SignalSender = Part<SignalSender>(go);
        go.GetComponent<PushButton>().IndexText = Part<TextMesh>(go);
    });

    // A bearing on the block's right side, jointed to a wheel root, with its wiring point.
    Bearing Bearing(MultiBlock on)
    {
        var bearing = Scenes.Add<Bearing>("Bearing", on.transform);
        bearing.ParentBlock = on.Blocks[0];
        bearing.Side = BearingSide.Right;
        bearing.RotationIcon = Scenes.Node("RotationIcon", bearing.transform, false);
        bearing.IndexText = bearing.gameObject.AddComponent<TextMesh>();
        var connection = Scenes.Add<Connection>("BearingConnection", bearing.transform);
        connection.Type = BlockType.Bearing;
        connection.MainObject = bearing.gameObject;
        connection.OtherConnections = new System.Collections.Generic.List<Connection>();
        var joint = root.gameObject.AddComponent<ConfigurableJoint>();
        joint.connectedBody = new GameObject("wheel").AddComponent<Rigidbody>();
        on.Blocks[0].SetJointBySide(BearingSide.Right, joint);
        return bearing;
    }

    static Connection Wire(Component c) => c.GetComponentsInChildren<Connection>().First(k => k.MainObject == c.gameObject);

    // The rig DependencyInjector joins: the first-person player, the follow camera, the car's HUD and its controller.
    CarController Rig()
    {
        var car = Scenes.Add<CarController>("CarController", null, false);
        car.CamerasManager = new GameObject("Cameras").AddComponent<VehicleCameraController>();
        car.CamerasManager.AerialCamera = Scenes.Node("Player");
        car.CamerasManager.CharacterObject = Scenes.Node("CharacterUI");
        car.CamerasManager.FollowCameraObject = Scenes.CarCamera();
        car.CamerasManager.CarUIObject = Scenes.CarUIObject();
        car.CamerasManager.CarObject = car.gameObject;
        return car;
    }

    // As BuildController.EnterVehicleClicked does for the seat at aim.
    static void Enter(CarController car, DriverSeat seat)
    {
        car.Init(seat);
        car.CamerasManager.AttachCarWithInitFollowAllOff(seat.transform);
    }

    [Fact]
    public void InTheSeatWDrivesTheWiredEngineAndItsBearingAndQGetsOut()
    {
        StartWorld();
        var seat = Seat(0f).GetComponent<DriverSeat>();
        var engine = Engine(0.5f).GetComponent<Engine>();
        var bearing = Bearing(Place(BlockType.WoodBlock, 1f));
        var steer = Bearing(Place(BlockType.WoodBlock, 2f));
        rules.RaiseConnect(Wire(seat), Wire(engine));
        rules.RaiseConnect(Wire(engine), Wire(bearing));
        rules.RaiseConnect(Wire(seat), Wire(steer));
        engine.BaseSpeed = 10f;
        var car = Rig();
        Enter(car, seat);
        Assert.True(car.CamerasManager.CarUIObject.activeSelf);
        Assert.False(car.CamerasManager.AerialCamera.activeSelf);
        Assert.Same(seat.transform, car.CamerasManager.FollowCameraObject.GetComponent<SmoothFollow>().target);
        Frames(5);
        Assert.Equal(0f, engine.CurrentSpeed);
        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.A, true);
        Frames(30);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.A, false);
        Assert.InRange(engine.CurrentSpeed, 0.1f, 10f);
        var axle = root.GetComponents<ConfigurableJoint>();
        Assert.Equal(Vector3.right, axle[0].targetAngularVelocity.normalized);
        Assert.InRange(axle[0].targetAngularVelocity.x, engine.CurrentSpeed - 0.5f, engine.CurrentSpeed);
        Assert.Equal(Quaternion.AngleAxis(30f, Vector3.right), axle[1].targetRotation);
        Vector3 behind = car.CamerasManager.FollowCameraObject.transform.position;
        Assert.True(Vector3.Distance(behind, seat.transform.position) > 1f);
        Input.SetKey(KeyCode.Q, true);
        Frames();
        Input.SetKey(KeyCode.Q, false);
        Assert.Equal(0f, engine.CurrentSpeed);
        Assert.True(car.CamerasManager.AerialCamera.activeSelf);
        Assert.False(car.CamerasManager.CarUIObject.activeSelf);
        Assert.Equal(VehicleCameraController.ViewMode.Character, car.CamerasManager.currentMode);
        Assert.Equal(seat.transform.position + Vector3.up * 2f, car.CamerasManager.AerialCamera.transform.position);
    }

    [Fact]
    public void CarUIHasAButtonPerWiredSwitchAndPushButtonAndTheCameraButtonCyclesModes()
    {
        StartWorld();
        var seat = Seat(0f).GetComponent<DriverSeat>();
        var sw = Place(BlockType.Switch, 0.5f).GetComponent<Switcher>();
        var push = PushButton(1f).GetComponent<PushButton>();
        rules.RaiseConnect(Wire(sw), Wire(seat));
        rules.RaiseConnect(Wire(push), Wire(seat));
        var car = Rig();
        Enter(car, seat);
        var ui = car.CamerasManager.CarUIObject.GetComponent<CarUI>();
        Assert.Equal(2, ui.ButtonsRoot.childCount);
        Assert.True(Program.Click("CarUI/Buttons/SwitcherButton(Clone)"));
        Assert.True(sw.IsOn);
        Assert.Equal(Color.green, ui.ButtonsRoot.GetChild(0).GetComponent<Image>().color);
        Assert.True(Program.Touch("CarUI/Buttons/PushButton2", true, Vector2.zero));
        Frames(2);
        Assert.True(push.IsOn);
        Program.Touch("CarUI/Buttons/PushButton2", false, Vector2.zero);
        Frames(2);
        Assert.False(push.IsOn);

        var follow = car.CamerasManager.FollowCameraObject.GetComponent<SmoothFollow>();
        Program.Click("CarUI/ZoomButtons/ZoomOut");
        Assert.Equal(1.1f, follow.ZoomMultiplierSmooth, 3);
        Program.Click("CarUI/CameraButton");
        Assert.Equal(CarUI.CameraMode.FirstPerson, ui.CurrentCameraMode);
        Assert.Same(seat.FirstPersonCamera, follow.transform.parent);
        Assert.False(follow.enabled);
        Program.Click("CarUI/CameraButton");
        Assert.Equal(CarUI.CameraMode.SmoothFollow, ui.CurrentCameraMode);
        Assert.True(follow.enabled);
        // The reset toggle that a loaded save and the exits use switches the same way.
        ui.ToggleCameraModeReset();
        Assert.Equal(CarUI.CameraMode.FirstPerson, ui.CurrentCameraMode);
        Assert.False(follow.enabled);
        car.ExitCar();
        Assert.Equal(CarUI.CameraMode.SmoothFollow, ui.CurrentCameraMode);
        Assert.Null(follow.transform.parent);
    }

    [Fact]
    public void ConnectionRulesRefusesLinksItHasNoRuleForOrNoRoomFor()
    {
        StartWorld();
        var seat = Seat(0f).GetComponent<DriverSeat>();
        var engine = Engine(0.5f).GetComponent<Engine>();
        var other = Engine(1f).GetComponent<Engine>();
        var pixel = Place(BlockType.Pixel, 1.5f).GetComponent<Pixel>();
        Assert.False(rules.HasHandler(Wire(seat), Wire(pixel)));
        Assert.True(rules.HasHandler(Wire(engine), Wire(seat)));
        var bearing = Bearing(Place(BlockType.WoodBlock, 2f));
        rules.RaiseConnect(Wire(engine), Wire(bearing));
        // A bearing driven by one engine is no longer neutral: a second engine is refused.
        rules.RaiseConnect(Wire(other), Wire(bearing));
        Assert.Equal(new[] { bearing }, engine.Bearings);
        Assert.Empty(other.Bearings);
        Assert.Single(Wire(bearing).IncomingConnections);
        rules.RaiseDisconnect(Wire(engine), Wire(bearing));
        Assert.True(bearing.IsNeutral);
        Assert.Empty(Wire(bearing).IncomingConnections);
        rules.RaiseConnect(Wire(other), Wire(bearing));
        Assert.Equal(new[] { bearing }, other.Bearings);
    }

    [Fact]
    public void EachSetupPopupsChangeReachesItsBlock()
    {
        StartWorld();
        var canvas = Scenes.Node("Canvas").transform;
        Scenes.SetupPopups(canvas);
        T Popup<T>() where T : Component => canvas.Find(typeof(T).Name).GetComponent<T>();

        var engine = Engine(0f).GetComponent<Engine>();
        Popup<EngineSetupPopup>().ShowPopup(engine);
        Input.SetKey(KeyCode.X, true);
        Frames();
        Input.SetKey(KeyCode.X, false);
        Assert.Equal(2f, engine.BaseSpeed);
        Assert.Equal(2f, engine.CurrentSpeed);

        var jet = Place(BlockType.Thruster, 0.5f, go =>
        {
            var part = Part<JetEngine>(go);
            part.SignalReceiver = Part<MultiSignalReceiver>(go);
            part.MultiBlock = go.GetComponent<MultiBlock>();
            part.FlameEffect = go.transform.Find("Flame")?.gameObject ?? Scenes.Node("Flame", go.transform, false);
            part.ForceDir = go.transform;
            part.AudioSource = Part<AudioSource>(go);
        }).GetComponent<JetEngine>();
        Popup<JetEngineSetupPopup>().ShowPopup(jet);
        Popup<JetEngineSetupPopup>().Slider.value = 7f;
        Assert.Equal(7f, jet.Throttle);

        var timer = Place(BlockType.Timer, 1f).GetComponent<Timer>();
        Popup<TimerSetupPopup>().ShowPopup(timer);
        Popup<TimerSetupPopup>().SecondsSlider.value = 2f;
        Popup<TimerSetupPopup>().TicksSlider.value = 5f;
        Assert.Equal(85, timer.BufferSize);

        var speech = Place(BlockType.SpeechBlock, 1.5f).GetComponent<SpeechBlock>();
        var speechPopup = Popup<SpeechSetupPopup>();
        speechPopup.ShowPopup(speech);
        Program.Type("Canvas/SpeechSetupPopup/InputField", "good morning");
        speechPopup.BaseFrequencySlider.value = 300f;
        speechPopup.VoiceDropDown.value = 2;
        Assert.Equal(("good morning", 300, 2), (speech.Text, speech.BaseFrequency, speech.Voice));
        speech.SignalReceiver.InvokeSignalReceived(true, System.Guid.NewGuid());
        Assert.Equal("good morning", Caldanor.Klattersynth.SpeechSynth.Spoken.Last());

        var sign = Place(BlockType.Sign, 2f, go =>
        {
            Part<Sign>(go).TextUI = Part<Text>(go);
            go.GetComponent<Sign>().BackgroundRenderer = go.GetComponentInChildren<MeshRenderer>(true);
        }).GetComponent<Sign>();
        sign.TextColor = Color.black;
        sign.BackgroundColor = Color.yellow;
        Popup<SignSetupPopup>().ShowPopup(sign);
        Program.Click("Canvas/SignSetupPopup/BackgroundColorButton");
        Assert.Equal((Color32)Color.yellow, CyraVia.UI.UI_ColorPicker.ShownColor);
        CyraVia.UI.UI_ColorPicker.Choose(Color.cyan);
        Assert.Equal(Color.cyan, sign.BackgroundColor);
        Assert.Equal(Color.black, sign.TextColor);

        var bearing = Bearing(Place(BlockType.WoodBlock, 3f));
        var controller = Place(BlockType.Controller, 2.5f, go => Part<Controller>(go).SignalReceiver = Part<MultiSignalReceiver>(go)).GetComponent<Controller>();
        rules.RaiseConnect(Wire(controller), Wire(bearing));
        var controllerPopup = Popup<ControllerSetupPopup>();
        controllerPopup.ShowPopup(controller);
        Program.Click("Canvas/ControllerSetupPopup/Scroll/Content/ItemsPanel/Items/Row(Clone)/Rotation1");
        Program.Click("Canvas/ControllerSetupPopup/EditButtons/IncButton");
        Program.Click("Canvas/ControllerSetupPopup/EditButtons/IncButton");
        controllerPopup.LoopToggle.isOn = true;
        Program.Click("Canvas/ControllerSetupPopup/CloseButton");
        Assert.Equal(new[] { 0, 30, 0, 0, 0, 0, 0 }, controller.Bearings[0].Values);
        Assert.True(controller.IsLooped);
        Assert.False(controllerPopup.gameObject.activeSelf);

        var hover = Place(BlockType.HoverEngine, 3.5f, go => Part<HoverEngine>(go).SignalReceiver = Part<MultiSignalReceiver>(go)).GetComponent<HoverEngine>();
        Popup<HoverEngineSetupPopup>().ShowPopup(hover);
        Popup<HoverEngineSetupPopup>().Slider.value = 5f;
        Assert.Equal(2.5f, hover.HoverLevel);
        var sensor = Place(BlockType.Sensor, 4f, go => Part<Sensor>(go).SignalSender = Part<SignalSender>(go)).GetComponent<Sensor>();
        Popup<SensorSetupPopup>().ShowPopup(sensor);
        Popup<SensorSetupPopup>().Slider.value = 8f;
        Program.Click("Canvas/SensorSetupPopup/ModeButton");
        Assert.Equal((8, true), (sensor.RayLength, sensor.SwitchMode));
    }
}
