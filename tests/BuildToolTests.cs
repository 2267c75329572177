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
            tool.UpdatePlacement();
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
        tool.UpdatePlacement();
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
        tool.UpdatePlacement();
        tool.ProcessPlacementInput();
        var joint = block.GetJointBySide(side);
        Assert.NotNull(joint);
        Assert.Same(root.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Contains(joint, root.BearingJoints);
        var free = new[] { joint.angularXMotion, joint.angularYMotion, joint.angularZMotion };
        Assert.Equal(ConfigurableJointMotion.Free, free[x != 0 ? 0 : y != 0 ? 1 : 2]);
        Assert.Equal(2, free.Count(m => m == ConfigurableJointMotion.Locked));
        Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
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
}
