using System.Linq;
using UnityEngine;
using Xunit;

// Building in the world scene: the tools as DependencyInjector makes them, aimed by the camera, given the place input.
public class BuildToolTests : GameTest
{
    Root root;
    Transform cam;

    void StartWorld()
    {
        Program.Start(null);
        GameObject.Find("Terrain").SetActive(false);
        Object.Destroy(Object.FindObjectOfType<BuildController>().gameObject);
        root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        root.transform.position = new Vector3(10f, 0f, 0f);
        cam = new GameObject("Aim").transform;
        Frames(10);
    }

    // The scene's blank block prefab, with the half-metre box collider the block's model carries.
    static GameObject Prefab(BlockType type)
    {
        var prefab = Scenes.BlockPrefab(type);
        if (!prefab.GetComponent<BoxCollider>()) prefab.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        return prefab;
    }

    MultiBlock Put(Vector3 cell)
    {
        var go = Object.Instantiate(Prefab(BlockType.WoodBlock), root.transform.TransformPoint(cell * 0.5f + Vector3.one * 0.25f), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    // Looks from two metres out at the given root-local point along -dir.
    void Aim(Vector3 local, Vector3 dir)
    {
        cam.position = root.transform.TransformPoint(local) + dir * 2f;
        cam.rotation = Quaternion.LookRotation(-dir);
    }

    static GameObject PreviewObject()
    {
        var preview = new GameObject("Preview");
        preview.AddComponent<Preview>();
        return preview;
    }

    BlockPlacementHandler Handler(BlockType type)
    {
        var preview = PreviewObject();
        return new BlockPlacementHandler
        {
            blockPrefab = Prefab(type),
            previewObject = preview,
            placeAudioSource = cam.gameObject.AddComponent<AudioSource>(),
            placementController = new BlockPlacer2 { AimTransform = cam, PreviewObject = preview, PlacementMask = ~0 },
        };
    }

    Point CellOf(MultiBlock mb) => root.CalculatePoint(root.transform, mb.transform.position);

    [Fact]
    public void PlaceSnapsToTheGridOnEachFaceAndPutsTheBlockIntoTheRoot()
    {
        StartWorld();
        var first = Put(Vector3.zero);
        var tool = Handler(BlockType.WoodBlock);
        var faces = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
        foreach (var face in faces)
        {
            // Aim off the face's centre: the preview still snaps to the neighbouring cell.
            Aim(Vector3.one * 0.25f + face * 0.25f + (Vector3.one - new Vector3(Mathf.Abs(face.x), Mathf.Abs(face.y), Mathf.Abs(face.z))) * 0.1f, face);
            tool.HandleFixedUpdate();
            Assert.True(tool.previewObject.activeSelf);
            Assert.Equal(root.transform.TransformPoint(Vector3.one * 0.25f + face * 0.5f), tool.previewObject.transform.position);
            tool.ProcessPlacementInput();
        }
        var grid = root.GetMatrix();
        Assert.Equal(7, grid.Count);
        foreach (var face in faces) Assert.True(grid.ContainsKey(new Point((int)face.x, (int)face.y, (int)face.z)));
        Assert.Equal(7f, root.GetComponent<Rigidbody>().mass);
        Assert.All(root.GetComponentsInChildren<MultiBlock>(), mb => Assert.Same(root, mb.Root));
    }

    [Fact]
    public void PlaceOnTheTerrainGroundsTheBlockInTheTerrainRoot()
    {
        StartWorld();
        var ground = new GameObject("Ground") { tag = "Terrain" };
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<TerrainRootProxy>().Root = root.gameObject;
        root.transform.position = Vector3.zero;
        var tool = Handler(BlockType.StoneBlock);
        cam.position = new Vector3(1.1f, 1.7f, 2.3f);
        cam.rotation = Quaternion.LookRotation(Vector3.down);
        tool.HandleFixedUpdate();
        Assert.Equal(new Vector3(1.25f, 0.25f, 2.25f), tool.previewObject.transform.position);
        tool.ProcessPlacementInput();
        var placed = root.GetComponentInChildren<MultiBlock>();
        Assert.Equal(new Point(2, 0, 4), CellOf(placed));
        Assert.True(placed.Blocks[0].IsGrounded);
        Assert.Same(placed.Blocks[0], root.GetMatrix()[new Point(2, 0, 4)]);
    }

    // A bearing tool puts a bearing on the aimed face; a block placed on it gets a new root and a joint free about the face's axis.
    [Theory]
    [InlineData(1f, 0f, 0f, BearingSide.Right)]
    [InlineData(0f, 1f, 0f, BearingSide.Up)]
    [InlineData(0f, 0f, -1f, BearingSide.Back)]
    public void BlockOnABearingTurnsAboutTheFaceAxis(float x, float y, float z, BearingSide side)
    {
        StartWorld();
        var block = Put(Vector3.zero).Blocks[0];
        var face = new Vector3(x, y, z);
        var bearingPrefab = new GameObject("Bearing");
        bearingPrefab.AddComponent<Bearing>().RotationIcon = new GameObject("Icon");
        var ghost = new GameObject("BearingPreview");
        var bearingTool = new ToolSetupInfo
        {
            Prefab = bearingPrefab,
            PreviewObject = ghost,
            Placement = new PlacementPreview { aimTransform = cam, ghostObject = ghost, placementLayerMask = ~0 },
        };
        Aim(Vector3.one * 0.25f + face * 0.25f, face);
        bearingTool.UpdatePlacement();
        bearingTool.ProcessPlacementInput();
        Assert.Equal(side, block.GetSideByPosition(block.transform.position + face));
        Assert.True(block.GetBearing(block.transform.position + face));

        var gravityTool = new PartChainController();
        var tool = Handler(BlockType.WoodBlock);
        tool.HandleFixedUpdate();
        tool.ProcessPlacementInput();
        var joint = block.GetJointBySide(side);
        Assert.NotNull(joint);
        Assert.Same(root.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Contains(joint, root.BearingJoints);
        var free = new[] { joint.angularXMotion, joint.angularYMotion, joint.angularZMotion };
        Assert.Equal(ConfigurableJointMotion.Free, free[x != 0 ? 0 : y != 0 ? 1 : 2]);
        Assert.Equal(2, free.Count(m => m == ConfigurableJointMotion.Locked));
        Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
        // A bearing no engine, seat or controller drives leaves the joint's drive loose.
        Assert.Equal(GameConfig.LooseJointDrive.positionDamper, joint.angularXDrive.positionDamper);
        var wheelRoot = joint.GetComponent<Root>();
        Assert.Single(wheelRoot.GetMatrix());
        Assert.Single(root.GetMatrix());
        // The root is frozen (kinematic): the new part is frozen with it, held by the gravity tool.
        Assert.True(joint.GetComponent<Rigidbody>().isKinematic);
        Assert.Contains(gravityTool.parts, p => p.Item1 == joint.GetComponent<Rigidbody>());
    }

    [Fact]
    public void DragPlacementFillsTheBoxOncePerCell()
    {
        StartWorld();
        Put(Vector3.zero);
        var preview = PreviewObject();
        preview.transform.localScale = Vector3.one * 0.5f;
        var arrow = new GameObject("Arrow");
        arrow.AddComponent<MirrorPositionRotation>();
        var tool = new BlockPlacementController
        {
            Placer = new BlockPlacer2 { AimTransform = cam, PreviewObject = preview, PlacementMask = ~0 },
            DragUpdater = new DraggingPreviewUpdater { PointOfViewTransform = cam },
            PlacementPreview = preview,
            PlacedPreview = PreviewObject(),
            MirrorProxy = arrow,
            BlockPrefab = Prefab(BlockType.WoodBlock),
            PlaceAudio = cam.gameObject.AddComponent<AudioSource>(),
        };
        tool.DragUpdater.DraggableBlock = tool;
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        tool.HandleFixedUpdate();
        tool.ProcessPlacementInput();
        Assert.True(tool.IsDragging);
        // Drag along a flat line: three cells in x, one in y and z.
        cam.position = root.transform.TransformPoint(new Vector3(1.25f, 2.5f, 0.25f));
        cam.rotation = Quaternion.LookRotation(root.transform.TransformPoint(new Vector3(1.25f, 0.75f, 0.25f)) - cam.position);
        tool.HandleFixedUpdate();
        Assert.True(tool.PlacedPreview.activeSelf);
        tool.ProcessPlacementInput();
        // Counted before the frame's end, when a copy that the root refused would be destroyed.
        var cells = root.GetComponentsInChildren<MultiBlock>().Select(CellOf).ToList();
        Frames();
        Assert.False(tool.IsDragging);
        Assert.Equal(cells.Count, cells.Distinct().Count());
        Assert.Equal(new[] { 0, 1, 2 }, cells.Where(c => c.Y == 1).Select(c => c.X).OrderBy(v => v));
        Assert.Equal(4, root.GetMatrix().Count);
    }

    [Fact]
    public void PaintColoursTheAimedBlockAndEqualColoursShareOneMaterial()
    {
        StartWorld();
        var prefab = Prefab(BlockType.Cube);
        prefab.AddComponent<Paintable>().Renderers = prefab.GetComponent<MultiBlock>().MeshRenderers.Cast<Renderer>().ToList();
        MultiBlock Cube(float x)
        {
            var mb = Object.Instantiate(prefab, root.transform.TransformPoint(new Vector3(x, 0.25f, 0.25f)), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
            mb.SetRoot(root);
            root.PutAndRecalculateMass(mb, true);
            return mb;
        }
        var a = Cube(0.25f);
        var b = Cube(2.25f);
        var panel = new GameObject("PaintTool");
        var red = new PaintGun { aimTransform = cam, infoPanel = panel, paintLayers = ~0, audioSource = cam.gameObject.AddComponent<AudioSource>(), paintColor = Color.red };
        var blue = new PaintGun { aimTransform = cam, infoPanel = panel, paintLayers = ~0, audioSource = red.audioSource, paintColor = Color.green };
        Renderer RendererOf(MultiBlock mb) => mb.GetComponent<Paintable>().Renderers[0];
        Aim(new Vector3(0.25f, 0.25f, 0.25f), Vector3.up);
        red.ProcessPlacementInput();
        Aim(new Vector3(2.25f, 0.25f, 0.25f), Vector3.up);
        blue.ProcessPlacementInput();
        Assert.Equal(Color.red, RendererOf(a).sharedMaterial.GetColor("_SecondaryColor"));
        Assert.Equal(Color.green, RendererOf(b).sharedMaterial.GetColor("_SecondaryColor"));
        Assert.NotSame(RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial);
        red.ProcessPlacementInput();
        Assert.Equal(Color.red, RendererOf(b).sharedMaterial.GetColor("_SecondaryColor"));
        Assert.Same(RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial);
        red.ResetActionTimer("");
        Assert.True(panel.activeSelf);
        red.ResetPreviews();
        Assert.False(panel.activeSelf);
    }

    // The gravity tool's grab and its GUI's moves (behind the package check that selecting the tool runs).
    [Fact]
    public void GravityToolGrabsTheJointedChainMovesItAndReleasesIt()
    {
        StartWorld();
        var block = Put(Vector3.zero).Blocks[0];
        var wheel = new GameObject("object").AddComponent<Root>();
        var wheelBody = wheel.gameObject.AddComponent<Rigidbody>();
        var joint = wheel.gameObject.AddComponent<ConfigurableJoint>();
        joint.connectedBody = root.GetComponent<Rigidbody>();
        root.BearingJoints.Add(joint);
        var loose = new GameObject("object").AddComponent<Rigidbody>();
        var tool = new PartChainController
        {
            rayOrigin = cam,
            readyIndicator = new GameObject("GravityTool"),
            activeIndicator = new GameObject("GravityToolGUI"),
            raycastMask = ~0,
            audioPlayer = cam.gameObject.AddComponent<AudioSource>(),
            pivot = new GameObject("Pivot").transform,
        };
        var gui = new GameObject("GUI").AddComponent<GravityToolGUI>();
        gui.Camera = cam;
        gui.GravityToolControl = tool;
        Aim(new Vector3(0.25f, 0.25f, 0.25f), Vector3.up);
        tool.ProcessPlacementInput();
        Assert.Equal(new[] { root.GetComponent<Rigidbody>(), wheelBody }, tool.parts.Select(p => p.Item1).OrderBy(r => r == wheelBody));
        Assert.True(tool.activeIndicator.activeSelf);
        Assert.True(wheelBody.isKinematic);
        var start = root.transform.position;
        var wheelStart = wheel.transform.position;
        gui.UpPointerDown();
        Frames(10);
        gui.UpPointerUp();
        float risen = root.transform.position.y - start.y;
        Assert.True(risen > 0.05f);
        Assert.Equal(wheelStart.y + risen, wheel.transform.position.y, 4);
        gui.RotateYPlusPointerDown();
        Frames(5);
        gui.RotateYPlusPointerUp();
        Assert.NotEqual(Quaternion.identity, root.transform.rotation);
        tool.ProcessPlacementInput();
        Assert.Empty(tool.parts);
        Assert.False(wheelBody.isKinematic);
        Assert.False(root.GetComponent<Rigidbody>().isKinematic);
        Assert.DoesNotContain(tool.parts, p => p.Item1 == loose);
    }

    // BuildController on the camera with the tools, buttons and connection rules DependencyInjector gives it.
    BuildController Controller()
    {
        var bc = cam.gameObject.AddComponent<BuildController>();
        foreach (var field in typeof(BuildController).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
            if (field.FieldType == typeof(GameObject) && field.Name.EndsWith("Button")) field.SetValue(bc, new GameObject(field.Name));
        bc.ToggleSwitcherButtonText = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
        bc.AudioSource = cam.gameObject.AddComponent<AudioSource>();
        bc.PreviewLayerMask = LayerMask.GetMask("Default");
        bc.ItemsConnector = new ConnectionRules { LinePrefab = new GameObject("Line") };
        bc.ItemsConnector.LinePrefab.AddComponent<LineRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        bc.ItemsConnector.LinePrefab.AddComponent<LineRendererInit>();
        bc.SetupTool(BlockType.Nothing, new NullBlockPlacementHandler());
        new GameObject("DelayedDeleteRequests").AddComponent<DelayedDeleteRequests>().BuildController = bc;
        Frames(20);
        return bc;
    }

    // A block of the given type with its wiring point (Connection) on the block.
    MultiBlock Wired(BlockType type, Vector3 cell, System.Action<GameObject> parts)
    {
        var prefab = Prefab(type);
        if (!prefab.GetComponent<Connection>())
        {
            var connection = prefab.AddComponent<Connection>();
            connection.Type = type;
            connection.MainObject = prefab;
            connection.OtherConnections = new System.Collections.Generic.List<Connection>();
            parts(prefab);
        }
        var mb = Object.Instantiate(prefab, root.transform.TransformPoint(cell * 0.5f + Vector3.one * 0.25f), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    MultiBlock Switch(Vector3 cell) => Wired(BlockType.Switch, cell, go => { });
    MultiBlock Pixel(Vector3 cell) => Wired(BlockType.Pixel, cell, go => { });
    MultiBlock Engine(Vector3 cell) => Wired(BlockType.Engine, cell, go => go.AddComponent<Engine>().SignalReceiver = go.AddComponent<MultiSignalReceiver>());

    // The bearing prefab: its root object holds the bearing (on the Bearing layer) and its wiring point.
    static GameObject BearingPrefab()
    {
        var prefab = new GameObject("BearingRoot");
        var part = new GameObject("Bearing") { layer = LayerMask.NameToLayer("Bearing") };
        part.transform.SetParent(prefab.transform, false);
        var bearing = part.AddComponent<Bearing>();
        bearing.RootObject = prefab;
        bearing.RotationIcon = new GameObject("RotationIcon");
        bearing.RotationIcon.transform.SetParent(part.transform, false);
        part.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.8f, 0.8f);
        var connection = new GameObject("BearingConnection").AddComponent<Connection>();
        connection.transform.SetParent(prefab.transform, false);
        connection.Type = BlockType.Bearing;
        connection.MainObject = part;
        connection.OtherConnections = new System.Collections.Generic.List<Connection>();
        prefab.transform.SetParent(Scenes.BlockPrefabs, false);
        return prefab;
    }

    static Connection Point(Component c) => c.GetComponentInChildren<Connection>();

    [Fact]
    public void ChangeCyclesTheToolsAndAnnouncesTheSelectedOne()
    {
        StartWorld();
        var bc = Controller();
        ChainedPartBase announced = null;
        EventBus.AddListener("OnControlSelected", e => announced = ((PanelArgs)e).Panel);
        PaintGun Paint(BlockType type)
        {
            var paint = new PaintGun { infoPanel = new GameObject(type.ToString()) };
            paint.infoPanel.SetActive(false);
            bc.SetupTool(type, paint);
            return paint;
        }
        // Types without a tool are passed over.
        var first = Paint((BlockType)5);
        var second = Paint((BlockType)40);
        var last = Paint((BlockType)(System.Enum.GetValues(typeof(BlockType)).Length - 1));
        bc.Change();
        Assert.Equal((BlockType)5, bc.SelectedItemType);
        Assert.Same(first, announced);
        Assert.True(first.infoPanel.activeSelf);
        bc.Change();
        Assert.Equal((BlockType)40, bc.SelectedItemType);
        Assert.False(first.infoPanel.activeSelf);
        Assert.True(second.infoPanel.activeSelf);
        bc.ChangeReverse();
        bc.ChangeReverse();
        Assert.Equal(BlockType.Nothing, bc.SelectedItemType);
        bc.ChangeReverse();
        Assert.Same(last, announced);
        bc.Change();
        Assert.Equal(BlockType.Nothing, bc.SelectedItemType);
        Assert.False(last.infoPanel.activeSelf);
        bc.Change((BlockType)40);
        Assert.Same(second, announced);
        Frames(5);
    }

    // Place and delete through BuildController's own inputs: the bearing tool, a block on the bearing, then deletes at aim.
    [Fact]
    public void DeleteAtAimTakesTheBearingWithItsJointAndWireAndTheBlockWithItsWires()
    {
        StartWorld();
        var bc = Controller();
        var block = Put(Vector3.zero).Blocks[0];
        var ghost = new GameObject("BearingPreview");
        bc.SetupTool(BlockType.Bearing, new ToolSetupInfo
        {
            Prefab = BearingPrefab(),
            PreviewObject = ghost,
            Placement = new PlacementPreview { aimTransform = cam, ghostObject = ghost, placementLayerMask = bc.PreviewLayerMask },
        });
        var handler = Handler(BlockType.WoodBlock);
        handler.placementController.PlacementMask = bc.PreviewLayerMask;
        bc.SetupTool(BlockType.WoodBlock, handler);
        new PartChainController();
        Aim(new Vector3(0.5f, 0.25f, 0.25f), Vector3.right);
        bc.Change(BlockType.Bearing);
        Frames();
        bc.Place();
        Frames(2);
        var bearing = block.GetComponentInChildren<Bearing>();
        Assert.Equal(BearingSide.Right, bearing.Side);
        bc.Change(BlockType.WoodBlock);
        Frames(10);
        bc.Place();
        Frames(2);
        var joint = block.GetJointBySide(BearingSide.Right);
        Assert.NotNull(joint);
        Assert.Single(joint.GetComponent<Root>().GetMatrix());

        var engine = Engine(new Vector3(0f, 2f, 0f));
        bc.ItemsConnector.RaiseConnect(Point(engine), bearing.RootObject.GetComponentInChildren<Connection>());
        Assert.False(bearing.IsNeutral);
        var sw = Switch(new Vector3(0f, 0f, 2f));
        var pixel = Pixel(new Vector3(0f, 0f, 4f));
        bc.ItemsConnector.RaiseConnect(Point(sw), Point(pixel));
        Assert.Single(Point(pixel).OtherConnections);

        bc.Change(BlockType.Nothing);
        cam.position = bearing.transform.position + new Vector3(0f, 1f, 0f);
        cam.rotation = Quaternion.LookRotation(Vector3.down);
        bc.Delete();
        Frames(2);
        Assert.True(bearing == null);
        Assert.True(joint == null);
        Assert.Empty(root.BearingJoints);
        Assert.Empty(Point(engine).OtherConnections);
        Assert.Empty(engine.GetComponent<Engine>().Bearings);

        Aim(new Vector3(0.25f, 0.25f, 1.25f), Vector3.up);
        bc.Delete();
        Assert.True(FramesUntil(() => !root.GetMatrix().ContainsKey(new Point(0, 0, 2)), 5f));
        Assert.True(sw == null);
        Assert.Empty(Point(pixel).OtherConnections);
        Assert.Empty(Point(pixel).IncomingConnections);
        Assert.Equal(3, root.GetMatrix().Count);
    }

    // A delete while one is running waits in the queue; DelayedDeleteRequests runs it in a later physics step.
    [Fact]
    public void DeletesDuringADeleteAreQueuedAndRunLater()
    {
        StartWorld();
        var bc = Controller();
        var blocks = new[] { 0f, 2f, 4f }.Select(x => Put(new Vector3(x, 0f, 0f))).ToArray();
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        bc.Delete();
        Frames();
        Assert.True(bc.IsDeleting);
        Aim(new Vector3(1.25f, 0.5f, 0.25f), Vector3.up);
        bc.Delete();
        Frames();
        Assert.True(blocks[1] != null);
        Assert.Single(bc.DeleteByHitInfoRequests);
        Assert.True(FramesUntil(() => root.GetMatrix().Count == 1 && !bc.IsDeleting, 5f));
        Assert.Empty(bc.DeleteByHitInfoRequests);
        Assert.True(blocks[2] != null);
    }

    [Fact]
    public void CannonShotDeletesTheHitBlockAndPushesTheStructureWithItsForce()
    {
        StartWorld();
        var bc = Controller();
        Put(Vector3.zero);
        var hit = Put(Vector3.right);
        var body = root.GetComponent<Rigidbody>();
        body.isKinematic = false;
        float mass = body.mass;
        var barrel = new GameObject("Barrel").transform;
        barrel.position = root.transform.TransformPoint(new Vector3(3f, 0.25f, 0.25f));
        barrel.rotation = Quaternion.LookRotation(Vector3.left);
        EventBus.DispatchEvent("OnCannonShoot", new DragArgs { Anchor = barrel, Speed = 8f, Offset = 300f });
        Assert.Equal(-300f / mass * Time.fixedDeltaTime, body.velocity.x, 3);
        Assert.True(FramesUntil(() => root.GetMatrix().Count == 1, 5f));
        Assert.True(hit == null);
        Assert.Equal(new[] { new Point(0, 0, 0) }, root.GetMatrix().Keys);
    }

    // The connection tool: selecting it shows the connect layer; its scan hovers the aimed wiring point and its link step
    // anchors, then links or unlinks through ConnectionRules (run here past the package check that a click runs).
    [Fact]
    public void ConnectionToolWiresTwoBlocksAndUnwiresThem()
    {
        StartWorld();
        var bc = Controller();
        var sw = Switch(Vector3.zero);
        var pixel = Pixel(new Vector3(4f, 0f, 0f));
        var line = new GameObject("LinePreview").AddComponent<LineRenderer>();
        var tool = new ConnectionScreenController
        {
            MainCamera = cam.gameObject.AddComponent<Camera>(),
            ConnectRoot = new GameObject("ConnectionTool"),
            Screens = new WireConnector { WireLine = line, AimTransform = cam, ConnectionMask = ~0, Graph = bc.ItemsConnector, PlacementMarker = new GameObject("ToggleRotation") },
        };
        bc.SetupTool(BlockType.ConnectionTool, tool);
        bc.Change(BlockType.ConnectionTool);
        Point(sw).DefaultScale = Point(pixel).DefaultScale = Vector3.one;
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        Frames();
        Assert.True(Connection.Active);
        Assert.True(tool.ConnectRoot.activeSelf);
        Assert.Same(Point(sw), tool.Screens.SelectedConnection);
        Assert.Equal(Vector3.one * Point(sw).HoverScale, sw.transform.localScale);
        tool.Screens.CycleLinkStepFour();
        Assert.True(tool.Screens.IsLinking);
        Aim(new Vector3(2.25f, 0.5f, 0.25f), Vector3.up);
        Frames(2);
        Assert.Equal(Vector3.one, sw.transform.localScale);
        Assert.Equal(sw.transform.position, line.GetPosition(0));
        Assert.Equal(pixel.transform.position, line.GetPosition(1));
        tool.Screens.CycleLinkStepFour();
        Assert.False(tool.Screens.IsLinking);
        Assert.Contains(pixel.GetComponent<MultiSignalReceiver>(), sw.GetComponent<SignalSender>().SignalReceivers);
        Assert.Same(Point(pixel), Point(sw).OtherConnections.Single());

        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        Frames();
        tool.Screens.CycleLinkStepFour();
        Aim(new Vector3(2.25f, 0.5f, 0.25f), Vector3.up);
        Frames();
        tool.Screens.CycleLinkStepFour();
        Assert.Empty(Point(sw).OtherConnections);
        Assert.Empty(sw.GetComponent<SignalSender>().SignalReceivers);
        bc.Change(BlockType.Nothing);
        Assert.False(tool.ConnectRoot.activeSelf);
        Assert.False(Connection.Active);
    }
}
