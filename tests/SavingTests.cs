/*
 * Exercises level saving and loading end to end. Roots and blocks are built in the world scene or
 * by hand, written through LevelSaver, and read back either as a rebuilt scene or as decompressed
 * JSON, then compared by root, block state, wire and joint. Menus are driven through Program's
 * scripted clicks and aims: the pause menu, the slot list, the create menu and the catalogue. A
 * loopback HttpListener serves the catalogue, the build-battle settings and uploads. Every test
 * shares the LevelSaver.Instance singleton and the save files under
 * Application.persistentDataPath, named name_version_suffix by SavePath.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Save and load: LevelSaver's file, the slot list, the shared levels, the new-world screen.
public class SavingTests : GameTest, IDisposable
{
    // LevelSaver is a plain singleton: a level left loaded here would be rebuilt by the next test's world scene.
    public new void Dispose()
    {
        LevelSaver.Instance.CurrentLevel = null;
        base.Dispose();
    }

    // As BuildController places a block: a copy of the prefab under the root, then Root.PutAndRecalculateMass.
    static MultiBlock Place(Root root, BlockType type, float x)
    {
        // TransformPoint puts the block x units along the root's own X axis; for example, x = 0.5
        // on a ground root at the origin lands at world (0.5, 0, 0). The copy takes the root's
        // rotation and is parented to it.
        var go = UnityEngine.Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(new Vector3(x, 0f, 0f)), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    /// <summary>
    /// The Rigidbody is kinematic, so the root stays where it is set between frames. Its body can
    /// also serve as a joint's connectedBody, as the ground's does in BuildLevel.
    /// </summary>
    static Root NewRoot(string name, Vector3 position)
    {
        var root = new GameObject(name).AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        root.transform.position = position;
        return root;
    }

    // A world with a ground root (a painted cube, a set-up switch wired to a timer, a bearing on the switch) and a dynamic
    // root jointed to that bearing; the player, the quick-access bar and the camera as the injector hands them over.
    LevelSaver BuildLevel(out Root ground, out Root car)
    {
        // Started with no scene name, before any root exists; other tests pass "Menu" or
        // "BuildBattleLobby" here.
        Program.Start(null);
        ground = NewRoot("Ground", Vector3.zero);
        car = NewRoot("object", new Vector3(0f, 2f, 0f));
        // One frame passes after the roots are created, so their start-up callbacks have run
        // before the saver is set up around the ground root.
        Frames();
        var saver = Scenes.LevelSaverObject(ground);
        saver.SaveName = "MyWorld";
        saver.MapName = "BigWorld";
        saver.PlayerTransform = new GameObject("Player").transform;
        saver.PlayerTransform.position = new Vector3(1f, 2f, 3f);
        saver.QuickAccess = new SlotAllocator();
        // Five entries; the saved level must give them back in this order as QuickAccess.
        saver.QuickAccess.Slots = new[] { 31, 0, 1, 2, 5 };
        saver.PartSelector = new GameObject("PartSelector").AddComponent<VehicleCameraController>();

        var cube = Place(ground, BlockType.Cube, 0f);
        // The paint goes on the first renderer's material and comes back as the cube's single
        // saved colour.
        cube.MeshRenderers[0].material.SetColor("_SecondaryColor", Color.red);
        var sw = Place(ground, BlockType.Switch, 0.5f);
        // Switch state is set directly on its Switcher; the load test expects IsOn and Index 3
        // back.
        sw.GetComponent<Switcher>().IsOn = true;
        sw.GetComponent<Switcher>().Index = 3;
        var timer = Place(ground, BlockType.Timer, 1f);
        // The wire is recorded only on the switch's outgoing side and has no line renderer. After
        // the round trip, the switch lists the timer's connection GUID while the timer's own
        // ConnectionsCount stays 0.
        sw.Connection.OutgoingConnections.Add(new ConnectionLinerendererCombination(timer.Connection, null));

        // A bearing is assembled by hand on the switch's first block: an UpBearing node holding a
        // Bearing and an axle Connection with a fresh GUID and an empty OtherConnections list.
        var block = sw.Blocks[0];
        block.UpBearing = Scenes.Node("UpBearing", block.transform);
        var bearing = Scenes.Add<Bearing>("Bearing", block.UpBearing.transform);
        bearing.RootObject = block.UpBearing;
        var axle = Scenes.Add<Connection>("Connection", block.UpBearing.transform);
        axle.GUID = Guid.NewGuid();
        axle.OtherConnections = new System.Collections.Generic.List<Connection>();

        var seat = Place(car, BlockType.Cube, 0f);
        // The car root is held to the ground's kinematic body; the saved joint keeps the ground's
        // GUID as ConnectedBodyGUID and this anchor.
        var joint = car.gameObject.AddComponent<ConfigurableJoint>();
        joint.connectedBody = ground.GetComponent<Rigidbody>();
        joint.anchor = new Vector3(0f, -0.5f, 0f);
        car.gameObject.AddComponent<InitialRotation>().Position = new Vector3(0f, 2f, 0f);
        // The seat cube is named as the block on the bearing, and the bearing's UpBearingJoint is
        // this joint. Together they make the bearing save with Side Up and UpJointGUID equal to
        // the car's GUID.
        car.MultiblockAttachedToBearing = seat;
        block.UpBearingJoint = joint;
        return saver;
    }

    /// <summary>
    /// For example, ("MyWorld", 4, "_ets.txt") gives persistentDataPath/MyWorld_4_ets.txt.
    /// Version-3 files in these tests use the "_sss.txt" suffix.
    /// </summary>
    static string SavePath(string name, int version, string suffix) => Path.Combine(Application.persistentDataPath, name + "_" + version + suffix);

    [Fact]
    public void SavedLevelLoadsBackWithItsRootsBlocksStatesColoursWiresAndJoints()
    {
        var saver = BuildLevel(out Root ground, out Root car);
        // A stale "_sss.txt" file with the same name and version exists before the save; after
        // SaveLegacyLevel it must be gone, leaving only the "_ets.txt" file whose path is
        // returned.
        File.WriteAllText(SavePath("MyWorld", 4, "_sss.txt"), "old");
        string path = saver.SaveLegacyLevel();

        Assert.Equal(SavePath("MyWorld", 4, "_ets.txt"), path);
        Assert.False(File.Exists(SavePath("MyWorld", 4, "_sss.txt")));

        // CurrentLevel and SaveName are cleared, so every value checked below must come from the
        // file that was just written.
        saver.CurrentLevel = null;
        var host = new GameObject("Host").AddComponent<LoadOrNewMenu>();
        saver.SaveName = null;
        saver.LoadLevelFromFile(path, host);
        Frames(3);
        var level = saver.CurrentLevel;

        Assert.Equal("MyWorld", saver.SaveName);
        Assert.Equal(4, level.Version);
        // The saved MapName "BigWorld" selects SceneLoader's BigWorld as the current world.
        Assert.Equal(SceneLoader.WorldId.BigWorld, SceneLoader.CurrentWorld);
        Assert.Equal(new Vector3(1f, 2f, 3f), level.PlayerPosition);
        Assert.Equal(new[] { 31, 0, 1, 2, 5 }, level.QuickAccess);
        Assert.False(level.InDriverSeat);
        Assert.Equal(ground.GUID.ToString(), level.GroundRoot.GUID);
        // Three multiblocks: cube, switch and timer. The hand-built bearing is listed under
        // Bearings, not as a multiblock.
        Assert.Equal(3, level.GroundRoot.Multiblocks.Count);
        var cube = level.GroundRoot.Multiblocks.Single(m => m.ItemType == BlockType.Cube);
        Assert.Equal(Color.red, cube.Colors.Single());
        var sw = level.GroundRoot.Multiblocks.Single(m => m.ItemType == BlockType.Switch);
        Assert.True(sw.Switch.IsOn);
        Assert.Equal(3, sw.Switch.Index);
        var timer = level.GroundRoot.Multiblocks.Single(m => m.ItemType == BlockType.Timer);
        Assert.NotNull(timer.Timer);
        Assert.Equal(timer.Connection.GUID, sw.Connection.OutgoingConnections.Single());
        Assert.Equal(0, timer.Connection.ConnectionsCount);
        var bearing = level.GroundRoot.Bearings.Single();
        Assert.Equal(BearingSide.Up, bearing.Side);
        Assert.Equal(car.GUID.ToString(), bearing.UpJointGUID);
        Assert.Null(bearing.DownJointGUID);

        // Only the car is a dynamic root; the ground is saved separately as GroundRoot.
        var dynamic = level.DynamicRoots.Single();
        Assert.Equal(car.GUID.ToString(), dynamic.GUID);
        Assert.Equal(new Vector3(0f, 2f, 0f), dynamic.Position);
        Assert.Single(dynamic.Multiblocks);
        Assert.Equal(ground.GUID.ToString(), dynamic.Joint.ConnectedBodyGUID);
        Assert.Equal(new Vector3(0f, -0.5f, 0f), dynamic.Joint.Anchor);
        // The seat is the car's only block, so its saved GUID must be the one named as attached to
        // the bearing.
        Assert.Equal(dynamic.Multiblocks[0].GUID, dynamic.MultiblockAttachedToBearingGUID);
    }

    // The world scene's pause menu: the save and its toast; the settings' slider and toggles, the world panel's quality and
    // the colour grading switch act and are read back by the next run (a look turns 2.5 times as far, the other way).
    [Fact]
    public void PauseMenuSavesTheLevelAndItsSettingsHoldInTheNextRun()
    {
        BuildLevel(out _, out _);
        // Pressing and lifting the pause button opens the menu, whose settings save button writes
        // the level under the SaveName set in BuildLevel.
        foreach (string line in new[] { "press TouchControls/Pause", "lift TouchControls/Pause", "click MenuPresenter/Menu/Settings/SaveButton" })
            Program.Execute(line);
        Assert.Equal("MyWorld Saved successfully", Find<Text>("MenuPresenter/Menu/Settings/Toast/ToastMessage").text);
        Assert.True(File.Exists(SavePath("MyWorld", 4, "_ets.txt")));

        // Exactly one grading component sits on the main camera; the video panel button toggles it
        // on, then off again.
        var grading = Assert.Single(Camera.main.GetComponents<MobileColorGrading>());
        Program.Execute("click MenuPresenter/Menu/VideoPanel/ColorCorrectionButton");
        Assert.True(grading.enabled);
        Program.Execute("click MenuPresenter/Menu/VideoPanel/ColorCorrectionButton");
        Assert.False(grading.enabled);
        // The debug toggle enables the StatsMan on GameUI.
        Program.Execute("click MenuPresenter/Menu/Settings/ShowDebugToggle");
        Assert.True(Find<StatsMan>("GameUI").enabled);
        // Look sensitivity 2.5, inverted look X and better textures are changed, then the run is
        // quit, so the next run must read them back from stored preferences.
        foreach (string line in new[] { "slide MenuPresenter/Menu/Settings/lookSens 2.5", "click MenuPresenter/Menu/Settings/invLookX",
            "click MenuPresenter/Menu/Settings/WorldButton", "click MenuPresenter/Menu/Settings/WorldPanel/BetterTexturesToggle", "quit" })
            Program.Execute(line);

        // Clearing the level keeps the second run from rebuilding it. The frame loop is reset and
        // PlayerPrefs reloaded before the world starts again.
        LevelSaver.Instance.CurrentLevel = null;
        FrameLoop.Reset();
        PlayerPrefs.Reload();
        Program.Start(null);
        foreach (string line in new[] { "wait 10", "look 10 0", "press TouchControls/Pause", "lift TouchControls/Pause", "click MenuPresenter/Menu/Settings/WorldButton" })
            Program.Execute(line);
        // From a yaw of 0, "look 10 0" at sensitivity 2.5 turns 25 degrees, inverted to −25, which
        // eulerAngles reports as 335; the check is to one decimal place.
        Assert.Equal(335f, Camera.main.transform.parent.eulerAngles.y, 1);
        Assert.Equal(2.5f, Find<Slider>("MenuPresenter/Menu/Settings/lookSens").value);
        Assert.True(Find<Toggle>("MenuPresenter/Menu/Settings/WorldPanel/BetterTexturesToggle").isOn);
    }

    [Fact]
    public void WorldRebuildsTheSavedLevel()
    {
        Program.Start(null);
        var saver = LevelSaver.Instance;
        // The ground root is kept before loading; the loaded scene must replace it with a new
        // MainRoot.
        var ground = saver.MainRoot;
        saver.SaveName = "Rebuilt";
        Place(ground, BlockType.Cube, 0f);
        Place(ground, BlockType.WoodBlock, 0.5f);
        // The car is not registered with the saver; it must still be found, saved as a dynamic
        // root and rebuilt.
        var car = NewRoot("object", new Vector3(3f, 1f, 0f));
        Place(car, BlockType.StoneBlock, 0f);
        Frames();
        string path = saver.SaveLegacyLevel();
        saver.LoadLevelFromFile(path, UnityEngine.Object.FindObjectOfType<DependencyInjector>());
        // Loading reloads the world, so the test waits until MainRoot has changed and a new
        // DependencyInjector exists. It then waits up to 10 seconds for that injector's loading
        // panel to close.
        Assert.True(FramesUntil(() => saver.MainRoot != ground && UnityEngine.Object.FindObjectOfType<DependencyInjector>() != null));
        var di = UnityEngine.Object.FindObjectOfType<DependencyInjector>();
        Assert.True(FramesUntil(() => !di.LoadingPanel.activeSelf, 10f));
        // Block types are sorted on both sides, so the check ignores the order of children under
        // the rebuilt ground.
        Assert.Equal(new[] { BlockType.Cube, BlockType.WoodBlock }, saver.MainRoot.GetComponentsInChildren<MultiBlock>().Select(b => b.ItemType).OrderBy(t => t));
        // The rebuilt car is found by the "object" name NewRoot gave it; its GUID and position
        // must match the original.
        var loaded = UnityEngine.Object.FindObjectsOfType<Root>().Single(r => r.name == "object");
        Assert.Equal(car.GUID, loaded.GUID);
        Assert.Equal(new Vector3(3f, 1f, 0f), loaded.transform.position);
        Assert.Equal(BlockType.StoneBlock, loaded.GetComponentInChildren<MultiBlock>().ItemType);
    }

    // One block of each type the world scene has a build tool for, on the ground (a speech block with its text), saves.
    [Fact]
    public void ALevelHoldingEveryBlockTypeSaves()
    {
        Program.Start(null);
        var tools = UnityEngine.Object.FindObjectOfType<DependencyInjector>().BuildController.ToolsControls.Values;
        // Each tool yields its prefab through whichever placement class it is. Other tools give
        // null, and prefabs without a MultiBlock are dropped by Unity's object truth test.
        var types = tools.Select(t => t is BlockPlacementHandler h ? h.blockPrefab : (t as BlockPlacementController)?.BlockPrefab)
            .Where(prefab => prefab && prefab.GetComponent<MultiBlock>()).Select(prefab => prefab.GetComponent<MultiBlock>().ItemType).ToArray();
        var saver = LevelSaver.Instance;
        // Block i is placed i units along the ground's X axis, so no two share a spot.
        var blocks = types.Select((type, i) => Place(saver.MainRoot, type, i)).ToArray();
        blocks.Single(mb => mb.ItemType == BlockType.SpeechBlock).GetComponent<SpeechBlock>().Text = "good morning";
        saver.SaveName = "Blocks";
        // The exception count taken before saving must be unchanged after it, so the save logged
        // no exception through the frame loop.
        int exceptions = FrameLoop.ExceptionCount;
        var level = JsonConvert.DeserializeObject<LevelSave>(FileCompression.DecompressFileToString(saver.SaveLegacyLevel()));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
        // Both lists are sorted before comparison, so each block type must appear in the save
        // exactly as often as it was placed.
        Assert.Equal(types.OrderBy(t => t), level.GroundRoot.Multiblocks.Select(m => m.ItemType).OrderBy(t => t));
        Assert.Contains(BlockType.SpeechBlock, types);
        Assert.Equal("good morning", level.GroundRoot.Multiblocks.Single(m => m.ItemType == BlockType.SpeechBlock).SpeechBlock.Text);
    }

    // The pause menu's save (its button's handler) as content: without the vectors' derived members, numbers to four
    // places and each rotation with its first component positive (read back, a rotation may change its last digit or sign).
    static string SaveFromPauseMenu()
    {
        // The search includes inactive objects, so SaveGame is reached even when the pause menu is
        // closed.
        UnityEngine.Object.FindObjectOfType<SmartFPController.MenuElements>(true).SaveGame();
        var content = JToken.Parse(FileCompression.DecompressFileToString(SavePath(LevelSaver.Instance.SaveName, 4, "_ets.txt")));
        // Each float is rounded to four places. Adding 0.0 turns a negative zero into positive
        // zero; for example, −0.00001 rounds to −0 and becomes 0.
        foreach (var value in content.SelectTokens("..*").OfType<JValue>().Where(v => v.Type == JTokenType.Float).ToList())
            value.Value = Math.Round((double)value, 4) + 0.0;
        // The tokens are copied to a list first, because properties are removed from the tree
        // while it is walked.
        foreach (var o in content.SelectTokens("..*").OfType<JObject>().ToList())
        {
            foreach (string derived in new[] { "normalized", "eulerAngles", "magnitude", "sqrMagnitude" }) o.Remove(derived);
            // A missing key gives null, which fails the JValue test, so only objects with all of
            // w, x, y and z are treated as rotations.
            var q = new[] { "w", "x", "y", "z" }.Select(n => o[n]).ToArray();
            // q and −q are the same rotation, so a rotation whose first non-zero component is
            // negative is flipped. For example, (w −0.7071, x 0, y 0.7071, z 0) becomes (0.7071,
            // 0, −0.7071, 0). When all components are zero, FirstOrDefault gives 0 and nothing
            // changes.
            if (q.All(c => c is JValue) && q.Select(c => (double)c).FirstOrDefault(c => c != 0) < 0)
                foreach (var c in q) ((JValue)c).Value = -(double)c + 0.0;
        }
        return content.ToString();
    }

    // A level built in the world scene (its prefabs; its bearing, block, paint and switch tools at aim; wires through its
    // BuildController's ConnectionRules, as the connection tool links past its package check), saved from the pause menu and
    // loaded through the menu's slot list (MainMenu kept out: it quits on its signature check): a cut save fails first,
    // building nothing; then the level stands again, and its save is the first one.
    [Fact]
    public void LevelMadeInTheWorldLoadsThroughTheSlotListAndSavesTheSameAgain()
    {
        Program.Start(null);
        // The player lands before the aim stops its controller: where the loaded level's player will stand.
        Frames(50);
        var saver = LevelSaver.Instance;
        saver.SaveName = "Garage";
        var bc = UnityEngine.Object.FindObjectOfType<DependencyInjector>().BuildController;
        // Unlike Place, this helper takes world coordinates at height 0.25 with no rotation, under
        // the saver's current MainRoot.
        MultiBlock At(BlockType type, float x, float z)
        {
            var mb = UnityEngine.Object.Instantiate(Scenes.BlockPrefab(type), new Vector3(x, 0.25f, z), Quaternion.identity, saver.MainRoot.transform).GetComponent<MultiBlock>();
            mb.SetRoot(saver.MainRoot);
            saver.MainRoot.PutAndRecalculateMass(mb, true);
            return mb;
        }
        // Aims the player from a point along a direction, switches the BuildController to the
        // given tool, and places after ten frames. Two more frames then pass before the next step.
        void Use(BlockType tool, Vector3 from, Vector3 direction)
        {
            Program.Aim(from, direction);
            bc.Change(tool);
            Frames(10);
            bc.Place();
            Frames(2);
        }
        // Nine ground blocks in two columns at x 2.25 and x 5.25, spaced along z; wood keeps the
        // wood multiblock's first block for its bearings.
        var metal = At(BlockType.MetalBlock, 2.25f, 0.25f);
        var wood = At(BlockType.WoodBlock, 2.25f, 0.75f).Blocks[0];
        At(BlockType.StoneBlock, 2.25f, 1.25f);
        var sw = At(BlockType.Switch, 5.25f, 0.25f);
        var pixel = At(BlockType.Pixel, 5.25f, 1.25f);
        var seat = At(BlockType.DriverSeat, 5.25f, 2.25f);
        var engine = At(BlockType.Engine, 5.25f, 2.75f);
        At(BlockType.Cube, 5.25f, 3.75f);
        var controller = At(BlockType.Controller, 5.25f, 4.75f);
        // Each bearing and the wheel is placed by aiming horizontally at a block side from the
        // given point. The wheel is aimed where the first bearing was.
        Use(BlockType.Bearing, new Vector3(4.5f, 0.25f, 0.25f), Vector3.left);
        Use(BlockType.Bearing, new Vector3(0f, 0.25f, 0.75f), Vector3.right);
        Use(BlockType.Bearing, new Vector3(4.5f, 0.25f, 0.75f), Vector3.left);
        Use(BlockType.Wheel, new Vector3(4.5f, 0.25f, 0.25f), Vector3.left);
        // The paint tool is aimed straight down at the cube at (5.25, 3.75); the save must then
        // hold a colour for the cube.
        Use(BlockType.PaintBrightRed, new Vector3(5.25f, 2f, 3.75f), Vector3.down);
        // Aimed down at the switch, so the canvas's toggle button applies to it; the saved switch
        // must be on.
        Program.Aim(new Vector3(5.25f, 2f, 0.25f), Vector3.down);
        Frames(3);
        Assert.True(Program.Click("Canvas/ToggleSwitcherButton"));
        bc.ItemsConnector.RaiseConnect(sw.Connection, pixel.Connection);
        bc.ItemsConnector.RaiseConnect(seat.Connection, engine.Connection);
        // Wires go through the ItemsConnector, as the connection tool's would. They run switch to
        // pixel, seat to engine, and engine to the metal block's connection, which after loading
        // ties the engine to the metal block's bearing.
        bc.ItemsConnector.RaiseConnect(engine.Connection, metal.GetComponentInChildren<Connection>());
        // The controller drives the wood block's left and right bearings, each row with its own keyframe (its popup's buttons).
        bc.ItemsConnector.RaiseConnect(controller.Connection, wood.LeftBearing.GetComponentInChildren<Connection>());
        bc.ItemsConnector.RaiseConnect(controller.Connection, wood.RightBearing.GetComponentInChildren<Connection>());
        Program.Aim(new Vector3(5.25f, 2f, 4.75f), Vector3.down);
        Frames(3);
        Assert.True(Program.Click("Canvas/SetupControllerButton"));
        // Row 0 selects its Rotation1 button and row 1 its Rotation2 button; one increment press
        // each gives 15 in that column, so the rows read 0,15,0,… and 0,0,15,….
        for (int row = 0; row < 2; row++)
        {
            GameObject.Find("Canvas/ControllerSetupPopup/Scroll/Content/ItemsPanel/Items").transform.GetChild(row).Find("Rotation" + (row + 1)).GetComponent<Button>().onClick.Invoke();
            Assert.True(Program.Click("Canvas/ControllerSetupPopup/EditButtons/IncButton"));
        }
        Assert.True(Program.Click("Canvas/ControllerSetupPopup/CloseButton"));
        string saved = SaveFromPauseMenu();
        var level = JsonConvert.DeserializeObject<LevelSave>(saved);
        // Nine matches the nine At calls; the bearings and the wheel are not counted among the
        // ground's multiblocks.
        Assert.Equal(9, level.GroundRoot.Multiblocks.Count);
        Assert.True(level.GroundRoot.Multiblocks.Single(b => b.ItemType == BlockType.Switch).Switch.IsOn);
        Assert.NotEmpty(level.GroundRoot.Multiblocks.Single(b => b.ItemType == BlockType.Cube).Colors);
        Assert.Equal(level.GroundRoot.Bearings.Single(b => b.IsControlledByEngine).RightJointGUID, level.DynamicRoots.Single().GUID);

        // The JSON is cut before its closing brace, so reading it must fail with a serialization
        // error.
        FileCompression.CompressTextToFile("{\"Version\": 4, \"MapName\": \"BigWorld\"", SavePath("Cut", 4, "_ets.txt"));
        SceneManager.LoadNow("Menu", LoadSceneMode.Single);
        UnityEngine.Object.FindObjectOfType<MainMenu>().enabled = false;
        UnityEngine.Object.FindObjectOfType<LoadOrNewMenu>(true).gameObject.SetActive(true);
        Assert.True(Program.Click("LoadOrNewCanvas/LoadButton"));
        // Rows are keyed by save name; two rows with one name would make ToDictionary throw.
        var rows = GameObject.Find("SlotsCanvas/Content").GetComponentsInChildren<SlotUI>().ToDictionary(r => r.SaveName);
        // The failure surfaces synchronously from the slot click; a few frames later no level is
        // held and no world scene's injector exists.
        Assert.Throws<JsonSerializationException>(rows["Cut"].OnSlotClicked);
        Frames(5);
        Assert.Null(saver.CurrentLevel);
        Assert.Null(UnityEngine.Object.FindObjectOfType<DependencyInjector>());

        int exceptions = FrameLoop.ExceptionCount;
        rows["Garage"].OnSlotClicked();
        // Waits up to 10 seconds for a world injector whose loading panel has closed; the
        // exception count must be unchanged, so the load raised none.
        Assert.True(FramesUntil(() => UnityEngine.Object.FindObjectOfType<DependencyInjector>() is DependencyInjector di && !di.LoadingPanel.activeSelf, 10f));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
        var blocks = saver.MainRoot.GetComponentsInChildren<MultiBlock>().ToLookup(b => b.ItemType);
        Assert.Equal(9, blocks.Sum(b => b.Count()));
        // The loaded switch's sender must list the pixel's receiver, rebuilt from the saved wire.
        Assert.Contains(blocks[BlockType.Pixel].Single().GetComponent<MultiSignalReceiver>(), blocks[BlockType.Switch].Single().GetComponent<SignalSender>().SignalReceivers);
        Assert.Same(blocks[BlockType.MetalBlock].Single().GetComponentInChildren<Bearing>(), blocks[BlockType.Engine].Single().GetComponent<Engine>().Bearings.Single());
        // Each controller row targets the bearing its wire (drawn) goes to, with that row's keyframe: left, then right.
        var wires = blocks[BlockType.Controller].Single().Connection.OutgoingConnections;
        var entries = blocks[BlockType.Controller].Single().GetComponentInChildren<Controller>().Bearings;
        // After loading, each controller wire is drawn with a line renderer, and its target
        // bearing matches the controller entry in the same position.
        Assert.All(wires, w => Assert.NotNull(w.LineRenderer));
        Assert.Equal(wires.Select(w => w.Connection.GetComponentInParent<Bearing>()), entries.Select(e => e.Target));
        Assert.Equal(new[] { BearingSide.Left, BearingSide.Right }, entries.Select(e => e.Target.Side));
        Assert.Equal(new[] { 0, 15, 0, 0, 0, 0, 0 }, entries[0].Values);
        Assert.Equal(new[] { 0, 0, 15, 0, 0, 0, 0 }, entries[1].Values);
        // The normalized re-save must equal the first one exactly, so the load lost or changed
        // nothing the save records.
        Assert.Equal(saved, SaveFromPauseMenu());
    }

    [Fact]
    public void SaveOfAnotherVersionIsRefusedWithItsMessage()
    {
        string error = null;
        // The handler keeps the text of the last error-level log message, which the refused load
        // must produce.
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error) error = text; };
        var host = new GameObject("Host").AddComponent<LoadOrNewMenu>();
        // The world is preset to SpaceWorld, so the check below shows the refused version-3 save
        // did not switch to its BigWorld map.
        SceneLoader.CurrentWorld = SceneLoader.WorldId.SpaceWorld;
        LevelSaver.Instance.LoadVersion4Level(JsonConvert.SerializeObject(new { Version = 3, MapName = "BigWorld" }), host);
        Assert.Equal("Mismatched Saver Version. Current Version is 4 but you're trying to open file which has version 3", error);
        Assert.Equal(SceneLoader.WorldId.SpaceWorld, SceneLoader.CurrentWorld);
    }

    [Fact]
    public void MissingSaveFileLoadsNothing()
    {
        var host = new GameObject("Host").AddComponent<LoadOrNewMenu>();
        LevelSaver.Instance.CurrentLevel = null;
        // The directory is created so that only the file is missing; the load must throw and leave
        // CurrentLevel null.
        Directory.CreateDirectory(Application.persistentDataPath);
        Assert.Throws<FileNotFoundException>(() => LevelSaver.Instance.LoadLevelFromFile(SavePath("Gone", 4, "_ets.txt"), host));
        Assert.Null(LevelSaver.Instance.CurrentLevel);
    }

    /// <summary>
    /// Writes a compressed minimal save holding only Version and MapName. The file's write time is
    /// set minutesAgo in the past, which is what the slot list sorts on.
    /// </summary>
    static void WriteSave(string name, int version, string suffix, int minutesAgo)
    {
        string path = SavePath(name, version, suffix);
        FileCompression.CompressTextToFile(JsonConvert.SerializeObject(new { Version = version, MapName = "BigWorld" }), path);
        File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-minutesAgo));
    }

    [Fact]
    public void SlotListShowsSavesNewestFirstAndOpensOnlyVersionFour()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        // Write times 30, 1 and 10 minutes ago give the order Newest (1), Ancient (10), Older
        // (30), regardless of version.
        WriteSave("Older", 4, "_ets.txt", 30);
        WriteSave("Newest", 4, "_ets.txt", 1);
        WriteSave("Ancient", 3, "_sss.txt", 10);
        Program.Start("Menu");
        UnityEngine.Object.FindObjectOfType<LoadOrNewMenu>(true).gameObject.SetActive(true);
        Assert.True(Program.Click("LoadOrNewCanvas/LoadButton"));
        Frames();

        var rows = GameObject.Find("SlotsCanvas/Content").GetComponentsInChildren<SlotUI>();
        Assert.Equal(new[] { "Newest", "Ancient", "Older" }, rows.Select(r => r.SaveNameText.text));
        // Each row's version comes from its file; only the version-3 row shows the OldVersion
        // marker.
        Assert.Equal(new[] { 4, 3, 4 }, rows.Select(r => r.SaverVersion));
        Assert.True(rows[1].OldVersion.activeSelf);
        Assert.False(rows[0].OldVersion.activeSelf);
        Assert.EndsWith(" KB", rows[0].SizeText.text);

        LevelSaver.Instance.CurrentLevel = null;
        // Clicking the version-3 row loads nothing; clicking the version-4 row loads it and takes
        // its save name.
        rows[1].OnSlotClicked();
        Assert.Null(LevelSaver.Instance.CurrentLevel);
        rows[0].OnSlotClicked();
        Assert.Equal("Newest", LevelSaver.Instance.SaveName);
        Assert.Equal(4, LevelSaver.Instance.CurrentLevel.Version);

        // Delete removes the row's file; share hands the row's file path to NativeShare.
        rows[2].OnDeleteClicked();
        Assert.False(File.Exists(SavePath("Older", 4, "_ets.txt")));
        rows[0].OnShareClicked();
        Assert.Equal(SavePath("Newest", 4, "_ets.txt"), NativeShare.LastShared.Files.Single());
    }

    [Fact]
    public void CreateMenuRefusesAnExistingNameAndNamesTheNewWorld()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        WriteSave("World0", 4, "_ets.txt", 1);
        Program.Start("Menu");
        var create = UnityEngine.Object.FindObjectOfType<CreateMenu>(true);
        create.gameObject.SetActive(true);
        // With World0 already on disk, the proposed name is World1.
        Assert.Equal("World1", create.GameName.text);

        // The input is set to empty text, so the create button shows the invalid-name error, which
        // is dismissed before the next try.
        Program.Execute("text CreateCanvas/GameNameInput");
        Program.Execute("click CreateCanvas/CreateButton");
        Assert.True(create.ErrorPopup.activeSelf);
        Assert.Equal("Invalid file name", create.ErrorMessage.text);
        Program.Click("CreateCanvas/ErrorPopup/OkButton");

        create.GameNameInput.text = "World0";
        Program.Click("CreateCanvas/CreateButton");
        Assert.True(create.ErrorPopup.activeSelf);
        // The existing-name message is checked by prefix only, because it continues after this
        // text.
        Assert.StartsWith("Game with such name already exists", create.ErrorMessage.text);
        Program.Click("CreateCanvas/ErrorPopup/OkButton");

        create.GameNameInput.text = "Castle";
        Program.Click("CreateCanvas/CreateButton");
        Assert.False(create.ErrorPopup.activeSelf);
        Assert.Equal("Castle", LevelSaver.Instance.SaveName);
        // A free name is taken as the SaveName, and the loading screen opens with no error
        // showing.
        Assert.True(create.LoadingScreen.activeSelf);
    }

    // A tiny HTTP server on this machine's loopback answering each path with its registered bytes.
    static HttpListener Serve(out string prefix, Func<HttpListenerRequest, byte[]> answer)
    {
        var random = new System.Random();
        for (int tries = 0; ; tries++)
        {
            // Ports are drawn from [20000, 60000). A failed start retries while tries is below 10:
            // tries 0 to 9 retry, and the failure at tries 10 escapes the filter and is thrown.
            prefix = "http://127.0.0.1:" + random.Next(20000, 60000) + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try { listener.Start(); }
            catch (HttpListenerException) when (tries < 10) { continue; }
            // The background thread does not keep the process alive. GetContext blocks until a
            // request arrives, and once the listener is disposed it throws, the catch swallows it,
            // and the loop ends because IsListening is false.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        byte[] body = answer(context.Request);
                        // A null answer becomes a 404 with an empty body; any byte array is sent
                        // with 200.
                        context.Response.StatusCode = body == null ? 404 : 200;
                        if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }

    [Fact]
    public void CatalogueLevelServedFromThisMachineLoads()
    {
        string level = JsonConvert.SerializeObject(new { Version = 4, MapName = "BigWorld", DynamicRoots = new object[0] });
        // The catalogue needs the server's prefix, which is known only after Serve returns. The
        // handler reads this variable when a request arrives, so assigning it before the menu asks
        // is enough.
        string catalog = null;
        using var server = Serve(out string prefix, request => request.Url.AbsolutePath switch
        {
            "/catalog.json" => Encoding.UTF8.GetBytes(catalog),
            "/levels/Tower_4_sss.txt" => Encoding.UTF8.GetBytes(level),
            _ => null
        });
        catalog = JsonConvert.SerializeObject(new Catalog { Entries = new() { new CatalogEntry { name = "Tower", author = "me", size = "1 KB", description = "tall", icon = prefix + "icon.png", download = prefix + "levels/Tower_4_sss.txt" } } });
        // The catalogue address points at the loopback server before the menu scene starts.
        CatalogLoader.CatalogUrl = prefix + "catalog.json";
        Program.Start("Menu");
        var menu = UnityEngine.Object.FindObjectOfType<CatalogMenu>(true);
        menu.gameObject.SetActive(true);
        Assert.True(FramesUntil(() => menu.Content.GetComponentsInChildren<CatalogRow>().Length == 1));
        var row = menu.Content.GetComponentInChildren<CatalogRow>();
        Assert.Equal("Tower", row.NameText.text);
        Assert.Equal("me", row.AuthorText.text);

        LevelSaver.Instance.CurrentLevel = null;
        // Downloading the row fetches the level from the loopback server and loads it, taking the
        // entry's name as SaveName and opening the menu's loading panel.
        row.OnDownloadClick();
        Assert.True(FramesUntil(() => LevelSaver.Instance.CurrentLevel != null));
        Assert.Equal("Tower", LevelSaver.Instance.SaveName);
        Assert.Equal(4, LevelSaver.Instance.CurrentLevel.Version);
        Assert.True(menu.LoadingPanel.activeSelf);
    }

    // With another game's room listed, the search's random join finds no battle and creates one; cancelled in its room,
    // the search leaves it with no error and can be started again.
    [Fact]
    public void BuildBattleSearchCancelledInItsRoomCanBeStartedAgain()
    {
        // The served settings ask for two players, so a lone search waits in its room instead of
        // starting.
        string settings = "{\"buildtime\":2,\"reviewtime\":1,\"uploadtime\":30,\"players\":2,\"actualVersion\":\"\",\"themes\":[\"House\"]}";
        using var server = Serve(out string prefix, request => request.Url.AbsolutePath == "/settings5.json" ? Encoding.UTF8.GetBytes(settings) : null);
        MatchMakingPanel.ServerUrl = prefix.TrimEnd('/');
        Program.Start("BuildBattleLobby");
        // The scene's Photon controller is switched off while the test connects directly, creates,
        // leaves and disconnects a room named "world", then switched back on.
        var online = GameObject.Find("PhotonController");
        online.SetActive(false);
        PhotonNetwork.ConnectUsingSettings();
        Frames(3);
        PhotonNetwork.CreateRoom("world");
        Frames(2);
        PhotonNetwork.LeaveRoom();
        Frames(3);
        PhotonNetwork.Disconnect();
        Frames(3);
        online.SetActive(true);
        Program.Click("Canvas/NotConnectedScreen/BuildBattleButton");
        // The manager's player count reaching 2 shows the served settings were read.
        Assert.True(FramesUntil(() => BuildBattleManager.Instance.PlayersToPlay == 2));
        var panel = UnityEngine.Object.FindObjectOfType<MatchMakingPanel>();
        Program.Click("Canvas/MatchMakingPanel/FindGameButton");
        Assert.True(FramesUntil(() => PhotonNetwork.InRoom && panel.Status.text.StartsWith("waiting for players")));
        // The exception count is taken in the room; cancelling must add none and bring back the
        // find button.
        int errors = FrameLoop.ExceptionCount;
        Program.Click("Canvas/MatchMakingPanel/CancelButton");
        Assert.True(FramesUntil(() => panel.FindGameButton.activeSelf));
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal(errors, FrameLoop.ExceptionCount);
        Program.Click("Canvas/MatchMakingPanel/FindGameButton");
        Assert.True(FramesUntil(() => PhotonNetwork.InRoom && panel.Status.text.StartsWith("waiting for players")));
        Program.Click("Canvas/MatchMakingPanel/CancelButton");
        // A second cancel is followed by exiting; the exit button removes the build-battle
        // manager.
        Assert.True(FramesUntil(() => panel.ExitButton.activeSelf));
        Program.Click("Canvas/MatchMakingPanel/ExitButton");
        Assert.Null(BuildBattleManager.Instance);
    }

    [Fact]
    public void BuildBattleRoundWithOnePlayerRunsFromBuildToResultsWithItsUploadSentHere()
    {
        // A concurrent dictionary, because the server thread writes uploads while the test thread
        // reads them.
        var uploads = new System.Collections.Concurrent.ConcurrentDictionary<string, byte[]>();
        string settings = "{\"buildtime\":2,\"reviewtime\":1,\"uploadtime\":30,\"players\":1,\"actualVersion\":\"\",\"themes\":[\"House\"]}";
        using var server = Serve(out string prefix, request =>
        {
            string path = request.Url.AbsolutePath;
            if (path == "/settings5.json") return Encoding.UTF8.GetBytes(settings);
            if (path == "/upload.php")
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                byte[] all = body.ToArray();
                // Latin1 maps each byte to one character, so positions in the text are byte
                // positions in all. The file's bytes run from just after the first blank line to
                // the next "\r\n--" boundary, stored under the part's filename.
                string text = Encoding.Latin1.GetString(all);
                string name = System.Text.RegularExpressions.Regex.Match(text, "filename=\"?([^\"\\r;]+)").Groups[1].Value;
                int start = text.IndexOf("\r\n\r\n") + 4;
                int end = text.IndexOf("\r\n--", start);
                uploads[name] = all.Skip(start).Take(end - start).ToArray();
                return Encoding.UTF8.GetBytes("ok");
            }
            // Any other path is looked up as /uploads/ plus a stored name, so an uploaded file can
            // be downloaded again; unknown names give 404.
            return uploads.TryGetValue(path.Replace("/uploads/", ""), out byte[] file) ? file : null;
        });
        MatchMakingPanel.ServerUrl = prefix.TrimEnd('/');
        // Both the settings and the upload addresses point at the loopback server, without the
        // trailing slash.
        NetworkCoroutines.UploadUrl = prefix.TrimEnd('/');
        Program.Start("BuildBattleLobby");
        Assert.Null(BuildBattleManager.Instance);
        Program.Click("Canvas/NotConnectedScreen/BuildBattleButton");
        var manager = BuildBattleManager.Instance;
        Assert.True(FramesUntil(() => manager.BuildTime == 2 && manager.Themes[0] == "House"));

        var panel = UnityEngine.Object.FindObjectOfType<MatchMakingPanel>();
        panel.NicknameField.text = "Builder";
        Program.Click("Canvas/MatchMakingPanel/FindGameButton");
        // Starting the search stores the typed nickname in preferences.
        Assert.Equal("Builder", PlayerPrefs.GetString("nickname"));
        Assert.True(FramesUntil(() => SceneManager.GetActiveScene().name == "LevelCore" && manager.BattleUI.activeSelf));
        Frames(2);
        var saver = LevelSaver.Instance;
        // A round with one player runs without a MultiplayerManager.
        Assert.False(MultiplayerManager.Instance);
        Place(saver.MainRoot, BlockType.Switch, 0f);
        Assert.Equal("theme: House", manager.ThemeText.text);

        // Build time 2 and review time 1 come from the served settings; the results must appear
        // within 30 seconds.
        Assert.True(FramesUntil(() => manager.WinnerText.gameObject.activeSelf, 30f));
        Assert.Equal("winner is Builder", manager.WinnerText.text);
        Assert.Equal("Builder - 0\n", manager.ResultsText.text);
        var upload = uploads.Single();
        // Exactly one upload arrives, named after the save and holding the switch placed during
        // the build.
        Assert.StartsWith(saver.SaveName, upload.Key);
        var level = JsonConvert.DeserializeObject<LevelSave>(FileCompression.DecompressBytesToString(upload.Value));
        Assert.Equal(BlockType.Switch, level.GroundRoot.Multiblocks.Single().ItemType);
        Assert.True(FramesUntil(() => saver.CurrentLevel != null && saver.CurrentLevel.GroundRoot.Multiblocks.Count == 1));
        // The winner's build, loaded from its address, stands in the world scene loaded again.
        Assert.True(FramesUntil(() => saver.MainRoot && saver.MainRoot.GetComponentsInChildren<MultiBlock>(true).Any(b => b.ItemType == BlockType.Switch)));
    }
}
