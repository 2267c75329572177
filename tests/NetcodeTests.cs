/*
 * Tests the rollback networking example: server and client scenes are loaded side by side in one
 * process on loopback, and Run switches one world off while the other advances, so each world's
 * frames stay separate. Other tests check the buffer codecs directly, talk to a server through a
 * raw UdpClient to send late and stale commands, and check laser hits and stuns.
 */
using System.Net;
using System.Net.Sockets;
using KinematicCharacterController;
using KinematicCharacterController.Walkthrough.NetworkingExample;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rollback netcode: a server and a client of the networking example on this machine's loopback.
public class NetcodeTests : GameTest, System.IDisposable
{
    /// <summary>
    /// The class re-implements IDisposable, so xUnit's Dispose call reaches this method, which
    /// hides the base one; it restores the 1/60 s frame length before the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        FrameLoop.FrameDeltaTime = 1f / 60f;
        base.Dispose();
    }

    static SimulationHost Start(NetworkMode mode, int port)
    {
        // Each frame is given the length of one fixed step; frame counts such as StunDuration /
        // Time.fixedDeltaTime in the stun test rely on this.
        FrameLoop.FrameDeltaTime = Time.fixedDeltaTime;
        Scenes.NetworkingMode = mode;
        Scenes.NetworkingPort = port;
        // Mode and port are set on Scenes before loading; additive loading lets a server and a
        // client scene exist at once.
        SceneManager.LoadScene("NetworkingExample", LoadSceneMode.Additive);
        // Two frames let the loaded scene start its SimulationHost; null comes back if none has
        // the mode asked for.
        Frames(2);
        foreach (SimulationHost host in Object.FindObjectsOfType<SimulationHost>())
            if (host.Mode == mode) return host;
        return null;
    }

    // Runs frames for one world only (the other is switched off, as it would be in its own process).
    static void Run(SimulationHost host, SimulationHost other, int frames)
    {
        // Deactivating the other world's root keeps its components from running during these
        // frames.
        if (other != null) other.transform.root.gameObject.SetActive(false);
        host.transform.root.gameObject.SetActive(true);
        Frames(frames);
    }

    static Vector3 At(SimulationHost host, int id) => host.Subsystem.Characters[id].Motor.TransientPosition;

    [Fact]
    public void ServerAndClientAgreeAfterTheClientsInput()
    {
        // Port 0 lets the server take a free port, which the client reads from
        // server.Session.Port.
        SimulationHost server = Start(NetworkMode.Server, 0);
        SimulationHost client = Start(NetworkMode.Client, server.Session.Port);
        Vector3 start = At(server, 2);
        // Each round gives the client one frame with forward input, then the server one frame with
        // input released, so only the client's character is driven, 120 times.
        for (int i = 0; i < 120; i++)
        {
            Input.SetAxis("Vertical", 1f);
            Run(client, server, 1);
            Input.SetAxis("Vertical", 0f);
            Run(server, client, 1);
        }
        // Sixty rounds with no input let the last commands and states travel both ways.
        for (int i = 0; i < 60; i++)
        {
            Run(client, server, 1);
            Run(server, client, 1);
        }
        Assert.True(At(server, 2).z > start.z + 5f, "the client's input moved its character on the server: " + At(server, 2));
        // Character 1, which no input moved, must match exactly; character 2 is allowed 0.01 units
        // of drift.
        Assert.Equal(At(server, 1), At(client, 1));
        Assert.True(Vector3.Distance(At(server, 2), At(client, 2)) < 0.01f, At(server, 2) + " vs " + At(client, 2));
    }

    // Every codec's read undoes its write; the message id that a writer puts first is read by the receiver's dispatch.
    [Fact]
    public void EveryCodecsReadUndoesItsWrite()
    {
        var b = new NetworkBuffer();
        var q = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
        // Rewinds and reads the first int, the message id, leaving the cursor at the body for the
        // matching read method.
        int Tag() { b.Rewind(); return b.ReadInt(); }

        new Position { X = 3, Y = -7 }.WritePositionBatched(b);
        Assert.Equal(-998, Tag());
        var position = new Position(); position.ReadPositionPacked(b);
        Assert.Equal((3, -7), (position.X, position.Y));
        new Point2 { X = 5, Y = 9 }.SerializePoint(b);
        Assert.Equal(8, Tag());
        var point = new Point2(); point.DeserializePoint(b);
        Assert.Equal((5, 9), (point.X, point.Y));
        new SyncSnapshot { Id = 40, Slot = 2, Rotation = q, Flags = -1 }.WriteState63(b);
        Assert.Equal(1007, Tag());
        var shot = new SyncSnapshot(); shot.ReadState02(b);
        Assert.Equal((40, 2, q, -1), (shot.Id, shot.Slot, shot.Rotation, shot.Flags));
        // A non-ASCII title checks that string encoding round-trips.
        new RecordState { IsEnabled = true, IsVisible = false, Priority = 12, Title = "héllo" }.SerializeVariant01(b);
        Tag();
        var record = new RecordState(); record.DeserializeVariant01(b);
        Assert.Equal((true, false, 12, "héllo"), (record.IsEnabled, record.IsVisible, record.Priority, record.Title));
        new ValueCodec { Text = null }.WriteValue01(b);
        Tag();
        // Starts as "x", so the assertion shows the read wrote null back rather than leaving the
        // field alone.
        var value = new ValueCodec { Text = "x" }; value.ReadValue01(b);
        Assert.Null(value.Text);
        new SerializedText { Text = "block" }.WriteBlockText(b);
        Tag();
        var text = new SerializedText(); text.ReadText(b);
        Assert.Equal("block", text.Text);
        new SyncPacket { Kind = (SyncPacket.PacketKind)1 }.WriteKind01(b);
        Tag();
        var packet = new SyncPacket(); packet.ReadKind02(b);
        Assert.Equal((SyncPacket.PacketKind)1, packet.Kind);
        new SlotState { Slot = 4, Active = true }.WriteSlotStateTagged(b);
        Tag();
        var slot = new SlotState(); slot.ReadSlotState(b);
        Assert.Equal((4, true), (slot.Slot, slot.Active));
        new PoseSnapshot { Id = 1, Flags = 6, Position = new Vector3(1, 2, 3), Rotation = q }.WritePoseSnapshotTagged(b);
        Tag();
        var pose = new PoseSnapshot(); pose.ReadPoseSnapshot(b);
        Assert.Equal((1, 6, new Vector3(1, 2, 3), q), (pose.Id, pose.Flags, pose.Position, pose.Rotation));

        // Second part: two messages written back to back into one buffer and read back in the same
        // order.
        b.Rewind();
        new PlayerSnapshot { PosX = 1f, PosY = -0.5f, Rotation = q, IsGrounded = true }.WriteSnapshotBaseline(b, true);
        var state = new ForwardingCodec();
        state.Encoder.Entities = new System.Collections.Generic.List<IndexedValue<EntityBody>> { new IndexedValue<EntityBody>(3, new EntityBody {
            MotorState = new KinematicCharacterMotorState { Position = new Vector3(1, 2, 3), Rotation = q, BaseVelocity = Vector3.up },
            IsStunned = true, StunTimeRemaining = 0.5f, TimeSinceJumpRequested = float.PositiveInfinity }) };
        state.Encoder.Sensors = new PlatformSnapshot[] { new PlatformSnapshot { DirectorTime = 2.5f } };
        state.WriteFlagged(b, true);
        b.Rewind();
        var command = new PlayerSnapshot(); command.ReadSnapshotBaseline(b);
        Assert.Equal((1f, -0.5f, q, true, false), (command.PosX, command.PosY, command.Rotation, command.IsGrounded, command.IsCrouching));
        var read = new ForwardingCodec();
        // The reader is given an empty list, which ReadHeader fills.
        read.Encoder.Entities = new System.Collections.Generic.List<IndexedValue<EntityBody>>();
        read.ReadHeader(b);
        Assert.Equal(3, read.Encoder.Entities[0].Index);
        Assert.Equal(state.Encoder.Entities[0].Value.MotorState.Position, read.Encoder.Entities[0].Value.MotorState.Position);
        Assert.Equal((true, 0.5f, float.PositiveInfinity), (read.Encoder.Entities[0].Value.IsStunned, read.Encoder.Entities[0].Value.StunTimeRemaining, read.Encoder.Entities[0].Value.TimeSinceJumpRequested));
        Assert.Equal(2.5f, read.Encoder.Sensors[0].DirectorTime);
        // Both reads together consume exactly the bytes written.
        Assert.Equal(b.Length, b.Cursor);
    }

    // A fake client on its own socket: says hello, then sends player 2's commands for the given ticks.
    static UdpClient FakeClient(SimulationHost server)
    {
        // Bound to a free loopback port and connected to the server, so Send needs no address and
        // Receive gets the server's replies.
        var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        udp.Connect(IPAddress.Loopback, server.Session.Port);
        udp.Send(new byte[0], 0);
        return udp;
    }

    static void SendForward(UdpClient udp, int tick)
    {
        var b = new NetworkBuffer();
        b.Rewind();
        // Layout: message id -1000, the tick, player id 2, then the snapshot written with false
        // for its flag.
        b.WriteInt(-1000);
        b.WriteInt(tick);
        b.WriteInt(2);
        new PlayerSnapshot { PosX = 1f, Rotation = Quaternion.identity }.WriteSnapshotBaseline(b, false);
        udp.Send(b.Data, b.Length);
    }

    // A client that joins a server some ticks on turns to player 1 (90 degrees left, level) and taps fire once:
    // the server hits player 1 once.
    [Fact]
    public void AClientsTapFiresOnceOnTheServer()
    {
        SimulationHost server = Start(NetworkMode.Server, 0);
        // Forty frames pass before the client loads, so it joins a server already some ticks on.
        Frames(40);
        SimulationHost client = Start(NetworkMode.Client, server.Session.Port);
        int hits = 0;
        // Both worlds log through the same callback; counting only while the server is active
        // keeps the client's log lines out.
        Application.LogCallback count = (text, trace, type) => { if (text == "Player 1 is hit by a laser" && server.isActiveAndEnabled) hits++; };
        Application.logMessageReceived += count;
        Input.SetAxis("Mouse X", -90f);
        Input.SetAxis("Mouse Y", 20f);
        Run(client, server, 1);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        try
        {
            for (int i = 0; i < 60; i++)
            {
                // Fire is pressed on a single client frame, i = 30, and released before the server
                // runs.
                Input.SetKey(KeyCode.Mouse0, i == 30);
                Run(client, server, 1);
                Input.SetKey(KeyCode.Mouse0, false);
                Run(server, client, 1);
            }
        }
        finally { Application.logMessageReceived -= count; }
        Assert.Equal(1, hits);
    }

    [Fact]
    public void ALateCommandIsResimulatedFromHistory()
    {
        SimulationHost server = Start(NetworkMode.Server, 0);
        using UdpClient udp = FakeClient(server);
        Frames(30);
        // A tick 20 steps back, which the server still holds in its history.
        int late = server.SimulationSystem.CurrentTick - 20;
        Vector3 before = At(server, 2);
        SendForward(udp, late);
        // One frame handles the late command; character 2 moves more than 0.5 units only if those
        // 20 ticks are re-simulated.
        Frames(1);
        Assert.True(At(server, 2).z > before.z + 0.5f, "20 ticks of walking re-simulated: " + At(server, 2));
        var reply = new IPEndPoint(IPAddress.Any, 0);
        // Receive blocks until the server's reply arrives; it must start with -999 and the
        // command's tick.
        var b = new NetworkBuffer { Data = udp.Receive(ref reply) };
        b.Length = b.Data.Length;
        Assert.Equal((-999, late), (b.ReadInt(), b.ReadInt()));
    }

    [Fact]
    public void AStaleInputIsDroppedAndDoesNotHoldUpTheQueue()
    {
        SimulationHost server = Start(NetworkMode.Server, 0);
        using UdpClient udp = FakeClient(server);
        // Runs past HistorySize, so the first input below is older than the history holds.
        Frames(server.HistorySize + 20);
        int now = server.SimulationSystem.CurrentTick;
        Vector3 before = At(server, 2);
        SendForward(udp, now - server.HistorySize - 5);
        SendForward(udp, now - 5);
        Frames(2);
        // The stale input is dropped rather than left pending, and the later one is still applied.
        Assert.Empty(server.SimulationSystem.PendingInputs);
        Assert.True(At(server, 2).z > before.z, "the later input was applied: " + At(server, 2));
    }

    // The server's player fires along its camera at player 2, put in front of it: the hit is stunned for its StunDuration, then free again.
    [Fact]
    public void ALaserHitStunsTheHitCharacterForItsDuration()
    {
        SimulationHost server = Start(NetworkMode.Server, 0);
        MyCharacterController hit = server.Subsystem.Characters[2];
        // Character 2 is put 4 units ahead on z, where the server's player fires.
        hit.Motor.SetPositionAndRotation(new Vector3(0f, 0f, 4f), Quaternion.identity);
        Input.SetKey(KeyCode.Mouse0, true);
        Frames(1);
        Input.SetKey(KeyCode.Mouse0, false);
        Frames(1);
        Assert.True(hit.IsStunned);
        Assert.False(server.Subsystem.Characters[3].IsStunned);
        // With, say, a 1 s stun and 0.02 s steps this runs 45 frames, still inside the stun; the
        // next 10 pass its end.
        Frames((int)(hit.StunDuration / Time.fixedDeltaTime) - 5);
        Assert.True(hit.IsStunned);
        Frames(10);
        Assert.False(hit.IsStunned);
    }
}
