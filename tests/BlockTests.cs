using System.Linq;
using Caldanor.Klattersynth;
using UnityEngine;
using Xunit;

// Structures, signals and meshes in the world scene that the player starts, on blocks copied from the scene's prefabs.
public class BlockTests : GameTest
{
    int ticks;

    Root StartWorld()
    {
        Program.Start(null);
        EventBus.AddListener("OnTick", e => ticks++);
        var root = new GameObject("object").AddComponent<Root>();
        root.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        root.transform.position = new Vector3(10f, 0f, 0f);
        Frames();
        return root;
    }

    // As BuildController places a block: a copy of the prefab under the root, then Root.PutAndRecalculateMass.
    static MultiBlock Place(Root root, BlockType type, float x)
    {
        var go = Object.Instantiate(Scenes.BlockPrefab(type), root.transform.TransformPoint(new Vector3(x, 0f, 0f)), root.transform.rotation, root.transform);
        var mb = go.GetComponent<MultiBlock>();
        mb.SetRoot(root);
        root.PutAndRecalculateMass(mb, true);
        return mb;
    }

    // What ConnectionRules.ConnectSignalReceiver does for a sender and a receiver.
    static void Wire(Component sender, Component receiver)
    {
        var signal = sender.GetComponent<SignalSender>();
        signal.SignalReceivers.Add(receiver.GetComponent<MultiSignalReceiver>());
        receiver.GetComponent<MultiSignalReceiver>().InvokeSignalReceived(signal.IsSignalActive, sender.GetComponent<MultiBlock>().GUID);
    }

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
}
