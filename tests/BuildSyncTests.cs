/*
 * Drives the world scene inside a Photon room and checks that build commands cross the network.
 * Every test first calls StartWorldInRoom, which connects, creates a room, starts the program,
 * waits for the spawned network player and caches it and its BuildController. LastSent reads the
 * newest entry of PhotonNetwork.Sent and checks that it is event 0 from root 1. Receive rewrites
 * that root id and hands the same payload to PhotonController.OnEvent, so this client's outgoing
 * command is replayed as if it had arrived for another root. Aim places the camera at a point
 * looking straight down, so a place or delete hits the cell below it.
 */
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using SmartFPController;
using UnityEngine;
using Xunit;

// Build sync: the world scene loaded in a Photon room spawns the network player, sends each place and delete as event 0,
// and applies a received event 0 to the root with its id.
public class BuildSyncTests : GameTest
{
    /// <summary>
    /// Set by StartWorldInRoom and null until it runs.
    /// </summary>
    GameObject player;
    BuildController bc;

    void StartWorldInRoom()
    {
        PhotonNetwork.ConnectUsingSettings();
        // The frames between the connect, the room and the start give each step time to settle
        // before the next one depends on it.
        Frames(2);
        PhotonNetwork.CreateRoom("room");
        Frames(2);
        Program.Start(null);
        // The test fails here if the player never appears, rather than at a null reference further
        // down.
        Assert.True(FramesUntil(() => GameObject.Find("NetworkPlayer(Clone)") != null));
        Frames(2);
        player = GameObject.Find("NetworkPlayer(Clone)");
        bc = Object.FindObjectOfType<DependencyInjector>().BuildController;
        // The controller is switched off so that its own movement and look cannot shift the camera
        // that Aim positions.
        player.GetComponent<FirstPersonController>().enabled = false;
    }

    void Aim(Vector3 position)
    {
        var cam = player.GetComponentInChildren<Camera>().transform;
        cam.position = position;
        // LookRotation(Vector3.down) points the camera straight down, so the aimed cell is the one
        // under the given x and z.
        cam.rotation = Quaternion.LookRotation(Vector3.down);
    }

    static object[] LastSent(CommandKind kind)
    {
        // Only the last sent event is checked, so each call must come straight after the action
        // that sent it.
        EventData sent = PhotonNetwork.Sent[PhotonNetwork.Sent.Count - 1];
        Assert.Equal(0, sent.Code);
        var content = (object[])sent.CustomData;
        Assert.Equal(kind, content[0]);
        // Index 1 holds the sender's root id, which is expected to be 1 here.
        Assert.Equal(1, content[1]);
        return content;
    }

    static void Receive(object[] content, int rootId)
    {
        // The payload array is changed in place, so a later Receive of the same array also carries
        // the new id.
        content[1] = rootId;
        // Calling OnEvent directly skips the network, and the event is handled as if another
        // client had sent it.
        Object.FindObjectOfType<PhotonController>().OnEvent(new EventData { Code = 0, CustomData = content });
    }

