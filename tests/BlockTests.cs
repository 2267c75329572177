using System.Linq;
using Strobotnik.Klattersynth;
using UnityEngine;
using Xunit;

// Structures, signals and meshes in the world scene that the player starts, on blocks copied from the scene's prefabs.
public class BlockTests : GameTest
{
    int ticks;
    ConnectionRules rules;

    Root StartWorld()
    {
        Program.Start(null);
        rules = Object.FindObjectOfType<DependencyInjector>().BuildController.ItemsConnector;
        EventBus.AddListener("OnTick", e => ticks++);
        var root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        root.transform.position = new Vector3(10f, 0f, 0f);
        Frames();
        return root;
    }

    // As BuildController places a block: a copy of the prefab under the root, then Root.PutAndRecalculateMass.
    static MultiBlock Place(Root root, BlockType type, float x, float y = 0f)
    {
        var go = Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(new Vector3(x, y, 0f)), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    // What the connection tool's WireConnector does past its package check: the world scene's ConnectionRules joins the
    // two blocks' wiring points.
    void Wire(Component sender, Component receiver) =>
        rules.RaiseConnect(sender.GetComponentInParent<MultiBlock>().Connection, receiver.GetComponentInParent<MultiBlock>().Connection);

    void Ticks(int n)
    {
        int until = ticks + n;
        Assert.True(FramesUntil(() => ticks >= until, 5f));
    }

    [Fact]
    public void SwitchThroughGateLightsPixelOnTheTickThatReadsItsNewInput()
    {
        var root = StartWorld();
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var gate = Place(root, BlockType.LogicOr, 0.5f).GetComponent<Logic>();
        var pixel = Place(root, BlockType.Pixel, 1f).GetComponent<Pixel>();
        Wire(sw, gate);
        Wire(gate, pixel);
        Ticks(2);
        sw.IsOn = true;
        Assert.False(pixel.IsOn);
        // A gate evaluates the inputs it held at the end of the previous tick: the tick after the switch takes them in.
        Ticks(1);
        Assert.False(pixel.IsOn);
        Ticks(1);
        Assert.True(pixel.IsOn);
        Assert.Equal(Color.white, pixel.MeshRenderer.material.color);
        sw.IsOn = false;
        Ticks(2);
        Assert.False(pixel.IsOn);
    }

    [Fact]
    public void EachGateFollowsItsTruthTable()
    {
        var root = StartWorld();
        var a = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var b = Place(root, BlockType.Switch, 0.5f).GetComponent<Switcher>();
        var kinds = new[] { BlockType.LogicAnd, BlockType.LogicOr, BlockType.LogicXor, BlockType.LogicNand, BlockType.LogicNor, BlockType.LogicNxor };
        var gates = kinds.Select((kind, i) => Place(root, kind, 1f + i * 0.5f).GetComponent<Logic>()).ToArray();
        var unwired = Place(root, BlockType.LogicNand, 5f).GetComponent<Logic>();
        foreach (var gate in gates)
        {
            Wire(a, gate);
            Wire(b, gate);
        }
        var expected = new System.Func<bool, bool, bool>[] { (x, y) => x && y, (x, y) => x || y, (x, y) => x != y, (x, y) => !(x && y), (x, y) => !(x || y), (x, y) => x == y };
        foreach (var (x, y) in new[] { (false, false), (false, true), (true, false), (true, true) })
        {
            a.IsOn = x;
            b.IsOn = y;
            Ticks(2);
            for (int i = 0; i < gates.Length; i++) Assert.True(expected[i](x, y) == gates[i].Output, $"{kinds[i]} {x} {y}");
        }
        Assert.False(unwired.Output);
    }

    [Fact]
    public void TimerDelaysASignalByItsBufferSizeInTicks()
    {
        var root = StartWorld();
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var timer = Place(root, BlockType.Timer, 0.5f).GetComponent<Timer>();
        var pixel = Place(root, BlockType.Pixel, 1f).GetComponent<Pixel>();
        timer.BufferSize = 4;
        Wire(sw, timer);
        Wire(timer, pixel);
        Ticks(2);
        sw.IsOn = true;
        Ticks(1);
        Ticks(3);
        Assert.False(pixel.IsOn);
        Ticks(1);
        Assert.True(pixel.IsOn);
        sw.IsOn = false;
        Ticks(1 + 3);
        Assert.True(pixel.IsOn);
        Ticks(1);
        Assert.False(pixel.IsOn);
    }

    [Fact]
    public void RootGridAndMassFollowBlocksPutInAndRemoved()
    {
        var root = StartWorld();
        var blocks = new[] { 0f, 0.5f, 1f }.Select(x => Place(root, BlockType.WoodBlock, x)).ToArray();
        var grid = root.GetMatrix();
        Assert.Equal(new[] { new Point(0, 0, 0), new Point(1, 0, 0), new Point(2, 0, 0) }, grid.Keys.OrderBy(p => p.X));
        Assert.Same(blocks[1].Blocks[0], grid[new Point(1, 0, 0)]);
        Assert.Equal(3f, root.GetComponent<Rigidbody>().mass);
        var twin = Place(root, BlockType.WoodBlock, 0.5f);
        Frames();
        Assert.True(twin == null);
        Assert.Equal(3, grid.Count);
        bool done = false;
        root.StartCoroutine(root.DeleteMultiblock(blocks[1], () => done = true));
        Assert.True(FramesUntil(() => done, 5f));
        Assert.True(blocks[1] == null);
        Assert.False(grid.ContainsKey(new Point(1, 0, 0)));
        Assert.Equal(2, grid.Count);
        Assert.Equal(2f, root.GetComponent<Rigidbody>().mass);
        Assert.Same(blocks[0].Blocks[0], root.GetBlockFromMultiBlock(root.transform.TransformPoint(new Vector3(0.25f, 0.5f, 0.25f)), Vector3.up));
    }

    [Fact]
    public void CombinedMeshesHoldTheVerticesOfTheBlocksTheyMerge()
    {
        var root = StartWorld();
        var wood = new[] { 0f, 0.5f }.Select(x => Place(root, BlockType.WoodBlock, x)).ToArray();
        Place(root, BlockType.Pixel, 1f);
        var combined = root.transform.Find("Mesh-WoodBlock").GetComponent<MeshFilter>().sharedMesh;
        var expected = wood.SelectMany(mb => mb.MeshRenderers[0].GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => root.transform.InverseTransformPoint(mb.MeshRenderers[0].transform.TransformPoint(v))));
        Assert.Equal(expected, combined.vertices);
        Assert.Equal(8, root.transform.Find("Mesh-Pixel").GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.False(wood[0].MeshRenderers[0].enabled);
        EventBus.DispatchEvent("OnMeshCombineSwitched", new ToggleArgs { IsOn = false });
        Assert.True(wood[0].MeshRenderers[0].enabled);
        Assert.False(root.transform.Find("Mesh-WoodBlock").GetComponent<MeshRenderer>().enabled);
        EventBus.DispatchEvent("OnMeshCombineSwitched", new ToggleArgs { IsOn = true });
        Assert.False(wood[0].MeshRenderers[0].enabled);
        Assert.True(root.transform.Find("Mesh-WoodBlock").GetComponent<MeshRenderer>().enabled);

        var parent = new GameObject("combined", typeof(MeshFilter), typeof(MeshRenderer));
        foreach (var mb in wood) Object.Instantiate(mb.MeshRenderers[0].gameObject, mb.transform.position, Quaternion.identity, parent.transform);
        parent.AddComponent<CombineMeshes>();
        Frames();
        Assert.Equal(16, parent.GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.Equal(new Vector3(10.5f, 0f, 0f), parent.GetComponent<MeshFilter>().sharedMesh.vertices[8]);
    }

    [Fact]
    public void SpeechBlockSpeaksOncePerRisingEdge()
    {
        var root = StartWorld();
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var speech = Place(root, BlockType.SpeechBlock, 0.5f).GetComponent<SpeechBlock>();
        Wire(sw, speech);
        int spoken = SpeechSynth.Spoken.Count;
        sw.IsOn = true;
        sw.IsOn = true;
        Frames();
        Assert.Equal(new[] { "hello" }, SpeechSynth.Spoken.Skip(spoken));
        Assert.True(speech.Speech.isTalking());
        sw.IsOn = false;
        Assert.Equal(spoken + 1, SpeechSynth.Spoken.Count);
        sw.IsOn = true;
        Assert.Equal(spoken + 2, SpeechSynth.Spoken.Count);
    }

    // A switched jet pushes its (free) root along its force direction and sounds while its throttle is up; at zero it stops.
    [Fact]
    public void AJetsThrustFollowsItsThrottleWithNoException()
    {
        var root = StartWorld();
        var body = root.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.useGravity = false;
        int exceptions = FrameLoop.ExceptionCount;
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var jet = Place(root, BlockType.Thruster, 0.5f).GetComponent<JetEngine>();
        Wire(sw, jet);
        sw.IsOn = true;
        jet.Throttle = 5f;
        Frames(5);
        Vector3 velocity = body.velocity;
        Assert.True(Vector3.Dot(velocity, jet.ForceDir.forward) > 0f);
        Assert.True(jet.AudioSource.isPlaying && jet.FlameEffect.activeSelf);
        jet.Throttle = 0f;
        Frames(5);
        Assert.Equal(velocity, body.velocity);
        Assert.False(jet.AudioSource.isPlaying || jet.FlameEffect.activeSelf);
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    // Switched on, the cannon shows its muzzle flash, plays its shot and takes the block in front of its muzzle.
    [Fact]
    public void ASwitchedCannonFiresAtTheBlockInFront()
    {
        var root = StartWorld();
        int exceptions = FrameLoop.ExceptionCount;
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var cannon = Place(root, BlockType.Cannon, 0.5f).GetComponent<Cannon>();
        cannon.transform.rotation = Quaternion.LookRotation(Vector3.right);
        var target = Place(root, BlockType.WoodBlock, 1.5f);
        Wire(sw, cannon);
        sw.IsOn = true;
        Frames(5);
        Assert.True(cannon.MuzzleEffect.activeSelf);
        Assert.Same(cannon.ShootSound, cannon.AudioSource.clip);
        Assert.True(cannon.AudioSource.isPlaying);
        Assert.True(target == null);
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    // A block put in the sensor's ray (out of its top) lights its lamp and sends its signal on.
    [Fact]
    public void ASensorSeesABlockPutInItsRayAndLightsItsLamp()
    {
        var root = StartWorld();
        var sensor = Place(root, BlockType.Sensor, 0f).GetComponent<Sensor>();
        var pixel = Place(root, BlockType.Pixel, 0.5f).GetComponent<Pixel>();
        Wire(sensor, pixel);
        Frames(3);
        Assert.False(sensor.IsOn);
        Place(root, BlockType.WoodBlock, 0f, 0.5f);
        Frames(3);
        Assert.True(sensor.IsOn);
        Assert.Same(sensor.LampOn, sensor.Lamp.sharedMaterial);
        Assert.Same(sensor.OnSound, sensor.AudioSource.clip);
        Assert.True(pixel.IsOn);
    }

    // Aimed at a push button, the scene's PushButtonButton holds it (and what it is wired to) on while pressed.
    [Fact]
    public void ThePushButtonButtonLightsWhatTheAimedButtonIsWiredToWhilePressed()
    {
        var root = StartWorld();
        var button = Place(root, BlockType.PushButton, 0f).GetComponent<PushButton>();
        var pixel = Place(root, BlockType.Pixel, 0.5f).GetComponent<Pixel>();
        Wire(button, pixel);
        Program.Aim(button.transform.position + new Vector3(0f, 0f, -2f), Vector3.forward);
        Frames(3);
        Assert.True(Program.Touch("Canvas/PushButtonButton", true, Vector2.zero));
        Frames(2);
        Assert.True(pixel.IsOn);
        Program.Touch("Canvas/PushButtonButton", false, Vector2.zero);
        Frames(2);
        Assert.False(pixel.IsOn);
    }

    // The other switched blocks: flash lights, beacon, strobe lights and hover engine turn on; a camera shows on a TV.
    [Fact]
    public void LightsBeaconStrobeAndHoverFollowASwitchAndACameraShowsOnATV()
    {
        var root = StartWorld();
        int exceptions = FrameLoop.ExceptionCount;
        var sw = Place(root, BlockType.Switch, 0f).GetComponent<Switcher>();
        var flash = Place(root, BlockType.FlashLights, 0.5f).GetComponent<FlashLights>();
        var beacon = Place(root, BlockType.Beacon, 1f).GetComponent<Beacon>();
        var strobe = Place(root, BlockType.StrobeLights, 1.5f).GetComponent<StrobeLight>();
        var hover = Place(root, BlockType.HoverEngine, 2f).GetComponent<HoverEngine>();
        foreach (Component receiver in new Component[] { flash, beacon, strobe, hover }) Wire(sw, receiver);
        sw.IsOn = true;
        Frames(5);
        Assert.True(flash.Lights[0].activeSelf);
        Assert.Same(flash.OnMaterial, flash.MeshRenderer.sharedMaterial);
        Assert.True(beacon.Lights[0].GetComponent<Light>().enabled);
        Assert.NotEqual(Quaternion.identity, beacon.Rotor.localRotation);
        Assert.True(strobe.IsLit);
        Assert.True(hover.AudioSource.isPlaying && hover.BladeRotate.activeSelf && hover.SideShieldsScroll.IsOn);
        sw.IsOn = false;
        Frames(2);
        Assert.False(flash.Lights[0].activeSelf || beacon.Lights[0].GetComponent<Light>().enabled || strobe.IsLit || hover.IsHoverActive);

        var camera = Place(root, BlockType.Camera, 3f).GetComponent<SecurityCamera>();
        var tv = Place(root, BlockType.TV, 3.5f).GetComponent<ScreenTexture>();
        Wire(camera, tv);
        Assert.Same(tv.RenderTexture, camera.Camera.targetTexture);
        Assert.Same(tv.RenderTexture, tv.Screen.material.GetTexture("_MainTex"));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }
}
