using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Building in the world scene the player starts: the tools DependencyInjector registers with the scene's BuildController,
// aimed by the scene's camera, given the inputs the buttons give.
public class BuildToolTests : GameTest
{
    DependencyInjector injector;
    BuildController bc;
    Root root;
    Transform cam;

    void StartWorld()
    {
        Program.Start(null);
        injector = Object.FindObjectOfType<DependencyInjector>();
        bc = injector.BuildController;
        cam = injector.Camera.transform;
        // The tests aim the camera themselves: the walking controller that turns it each frame is stopped.
        injector.FirstPersonController.enabled = false;
        root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        // The root is moved off the origin so root-local and world points differ; every check goes
        // through TransformPoint.
        root.transform.position = new Vector3(10f, 5f, 0f);
        Frames(10);
    }

    T Tool<T>(BlockType type) where T : ChainedPartBase => (T)bc.ToolsControls[type];

    MultiBlock Put(Vector3 cell)
    {
        // Cells are 0.5 m, and a block sits at the centre of its cell. For example, cell (1,0,0)
        // is at local (0.75, 0.25, 0.25).
        var go = Object.Instantiate(Scenes.BlockPrefab(BlockType.WoodBlock), root.transform.TransformPoint(cell * 0.5f + Vector3.one * 0.25f), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    // Looks from two metres out at the given root-local point along -dir.
    void Aim(Vector3 local, Vector3 dir)
    {
        cam.position = root.transform.TransformPoint(local) + dir * 2f;
        // The camera sits 2 m out along dir and looks back along -dir at the point.
        cam.rotation = Quaternion.LookRotation(-dir);
    }

    /// <summary>
    /// This gives the cell the block sits in, in root-local grid coordinates.
    /// </summary>
    Point CellOf(MultiBlock mb) => root.CalculatePoint(root.transform, mb.transform.position);

    [Fact]
    public void PlaceSnapsToTheGridOnEachFaceAndPutsTheBlockIntoTheRoot()
    {
        StartWorld();
        Put(Vector3.zero);
        var tool = Tool<BlockPlacementHandler>(BlockType.Flank);
        var faces = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
        foreach (var face in faces)
        {
            // Aim off the face's centre: the preview still snaps to the neighbouring cell.
            Aim(Vector3.one * 0.25f + face * 0.25f + (Vector3.one - new Vector3(Mathf.Abs(face.x), Mathf.Abs(face.y), Mathf.Abs(face.z))) * 0.1f, face);
            tool.HandleFixedUpdate();
            Assert.True(tool.previewObject.activeSelf);
            // The preview goes to the neighbouring cell's centre. For the right face that is local
            // (0.75, 0.25, 0.25).
            Assert.Equal(root.transform.TransformPoint(Vector3.one * 0.25f + face * 0.5f), tool.previewObject.transform.position);
            tool.ProcessPlacementInput();
        }
        var grid = root.GetMatrix();
        // That is the first block plus one on each of its six faces.
        Assert.Equal(7, grid.Count);
        foreach (var face in faces) Assert.True(grid.ContainsKey(new Point((int)face.x, (int)face.y, (int)face.z)));
        // With seven blocks the mass is 7, one per block.
        Assert.Equal(7f, root.GetComponent<Rigidbody>().mass);
        Assert.All(root.GetComponentsInChildren<MultiBlock>(), mb => Assert.Same(root, mb.Root));
    }

    // Through BuildController: the tool chosen, the preview following the aim each physics step, the place button.
    [Fact]
    public void PlaceOnTheTerrainGroundsTheBlockInTheTerrainRoot()
    {
        StartWorld();
        var ground = GameObject.Find("Terrain").GetComponent<TerrainRootProxy>().Root.GetComponent<Root>();
        bc.Change(BlockType.Flank);
        cam.position = new Vector3(30.1f, 1.7f, 40.3f);
        cam.rotation = Quaternion.LookRotation(Vector3.down);
        Frames(10);
        Assert.Equal(ground.transform.TransformPoint(new Vector3(30.25f, 0.25f, 40.25f)), injector.FlankPreview.transform.position);
        bc.Place();
        Frames(2);
        var placed = ground.GetMatrix()[new Point(60, 0, 80)];
        Assert.True(placed.IsGrounded);
        Assert.Equal(BlockType.Flank, placed.GetComponentInParent<MultiBlock>().ItemType);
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
        var bearingTool = Tool<ToolSetupInfo>(BlockType.Bearing);
        // The aim is at the centre of the chosen face of cell 0.
        Aim(Vector3.one * 0.25f + face * 0.25f, face);
        bearingTool.UpdatePlacement();
        bearingTool.ProcessPlacementInput();
        // The side is looked up from a point one metre out along the face.
        Assert.Equal(side, block.GetSideByPosition(block.transform.position + face));
        var bearing = block.GetBearing(block.transform.position + face).GetComponent<Bearing>();
        Assert.Equal(side, bearing.Side);

        GameObject created = null;
        EventBus.AddListener("OnNewRootCreated", e => created = ((GameObjectArgs)e).Prefab);
        var gravityTool = Tool<PartChainController>(BlockType.GravityTool);
        var tool = Tool<BlockPlacementHandler>(BlockType.Wheel);
        // A wheel aimed at the bearing's centre: through the bearing onto the face it stands on.
        Aim(Vector3.one * 0.25f + face * 0.25f, face);
        tool.HandleFixedUpdate();
        tool.ProcessPlacementInput();
        var joint = block.GetJointBySide(side);
        Assert.NotNull(joint);
        Assert.Same(root.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Contains(joint, root.BearingJoints);
        var free = new[] { joint.angularXMotion, joint.angularYMotion, joint.angularZMotion };
        // The free axis follows the face: x gives angularX, y gives angularY, z gives angularZ.
        Assert.Equal(ConfigurableJointMotion.Free, free[x != 0 ? 0 : y != 0 ? 1 : 2]);
        Assert.Equal(2, free.Count(m => m == ConfigurableJointMotion.Locked));
        Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
        // A bearing no engine, seat or controller drives leaves the joint's drive loose.
        Assert.Equal(GameConfig.LooseJointDrive.positionDamper, joint.angularXDrive.positionDamper);
        var wheelRoot = joint.GetComponent<Root>();
        Assert.Same(wheelRoot.gameObject, created);
        // The wheel went into its own new root, and the first root keeps only its block.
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
        var tool = Tool<BlockPlacementController>(BlockType.WoodBlock);
        // This is the centre of the top face of cell 0, so the drag starts in cell (0,1,0).
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        tool.HandleFixedUpdate();
        tool.ProcessPlacementInput();
        Assert.True(tool.IsDragging);
        // Drag along a flat line: three cells in x, one in y and z.
        cam.position = root.transform.TransformPoint(new Vector3(1.25f, 2.5f, 0.25f));
        // The camera looks down at local (1.25, 0.75, 0.25), the centre of cell (2,1,0), so the
        // drag box runs over x 0 to 2.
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
        // That is the first block plus the three dragged ones.
        Assert.Equal(4, root.GetMatrix().Count);
    }

    [Fact]
    public void PaintColoursTheAimedBlockAndEqualColoursShareOneMaterial()
    {
        StartWorld();
        var prefab = Scenes.BlockPrefab(BlockType.Cube);
        MultiBlock Cube(float x)
        {
            var mb = Object.Instantiate(prefab, root.transform.TransformPoint(new Vector3(x, 0.25f, 0.25f)), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
            mb.SetRoot(root);
            root.PutAndRecalculateMass(mb, true);
            return mb;
        }
        var a = Cube(0.25f);
        // The cubes are at local x 0.25 and 2.25, two metres apart, so one aim never hits both.
        var b = Cube(2.25f);
        var red = Tool<PaintGun>(BlockType.PaintBrightRed);
        var blue = Tool<PaintGun>(BlockType.PaintBrightBlue);
        Renderer RendererOf(MultiBlock mb) => mb.GetComponent<Paintable>().Renderers[0];
        void PaintAt(float x, BlockType paint)
        {
            Aim(new Vector3(x, 0.25f, 0.25f), Vector3.up);
            bc.Change(paint);
            bc.Place();
            Frames(2);
        }
        // The cubes' own renderers are off: what is drawn is their chunk's combined mesh, one material per colour.
        Material[] Drawn() => root.transform.Find("Mesh-Cube").GetComponent<MeshRenderer>().sharedMaterials;
        PaintAt(0.25f, BlockType.PaintBrightRed);
        Assert.True(injector.PaintTool.activeSelf);
        PaintAt(2.25f, BlockType.PaintBrightBlue);
        Assert.Equal(red.paintColor, RendererOf(a).sharedMaterial.GetColor("_SecondaryColor"));
        Assert.Equal(blue.paintColor, RendererOf(b).sharedMaterial.GetColor("_SecondaryColor"));
        // Different colours give different materials.
        Assert.NotSame(RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial);
        Assert.Equal(new[] { RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial }, Drawn());
        var redMaterial = RendererOf(a).sharedMaterial;
        var blueMaterial = RendererOf(b).sharedMaterial;
        PaintAt(2.25f, BlockType.PaintBrightRed);
        Assert.Equal(red.paintColor, RendererOf(b).sharedMaterial.GetColor("_SecondaryColor"));
        // An equal colour makes both blocks share one material, so the combined mesh draws a
        // single material.
        Assert.Same(RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial);
        Assert.Equal(new[] { RendererOf(a).sharedMaterial }, Drawn());
        // Repaints: A leaves the red it shares with B for the cached blue, B goes green; a paint changes or destroys no
        // material the cache holds or another block draws.
        PaintAt(0.25f, BlockType.PaintBrightBlue);
        PaintAt(2.25f, BlockType.PaintBrightGreen);
        var green = Tool<PaintGun>(BlockType.PaintBrightGreen);
        Assert.Same(blueMaterial, RendererOf(a).sharedMaterial);
        Assert.Equal(green.paintColor, RendererOf(b).sharedMaterial.GetColor("_SecondaryColor"));
        Assert.Equal(red.paintColor, redMaterial.GetColor("_SecondaryColor"));
        Assert.Equal(blue.paintColor, blueMaterial.GetColor("_SecondaryColor"));
        foreach (var material in new[] { redMaterial, blueMaterial, RendererOf(b).sharedMaterial })
        {
            Assert.True(material != null);
            // Each material in use is the instance that the cache returns for it.
            Assert.Same(material, MaterialCache.Instance.GetMaterial(new MaterialKey(MaterialKind.Paintable, material)));
        }
        Assert.Equal(new[] { RendererOf(a).sharedMaterial, RendererOf(b).sharedMaterial }, Drawn());
        var saved = JsonConvert.DeserializeObject<LevelSave>(FileCompression.DecompressFileToString(LevelSaver.Instance.SaveLegacyLevel()));
        // The one dynamic root in the save is the test's root; ordered by x, its colours are A's
        // blue, then B's green.
        Assert.Equal(new[] { blue.paintColor, green.paintColor }, saved.DynamicRoots.Single().Multiblocks.OrderBy(m => m.Position.x).Select(m => m.Colors.Single()));
        bc.Change(BlockType.Nothing);
        Assert.False(injector.PaintTool.activeSelf);
    }

    // The gravity tool on the world scene's own structure: a block on a bearing on a block on the terrain is jointed to the
    // world (the ground has no body) and is not grabbed; deleting the bearing frees it. Choosing the tool runs the package
    // check, so the tool's place and its panel's buttons are given past it, as BuildController and a finger would.
    [Fact]
    public void GravityToolGrabsTheBlockFreedFromItsBearingMovesAndTurnsItByThePanelAndReleasesIt()
    {
        // The world is started without StartWorld, so there is no test root; the structure is the
        // scene's own.
        Program.Start(null);
        injector = Object.FindObjectOfType<DependencyInjector>();
        var tool = (PartChainController)injector.BuildController.ToolsControls[BlockType.GravityTool];
        var gui = injector.GravityToolGUI;
        Assert.Same(tool, gui.GravityToolControl);
        void Run(params string[] lines) { foreach (string line in lines) Program.Execute(line); }
        // Each press and lift of TouchControls/Place is one place, and the waits let the preview
        // follow the new aim before it.
        Run("wait 10", "aim 0.25 1.7 0.25 0 -1 0.01", "press TouchControls/Place", "lift TouchControls/Place", "wait 2", "press TouchControls/Place", "lift TouchControls/Place",
            "key Alpha5", "wait 10", "aim 1.7 0.25 0.25 -1 0 0", "press TouchControls/Place", "lift TouchControls/Place",
            "key Alpha1", "wait 10", "aim 1.7 0.25 0.25 -1 0 0", "press TouchControls/Place", "lift TouchControls/Place", "press TouchControls/Place", "lift TouchControls/Place");
        var body = GameObject.Find("object").GetComponent<Rigidbody>();
        // A joint with no connected body is held to the world.
        Assert.Null(body.GetComponent<ConfigurableJoint>().connectedBody);
        Run("aim 0.75 1.7 0.25 0 -1 0.01");
        // While the block is still jointed, the grab takes nothing and the panel stays hidden.
        tool.ProcessPlacementInput();
        Assert.Empty(tool.parts);
        Assert.False(gui.gameObject.activeSelf);

        Run("aim 0.5 1.2 0.25 0 -1 0.01", "press TouchControls/Delete", "lift TouchControls/Delete", "aim 0.75 1.7 0.25 0 -1 0.01");
        // Deleting the bearing destroys the joint; Unity's == reports it as null.
        Assert.True(body.GetComponent<ConfigurableJoint>() == null);
        tool.ProcessPlacementInput();
        Assert.Same(body, tool.parts.Single().Item1);
        Assert.True(body.isKinematic);
        Assert.True(gui.gameObject.activeSelf);
        // Each button acts while held: ten frames.
        Vector3 start = body.position;
        Run("press Canvas/GravityToolGUI/Up", "wait 9", "lift Canvas/GravityToolGUI/Up", "wait 5");
        // The button is held for the press frame plus nine waits, ten frames in all; the five
        // frames after the lift check that it stops.
        Assert.Equal(start.y + 10 * Time.deltaTime * gui.MoveSpeed, body.position.y, 4);
        Assert.Equal(start.x, body.position.x, 4);
        Vector3 block = body.transform.GetChild(0).position;
        Run("press Canvas/GravityToolGUI/RotateYPlus", "wait 9", "lift Canvas/GravityToolGUI/RotateYPlus", "wait 5");
        // The yaw starts at 0 and gains RotateSpeed × deltaTime each frame, over the same ten
        // frames.
        Assert.Equal(10 * Time.deltaTime * gui.RotateSpeed, body.rotation.eulerAngles.y, 3);
        // About the pivot at the held body's centre of mass (its root's origin: RecetCenterOfMass).
        Vector3 turned = body.transform.GetChild(0).position;
        Assert.NotEqual(block, turned);
        // The child stays the same distance from the pivot, so the body turned about the pivot.
        Assert.Equal(Vector3.Distance(block, tool.pivot.position), Vector3.Distance(turned, tool.pivot.position), 4);
        // A second ProcessPlacementInput releases the body and gives it back to physics.
        tool.ProcessPlacementInput();
        Assert.Empty(tool.parts);
        Assert.False(body.isKinematic);
        Assert.False(gui.gameObject.activeSelf);
    }

    // A copy of the scene's prefab of the given type (with its wiring point) in the given cell.
    MultiBlock Block(BlockType type, Vector3 cell)
    {
        var mb = Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(cell * 0.5f + Vector3.one * 0.25f), root.transform.rotation, root.transform).GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    static Connection Point(Component c) => c.GetComponentInChildren<Connection>();

    [Fact]
    public void ChangeCyclesTheToolsAndAnnouncesTheSelectedOne()
    {
        StartWorld();
        ChainedPartBase announced = null;
        EventBus.AddListener("OnControlSelected", e => announced = ((PanelArgs)e).Panel);
        // Types without a tool are passed over.
        var types = bc.ToolsControls.Keys.OrderBy(t => (int)t).ToList();
        bc.Change(BlockType.Nothing);
        bc.Change();
        Assert.Equal(types[1], bc.SelectedItemType);
        Assert.Same(bc.ToolsControls[types[1]], announced);
        bc.Change();
        Assert.Equal(types[2], bc.SelectedItemType);
        bc.ChangeReverse();
        bc.ChangeReverse();
        Assert.Equal(BlockType.Nothing, bc.SelectedItemType);
        // Stepping back from Nothing wraps round to the last tool, and stepping forward from the
        // last tool wraps round to Nothing.
        bc.ChangeReverse();
        Assert.Equal(types[types.Count - 1], bc.SelectedItemType);
        Assert.Same(bc.ToolsControls[types[types.Count - 1]], announced);
        bc.Change();
        Assert.Equal(BlockType.Nothing, bc.SelectedItemType);
        bc.Change(BlockType.PaintBlack);
        Assert.Same(bc.ToolsControls[BlockType.PaintBlack], announced);
        Assert.True(injector.PaintTool.activeSelf);
        Frames(5);
    }

    // Place and delete through BuildController's own inputs: the bearing tool, a block on the bearing, then deletes at aim.
    [Fact]
    public void DeleteAtAimTakesTheBearingWithItsJointAndWireAndTheBlockWithItsWires()
    {
        StartWorld();
        var block = Put(Vector3.zero).Blocks[0];
        Aim(new Vector3(0.5f, 0.25f, 0.25f), Vector3.right);
        bc.Change(BlockType.Bearing);
        Frames();
        bc.Place();
        Frames(2);
        var bearing = block.GetComponentInChildren<Bearing>();
        Assert.Equal(BearingSide.Right, bearing.Side);
        // The wheel is aimed at the bearing's centre, which is the same point as before.
        Aim(new Vector3(0.5f, 0.25f, 0.25f), Vector3.right);
        bc.Change(BlockType.Flank);
        Frames(10);
        bc.Place();
        Frames(2);
        var joint = block.GetJointBySide(BearingSide.Right);
        Assert.NotNull(joint);
        Assert.Single(joint.GetComponent<Root>().GetMatrix());

        // Cell (0,2,0) is at local (0.25, 1.25, 0.25), away from the bearing and the wheel.
        var engine = Block(BlockType.Engine, new Vector3(0f, 2f, 0f));
        bc.ItemsConnector.RaiseConnect(Point(engine), bearing.RootObject.GetComponentInChildren<Connection>());
        // Once an engine is wired to it, the bearing is no longer neutral.
        Assert.False(bearing.IsNeutral);
        var sw = Block(BlockType.Switch, new Vector3(0f, 0f, 2f));
        var pixel = Block(BlockType.Pixel, new Vector3(0f, 0f, 4f));
        bc.ItemsConnector.RaiseConnect(Point(sw), Point(pixel));
        Assert.Single(Point(pixel).OtherConnections);

        bc.Change(BlockType.Nothing);
        // The camera is one metre above the bearing and looks straight down at it.
        cam.position = bearing.transform.position + new Vector3(0f, 1f, 0f);
        cam.rotation = Quaternion.LookRotation(Vector3.down);
        bc.Delete();
        Frames(2);
        Assert.True(bearing == null);
        Assert.True(joint == null);
        Assert.Empty(root.BearingJoints);
        Assert.Empty(Point(engine).OtherConnections);
        Assert.Empty(engine.GetComponent<Engine>().Bearings);

        // This is the switch in cell (0,0,2), at local z 1.25.
        Aim(new Vector3(0.25f, 0.25f, 1.25f), Vector3.up);
        bc.Delete();
        // A block delete spans frames, so the test allows up to five seconds.
        Assert.True(FramesUntil(() => !root.GetMatrix().ContainsKey(new Point(0, 0, 2)) && !bc.IsDeleting, 5f));
        Assert.True(sw == null);
        Assert.Empty(Point(pixel).OtherConnections);
        Assert.Empty(Point(pixel).IncomingConnections);
        // Left in the root are the first block, the engine and the pixel; the wheel is in its own
        // root.
        Assert.Equal(3, root.GetMatrix().Count);
    }

    // An engine wired to a bearing on each side of one block: deleting the right bearing takes its wire and line only.
    [Fact]
    public void DeleteAtAimOfOneOfTwoWiredBearingsLeavesTheOthersWire()
    {
        StartWorld();
        var block = Put(Vector3.zero).Blocks[0];
        var engine = Block(BlockType.Engine, new Vector3(0f, 2f, 0f));
        bc.Change(BlockType.Bearing);
        Bearing Wired(Vector3 face)
        {
            Aim(Vector3.one * 0.25f + face * 0.25f, face);
            Frames();
            bc.Place();
            Frames(2);
            var bearing = block.GetBearing(block.transform.position + face).GetComponent<Bearing>();
            bc.ItemsConnector.RaiseConnect(Point(engine), bearing.RootObject.GetComponentInChildren<Connection>());
            return bearing;
        }
        var left = Wired(Vector3.left);
        var right = Wired(Vector3.right);
        // Each wire is drawn by one LineRendererInit.
        Assert.Equal(2, Object.FindObjectsOfType<LineRendererInit>().Length);

        bc.Change(BlockType.Nothing);
        Aim(new Vector3(0.5f, 0.25f, 0.25f), Vector3.right);
        bc.Delete();
        Frames(2);
        Assert.True(right == null);
        Assert.False(left.IsNeutral);
        var wire = left.RootObject.GetComponentInChildren<Connection>();
        Assert.Same(Point(engine), wire.OtherConnections.Single());
        // The engine's outgoing wires are what its save lists.
        Assert.Same(wire, Point(engine).OutgoingConnections.Single().Connection);
        Assert.Equal(new[] { left }, engine.GetComponent<Engine>().Bearings);
        Assert.Single(Object.FindObjectsOfType<LineRendererInit>());
    }

    // A delete while one is running waits in the queue; DelayedDeleteRequests runs it in a later physics step.
    [Fact]
    public void DeletesDuringADeleteAreQueuedAndRunLater()
    {
        StartWorld();
        // The blocks are at local x 0.25, 1.25 and 2.25; the two deletes aim at the first two.
        var blocks = new[] { 0f, 2f, 4f }.Select(x => Put(new Vector3(x, 0f, 0f))).ToArray();
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        bc.Delete();
        Frames(2);
        Assert.True(bc.IsDeleting);
        Aim(new Vector3(1.25f, 0.5f, 0.25f), Vector3.up);
        bc.Delete();
        Frames(2);
        // The second delete has not run yet.
        Assert.True(blocks[1] != null);
        Assert.Single(bc.DeleteByHitInfoRequests);
        // The root is left with only the third block, which was never aimed at.
        Assert.True(FramesUntil(() => root.GetMatrix().Count == 1 && !bc.IsDeleting, 5f));
        Assert.Empty(bc.DeleteByHitInfoRequests);
        Assert.True(blocks[2] != null);
    }

    [Fact]
    public void CannonShotDeletesTheHitBlockAndPushesTheStructureWithItsForce()
    {
        StartWorld();
        Put(Vector3.zero);
        var hit = Put(Vector3.right);
        var body = root.GetComponent<Rigidbody>();
        body.isKinematic = false;
        float mass = body.mass;
        var barrel = new GameObject("Barrel").transform;
        // The barrel is at local x 3 and faces -x, so the cell (1,0,0) block is the first it hits.
        barrel.position = root.transform.TransformPoint(new Vector3(3f, 0.25f, 0.25f));
        barrel.rotation = Quaternion.LookRotation(Vector3.left);
        EventBus.DispatchEvent("OnCannonShoot", new DragArgs { Anchor = barrel, Speed = 8f, Offset = 300f });
        // The 300 acts as a force for one physics step: Δv = -300 / mass × fixedDeltaTime, along
        // the barrel.
        Assert.Equal(-300f / mass * Time.fixedDeltaTime, body.velocity.x, 3);
        Assert.True(FramesUntil(() => root.GetMatrix().Count == 1 && !bc.IsDeleting, 5f));
        Assert.True(hit == null);
        Assert.Equal(new[] { new Point(0, 0, 0) }, root.GetMatrix().Keys);
    }

    // The connection tool: choosing it shows the connect layer; its scan hovers the aimed wiring point and its link step
    // anchors, then links or unlinks through ConnectionRules (run here past the package check that a click runs).
    [Fact]
    public void ConnectionToolWiresTwoBlocksAndUnwiresThem()
    {
        StartWorld();
        var sw = Block(BlockType.Switch, Vector3.zero);
        // Cell (4,0,0) is at local x 2.25, which the link aim below points at.
        var pixel = Block(BlockType.Pixel, new Vector3(4f, 0f, 0f));
        var tool = Tool<ConnectionScreenController>(BlockType.ConnectionTool);
        var line = tool.Screens.WireLine;
        bc.Change(BlockType.ConnectionTool);
        Aim(new Vector3(0.25f, 0.5f, 0.25f), Vector3.up);
        Frames();
        Assert.True(Connection.Active);
        Assert.True(tool.ConnectRoot.activeSelf);
        Assert.Same(Point(sw), tool.Screens.SelectedConnection);
        // The hovered wiring point is scaled up, and it goes back to scale 1 once the aim moves
        // off.
        Assert.Equal(Vector3.one * Point(sw).HoverScale, Point(sw).transform.localScale);
        // The first link step anchors the wire at the hovered point; the second links it to the
        // point aimed then.
        tool.Screens.CycleLinkStepFour();
        Assert.True(tool.Screens.IsLinking);
        Aim(new Vector3(2.25f, 0.5f, 0.25f), Vector3.up);
        Frames(2);
        Assert.Equal(Vector3.one, Point(sw).transform.localScale);
        Assert.Equal(Point(sw).transform.position, line.GetPosition(0));
        Assert.Equal(Point(pixel).transform.position, line.GetPosition(1));
        tool.Screens.CycleLinkStepFour();
        Assert.False(tool.Screens.IsLinking);
        Assert.Contains(pixel.GetComponent<MultiSignalReceiver>(), sw.GetComponent<SignalSender>().SignalReceivers);
        Assert.Same(Point(pixel), Point(sw).OtherConnections.Single());

        // Running the same two steps on a linked pair unlinks it.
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