    [Fact]
    public void PlaceAndDeleteInARoomGoOutAsEvent0AndComeBackOnTheRootWithThatId()
    {
        StartWorldInRoom();
        // The network player's BuildController goes with its camera, as offline: the delete aims where the camera looks.
        Assert.Same(player.GetComponentInChildren<Camera>().transform, bc.transform.parent);
        var main = LevelSaver.Instance.MainRoot;
        // A second root is placed 100 units along x. Announcing it with OnNewRootCreated gives it
        // a NetworkRoot with id 2, which is the id Receive targets below.
        var second = new GameObject("Second").AddComponent<Root>();
        // The kinematic body keeps the new root from moving under physics while the test runs.
        second.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        second.transform.position = new Vector3(100f, 0f, 0f);
        EventBus.DispatchEvent("OnNewRootCreated", new GameObjectArgs { Prefab = second.gameObject });
        Assert.Equal(2, second.GetComponent<NetworkRoot>().ID);

        var prefab = Scenes.BlockPrefab(BlockType.Flank);
        // The prefab gets a half-unit box collider only if it has none.
        if (!prefab.GetComponent<BoxCollider>()) prefab.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        bc.Change(BlockType.Flank);
        Aim(new Vector3(30.1f, 1.7f, 40.3f));
        // The frames before Place let the controller pick up its aim from the moved camera.
        Frames(10);
        bc.Place();
        Frames(2);
        // The aim at x 30.1 and z 40.3 falls in half-unit cells 60 and 80 (30.1 / 0.5 = 60.2, 40.3
        // / 0.5 = 80.6).
        var cell = new Point(60, 0, 80);
        Assert.True(main.GetMatrix().ContainsKey(cell));
        var added = LastSent(CommandKind.AddMultiblock);
        Receive(added, 2);
        Frames(2);
        var copy = second.GetMatrix()[cell].GetComponentInParent<MultiBlock>();
        Assert.Equal(BlockType.Flank, copy.ItemType);
        // The copy must end with the same grounded state as the original.
        Assert.Equal(main.GetMatrix()[cell].IsGrounded, copy.IsGrounded);
        // The copy sits at the cell centre in the second root's space: (60 + 0.5) * 0.5 = 30.25,
        // and 0.25 for y cell 0. Mapped through that root at x 100, this gives a world x of
        // 130.25.
        Assert.Equal(second.transform.TransformPoint(new Vector3(30.25f, 0.25f, 40.25f)), copy.transform.position);

        bc.Change(BlockType.Nothing);
        // With nothing selected, the camera is aimed at the block's centre for the delete.
        Aim(new Vector3(30.25f, 1.7f, 40.25f));
        bc.Delete();
        Frames(2);
        // A delete runs over several frames, so the test waits for IsDeleting to clear before it
        // checks the matrix.
        Assert.True(FramesUntil(() => !bc.IsDeleting));
        Assert.False(main.GetMatrix().ContainsKey(cell));
        Receive(LastSent(CommandKind.RemoveMultiblock), 2);
        Frames(2);
        Assert.True(FramesUntil(() => !bc.IsDeleting));
        Assert.False(second.GetMatrix().ContainsKey(cell));
        // A destroyed Unity object compares equal to null, so this checks that the copy's object
        // was removed and not only unlisted.
        Assert.True(copy == null);
        // A build received after a delete goes into the root again.
        int exceptions = FrameLoop.ExceptionCount;
        Receive(added, 2);
        Frames(2);
        Assert.True(second.GetMatrix().ContainsKey(cell));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    // A drag of blocks goes out as one AddManyMultiblocks (a NodeSet of BlockStates) and comes back whole.
    [Fact]
    public void DraggedBlocksGoOutAsOneNodeSetAndComeBackOnTheRootWithThatId()
    {
        StartWorldInRoom();
        var main = LevelSaver.Instance.MainRoot;
        var second = new GameObject("Second").AddComponent<Root>();
        second.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        EventBus.DispatchEvent("OnNewRootCreated", new GameObjectArgs { Prefab = second.gameObject });
        bc.Change(BlockType.MetalBlock);
        Aim(new Vector3(10.1f, 1.7f, 10.1f));
        Frames(10);
        bc.Place();
        Frames(5);
        // This aim is 1.5 units along x from the first one. The second Place completes the drag,
        // which is sent as one command.
        Aim(new Vector3(11.6f, 1.7f, 10.1f));
        Frames(10);
        bc.Place();
        Frames(5);
        var content = LastSent(CommandKind.AddManyMultiblocks);
        // Index 3 holds the NodeSet entries, and more than one entry means the dragged blocks were
        // sent together.
        Assert.True(((object[])content[3]).Length > 1);
        // Positions are compared in each root's local space and sorted by x, so the copies must
        // match the layout wherever each root sits.
        var placed = main.GetComponentsInChildren<MultiBlock>().Select(mb => main.transform.InverseTransformPoint(mb.transform.position)).OrderBy(p => p.x).ToArray();
        Receive(content, 2);
        Frames(2);
        var copies = second.GetComponentsInChildren<MultiBlock>();
        Assert.All(copies, mb => Assert.Equal(BlockType.MetalBlock, mb.ItemType));
        Assert.Equal(placed, copies.Select(mb => mb.transform.localPosition).OrderBy(p => p.x).ToArray());
    }

    [Fact]
    public void NetworkPlayerSpawnsWithTheToolsAndARemoteCopyIsPassive()
    {
        StartWorldInRoom();
        // In a room the offline player is deactivated and the network player's build tools are
        // live.
        Assert.False(Object.FindObjectOfType<MultiplayerInitialize>().OfflinePlayer.activeSelf);
        Assert.True(bc.gameObject.activeInHierarchy);
        Assert.False(player.transform.Find("Mesh").gameObject.activeSelf);
        Assert.Same(player.GetComponentInChildren<Camera>(), Object.FindObjectOfType<DependencyInjector>().Camera);
        // In a room only the LeaveButton is shown, and ModsButton is absent.
        Assert.True(GameObject.Find("Canvas/LeaveButton") != null && GameObject.Find("Canvas/ModsButton") == null);

        // This copy is made with Object.Instantiate rather than PhotonNetwork.Instantiate. It must
        // lose its controller, head bob, camera and build tools, while the local player keeps
        // exactly one CameraHeadBob.
        var remote = Object.Instantiate(Resources.Load<GameObject>("NetworkPlayer"));
        Frames(2);
        Assert.Null(remote.GetComponent<FirstPersonController>());
        Assert.Null(remote.GetComponent<CameraHeadBob>());
        Assert.Single(player.GetComponents<CameraHeadBob>());
        Assert.Null(remote.GetComponentInChildren<Camera>(true));
        Assert.Null(remote.GetComponentInChildren<BuildController>(true));
        Assert.NotNull(player.GetComponent<FirstPersonController>());

        // NetworkCharacter: a remote one is kinematic and ignores the mouse; this client's turns with it.
        var proto = new GameObject("Character");
        // The prototype is kept inactive so that all its components are added before any of them
        // wakes up.
        proto.SetActive(false);
        proto.AddComponent<PhotonView>();
        proto.AddComponent<Rigidbody>();
        proto.AddComponent<NetworkCharacter>().PCInput = true;
        Resources.Register("Character", proto);
        // The copy made through PhotonNetwork.Instantiate belongs to this client, and the plain
        // Instantiate of it below does not.
        var mine = PhotonNetwork.Instantiate("Character", Vector3.zero, Quaternion.identity);
        mine.SetActive(true);
        var other = Object.Instantiate(mine);
        Frames(2);
        Assert.True(other.GetComponent<Rigidbody>().isKinematic);
        Assert.False(mine.GetComponent<Rigidbody>().isKinematic);
        // One frame of mouse movement turns only this client's character, and the other copy keeps
        // the identity rotation.
        Input.SetAxis("Mouse X", 30f);
        Frames();
        Input.SetAxis("Mouse X", 0f);
        Assert.Equal(Quaternion.identity, other.transform.rotation);
        Assert.NotEqual(Quaternion.identity, mine.transform.rotation);

        // Leaving through the button must drop the client out of the room within a few frames.
        Program.Click("Canvas/LeaveButton");
        Frames(3);
        Assert.False(PhotonNetwork.InRoom);
    }
}
