/*
 * Builds small vehicles in the world scene from copies of block prefabs under a kinematic root. It
 * wires them through the build controller's ConnectionRules and checks driving, the in-car UI and
 * each setup popup. StartWorld must run first, since it sets the injector, rules and root that
 * Place, Bearing and Wire use. Each bearing is faked by a ConfigurableJoint on the root connected
 * to a new wheel body, so the drive and steering can be read straight from the joints' targets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Driving a built vehicle, wiring it through ConnectionRules and the block setup popups, in the world scene the player
// starts, with the car rig and popups from player's builders and blocks copied from the scene's prefabs.
public class VehicleTests : GameTest
{
    /// <summary>
    /// These fields are set by StartWorld. xUnit creates a new class instance for each test, so
    /// they never carry over between tests.
    /// </summary>
    DependencyInjector injector;
    ConnectionRules rules;
    Root root;

    // The world scene as the player starts it; its BuildController's connection rules wire the blocks.
    void StartWorld()
    {
        Program.Start(null);
        injector = Object.FindObjectOfType<DependencyInjector>();
        rules = injector.BuildController.ItemsConnector;
        // Each test gets a fresh root high above the terrain. The root is kinematic, so physics
        // does not move the test vehicle while frames run.
        root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        root.transform.position = new Vector3(0f, 50f, 0f);
        // One frame lets the scene start before any block is placed.
        Frames();
    }

    // As BuildController places a block: a copy of the scene's prefab under the root.
    MultiBlock Place(BlockType type, float x)
    {
        // x runs along the root's local right. The copy takes the root's rotation and is parented
        // under it.
        var mb = Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(new Vector3(x, 0f, 0f)), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
        // These two calls register the copy with the root, so it counts as part of the vehicle and
        // its mass.
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    // A bearing on the block's right side, jointed to a wheel, from the scene's bearing prefab.
    Bearing Bearing(MultiBlock on)
    {
        var bearing = Object.Instantiate(injector.BearingPrefab, on.transform).GetComponentInChildren<Bearing>();
        // The bearing belongs to the block's first part and its right side, the same side under
        // which the joint is stored.
        bearing.ParentBlock = on.Blocks[0];
        bearing.Side = BearingSide.Right;
        // Each call adds one more joint to the root. The driving test reads the drive bearing's
        // joint as the first and the steering one as the second.
        var joint = root.gameObject.AddComponent<ConfigurableJoint>();
        joint.connectedBody = new GameObject("wheel").AddComponent<Rigidbody>();
        on.Blocks[0].SetJointBySide(BearingSide.Right, joint);
        return bearing;
    }

    /// <summary>
    /// A bearing's connection sits under its RootObject. Any other block's connection is on the
    /// MultiBlock found upwards from the component.
    /// </summary>
    static Connection Wire(Component c) => c is Bearing b ? b.RootObject.GetComponentInChildren<Connection>() : c.GetComponentInParent<MultiBlock>().Connection;

    // Aims the camera (and the scene's BuildController on it) at the block from two metres in front of it; a physics step
    // shows its context buttons.
    void Aim(Component block)
    {
        // The camera sits 2 m back on −z and looks along +z, so the aim ray meets the block's near
        // face.
        Program.Aim(block.transform.position + new Vector3(0f, 0f, -2f), Vector3.forward);
        // Three frames let the physics step and the UI update pass before any context button is
        // clicked.
        Frames(3);
    }

    // Aims at the seat and clicks "enter vehicle".
    void Enter(DriverSeat seat)
    {
        Aim(seat);
        // Asserted here, so a missing enter button fails at once instead of in later checks.
        Assert.True(Program.Click("Canvas/EnterVehicleButton"));
    }

    [Fact]
    public void InTheSeatWDrivesTheWiredEngineAndItsBearingAndQGetsOut()
    {
        StartWorld();
        var seat = Place(BlockType.DriverSeat, 0f).GetComponent<DriverSeat>();
        var engine = Place(BlockType.Engine, 0.5f).GetComponent<Engine>();
        var bearing = Bearing(Place(BlockType.WoodBlock, 1f));
        var steer = Bearing(Place(BlockType.WoodBlock, 2f));
        // The seat drives the engine and the engine turns the first bearing. The seat is also
        // wired straight to the second bearing, which makes that one the steering bearing.
        rules.RaiseConnect(Wire(seat), Wire(engine));
        rules.RaiseConnect(Wire(engine), Wire(bearing));
        rules.RaiseConnect(Wire(seat), Wire(steer));
        // A base speed of 10 is the top of the speed range checked after driving.
        engine.BaseSpeed = 10f;
        var car = injector.CarController;
        Enter(seat);
        Assert.True(car.CamerasManager.CarUIObject.activeSelf);
        Assert.False(car.CamerasManager.AerialCamera.activeSelf);
        Assert.Same(seat.transform, car.CamerasManager.FollowCameraObject.GetComponent<SmoothFollow>().target);
        Frames(5);
        // Sitting in the seat without input leaves the engine stopped.
        Assert.Equal(0f, engine.CurrentSpeed);
        Input.SetKey(KeyCode.W, true);
        Input.SetKey(KeyCode.A, true);
        // 30 frames of W and A: W speeds the engine up toward its base speed, and A turns the
        // steering bearing.
        Frames(30);
        Input.SetKey(KeyCode.W, false);
        Input.SetKey(KeyCode.A, false);
        Assert.InRange(engine.CurrentSpeed, 0.1f, 10f);
        var axle = root.GetComponents<ConfigurableJoint>();
        Assert.Equal(Vector3.right, axle[0].targetAngularVelocity.normalized);
        // The drive joint spins about +x at no more than the engine's current speed and no less
        // than 0.5 below it.
        Assert.InRange(axle[0].targetAngularVelocity.x, engine.CurrentSpeed - 0.5f, engine.CurrentSpeed);
        // After holding A, the steering joint's target is a 30° rotation about x.
        Assert.Equal(Quaternion.AngleAxis(30f, Vector3.right), axle[1].targetRotation);
        Vector3 behind = car.CamerasManager.FollowCameraObject.transform.position;
        // While driving, the follow camera stays more than a metre from the seat.
        Assert.True(Vector3.Distance(behind, seat.transform.position) > 1f);
        // One frame of Q leaves the car. The engine stops and the aerial camera and character view
        // return, placed 2 m above the seat.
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
        var seat = Place(BlockType.DriverSeat, 0f).GetComponent<DriverSeat>();
        var sw = Place(BlockType.Switch, 0.5f).GetComponent<Switcher>();
        var push = Place(BlockType.PushButton, 1f).GetComponent<PushButton>();
        rules.RaiseConnect(Wire(sw), Wire(seat));
        rules.RaiseConnect(Wire(push), Wire(seat));
        var car = injector.CarController;
        Enter(seat);
        var ui = car.CamerasManager.CarUIObject.GetComponent<CarUI>();
        // The car UI builds one button for each wired switch and push button, so two here.
        Assert.Equal(2, ui.ButtonsRoot.childCount);
        // A switch button toggles on a single click and turns green. A push button is on only
        // while touched, which is checked across press and lift with two frames each.
        Assert.True(Program.Click("Canvas/CarUI/Buttons/SwitcherButton(Clone)"));
        Assert.True(sw.IsOn);
        Assert.Equal(Color.green, ui.ButtonsRoot.GetChild(0).GetComponent<Image>().color);
        Assert.True(Program.Touch("Canvas/CarUI/Buttons/PushButton2", true, Vector2.zero));
        Frames(2);
        Assert.True(push.IsOn);
        Program.Touch("Canvas/CarUI/Buttons/PushButton2", false, Vector2.zero);
        Frames(2);
        Assert.False(push.IsOn);

        var follow = car.CamerasManager.FollowCameraObject.GetComponent<SmoothFollow>();
        Program.Click("Canvas/CarUI/ZoomButtons/ZoomOut");
        // One zoom-out step sets the smoothed zoom multiplier to 1.1.
        Assert.Equal(1.1f, follow.ZoomMultiplierSmooth, 3);
        // CameraButton alternates between two modes. First person reparents the follow camera
        // under the seat's first-person point and disables following; smooth follow turns it back
        // on.
        Program.Click("Canvas/CarUI/CameraButton");
        Assert.Equal(CarUI.CameraMode.FirstPerson, ui.CurrentCameraMode);
        Assert.Same(seat.FirstPersonCamera, follow.transform.parent);
        Assert.False(follow.enabled);
        Program.Click("Canvas/CarUI/CameraButton");
        Assert.Equal(CarUI.CameraMode.SmoothFollow, ui.CurrentCameraMode);
        Assert.True(follow.enabled);
        // The reset toggle that a loaded save and the exits use switches the same way.
        ui.ToggleCameraModeReset();
        Assert.Equal(CarUI.CameraMode.FirstPerson, ui.CurrentCameraMode);
        Assert.False(follow.enabled);
        // Leaving the car resets to smooth follow and unparents the camera, even from first
        // person.
        car.ExitCar();
        Assert.Equal(CarUI.CameraMode.SmoothFollow, ui.CurrentCameraMode);
        Assert.Null(follow.transform.parent);
    }

    [Fact]
    public void ConnectionRulesRefusesLinksItHasNoRuleForOrNoRoomFor()
    {
        StartWorld();
        var seat = Place(BlockType.DriverSeat, 0f).GetComponent<DriverSeat>();
        var engine = Place(BlockType.Engine, 0.5f).GetComponent<Engine>();
        var other = Place(BlockType.Engine, 1f).GetComponent<Engine>();
        var pixel = Place(BlockType.Pixel, 1.5f).GetComponent<Pixel>();
        // There is no rule for seat to pixel, but there is one for engine to seat.
        Assert.False(rules.HasHandler(Wire(seat), Wire(pixel)));
        Assert.True(rules.HasHandler(Wire(engine), Wire(seat)));
        var bearing = Bearing(Place(BlockType.WoodBlock, 2f));
        rules.RaiseConnect(Wire(engine), Wire(bearing));
        // A bearing driven by one engine is no longer neutral: a second engine is refused.
        rules.RaiseConnect(Wire(other), Wire(bearing));
        // The refused link leaves the second engine with no bearings and the bearing with a single
        // incoming connection.
        Assert.Equal(new[] { bearing }, engine.Bearings);
        Assert.Empty(other.Bearings);
        Assert.Single(Wire(bearing).IncomingConnections);
        // Disconnecting makes the bearing neutral again and clears its incoming links, so the
        // second engine is then accepted.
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
        // Popups are looked up by their type name as direct children of Canvas. Transform.Find
        // also returns inactive children, so a closed popup can still be found.
        T Popup<T>() where T : Component => GameObject.Find("Canvas").transform.Find(typeof(T).Name).GetComponent<T>();
        // Aim at the block, click its context button: its popup opens for it.
        T Open<T>(Component block, string button) where T : Component
        {
            Aim(block);
            Assert.True(Program.Click("Canvas/" + button));
            Assert.True(Popup<T>().gameObject.activeSelf);
            return Popup<T>();
        }

        var engine = Place(BlockType.Engine, 0f).GetComponent<Engine>();
        Open<EngineSetupPopup>(engine, "SetupEngineButton");
        // One frame of X while the engine popup is open sets both base and current speed to 2.
        Input.SetKey(KeyCode.X, true);
        Frames();
        Input.SetKey(KeyCode.X, false);
        Assert.Equal(2f, engine.BaseSpeed);
        Assert.Equal(2f, engine.CurrentSpeed);

        var jet = Place(BlockType.Thruster, 0.5f).GetComponent<JetEngine>();
        // Setting a slider's value raises its onValueChanged, so the change reaches the block with
        // no click.
        Open<JetEngineSetupPopup>(jet, "SetupJetEngineButton").Slider.value = 7f;
        Assert.Equal(7f, jet.Throttle);

        var timer = Place(BlockType.Timer, 1f).GetComponent<Timer>();
        Open<TimerSetupPopup>(timer, "SetupTimerButton");
        Popup<TimerSetupPopup>().SecondsSlider.value = 2f;
        Popup<TimerSetupPopup>().TicksSlider.value = 5f;
        // Two seconds and five ticks give the timer a buffer size of 85.
        Assert.Equal(85, timer.BufferSize);

        var speech = Place(BlockType.SpeechBlock, 1.5f).GetComponent<SpeechBlock>();
        var speechPopup = Open<SpeechSetupPopup>(speech, "SetupSpeechButton");
        Program.Type("Canvas/SpeechSetupPopup/InputField", "good morning");
        speechPopup.BaseFrequencySlider.value = 300f;
        speechPopup.VoiceDropDown.value = 2;
        // The typed text, the base frequency and the dropdown's voice index each reach the block.
        Assert.Equal(("good morning", 300, 2), (speech.Text, speech.BaseFrequency, speech.Voice));
        speech.SignalReceiver.InvokeSignalReceived(true, System.Guid.NewGuid());
        Assert.Equal("good morning", Strobotnik.Klattersynth.SpeechSynth.Spoken.Last());
        Assert.True(Program.Click("Canvas/SpeechSetupPopup/CloseButton"));
        Assert.False(speechPopup.gameObject.activeSelf);

        var sign = Place(BlockType.Sign, 2f).GetComponent<Sign>();
        sign.TextColor = Color.black;
        sign.BackgroundColor = Color.yellow;
        Open<SignSetupPopup>(sign, "SetupSignButton");
        Program.Click("Canvas/SignSetupPopup/BackgroundColorButton");
        // The colour picker opens showing the sign's current background. Choosing cyan then
        // changes only the background, not the text colour.
        Assert.Equal((Color32)Color.yellow, SixThreeZero.UI.UI_ColorPicker.ShownColor);
        SixThreeZero.UI.UI_ColorPicker.Choose(Color.cyan);
        Assert.Equal(Color.cyan, sign.BackgroundColor);
        Assert.Equal(Color.black, sign.TextColor);
        Program.Type("Canvas/SignSetupPopup/InputField", "no entry");
        Assert.True(Program.Click("Canvas/SignSetupPopup/CloseButton"));
        // Closing the sign popup also leaves the speech popup's dark backdrop hidden.
        Assert.False(Popup<SignSetupPopup>().gameObject.activeSelf || speechPopup.DarkBack.activeSelf);
        Assert.Equal(("no entry", "good morning"), (sign.Text, speech.Text));

        var bearing = Bearing(Place(BlockType.WoodBlock, 3f));
        var controller = Place(BlockType.Controller, 2.5f).GetComponentInChildren<Controller>();
        rules.RaiseConnect(Wire(controller), Wire(bearing));
        var controllerPopup = Open<ControllerSetupPopup>(controller, "SetupControllerButton");
        // The Rotation1 cell of the wired bearing's row is selected and incremented twice. The
        // result is 30 in the second slot, so each step adds 15.
        Program.Click("Canvas/ControllerSetupPopup/Scroll/Content/ItemsPanel/Items/Row(Clone)/Rotation1");
        Program.Click("Canvas/ControllerSetupPopup/EditButtons/IncButton");
        Program.Click("Canvas/ControllerSetupPopup/EditButtons/IncButton");
        controllerPopup.LoopToggle.isOn = true;
        Program.Click("Canvas/ControllerSetupPopup/CloseButton");
        Assert.Equal(new[] { 0, 30, 0, 0, 0, 0, 0 }, controller.Bearings[0].Values);
        Assert.True(controller.IsLooped);
        Assert.False(controllerPopup.gameObject.activeSelf);

        var hover = Place(BlockType.HoverEngine, 3.5f).GetComponent<HoverEngine>();
        Open<HoverEngineSetupPopup>(hover, "SetupHoverEngineButton").Slider.value = 5f;
        // The hover slider value 5 becomes a hover level of 2.5, half the slider value.
        Assert.Equal(2.5f, hover.HoverLevel);
        var sensor = Place(BlockType.Sensor, 4f).GetComponent<Sensor>();
        Open<SensorSetupPopup>(sensor, "SetupSensorButton").Slider.value = 8f;
        Program.Click("Canvas/SensorSetupPopup/ModeButton");
        // The sensor takes the slider value as its ray length, and ModeButton turns its switch
        // mode on.
        Assert.Equal((8, true), (sensor.RayLength, sensor.SwitchMode));
    }
}
