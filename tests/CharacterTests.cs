using KinematicCharacterController;
using KinematicCharacterController.Walkthrough.NavMeshExample;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// Job 18: the KCC characters move through the motor stand-in, the orbit and top-down cameras follow.
public class CharacterTests : GameTest
{
    public CharacterTests()
    {
        SceneManager.LoadScene("CharacterExample");
        Frames(10);
    }

    [Fact]
    public void PlayerWalksItsCharacterAndTheOrbitCameraFollows()
    {
        var character = Find<MyCharacterController>("Character");
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
        Input.SetKey(KeyCode.W, true);
        Frames(60);
        Input.SetKey(KeyCode.W, false);
        Frames(30);
        Vector3 p = character.transform.position;
        Assert.True(p.z > 5f, "walked forward: " + p);
        Assert.True(Mathf.Abs(p.x) < 0.1f && Mathf.Abs(p.y) < 0.01f, "kept to the ground: " + p);
        Transform cam = Camera.main.transform;
        Vector3 follow = character.transform.position + Vector3.up * 1.6f;
        Assert.InRange(Vector3.Distance(cam.position, follow), 5.5f, 6.5f);
        Assert.True(cam.position.z < follow.z && Vector3.Angle(cam.forward, follow - cam.position) < 1f, "behind and looking at it");
    }

    [Fact]
    public void JumpFromTheGroundLeavesItAndLands()
    {
        var character = Scenes.Character<MultiplayerCharacterController>("Jumper", new Vector3(0f, 0f, 10f));
        Frames(5);
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
        var inputs = new PlayerInputs { CameraRotation = Quaternion.identity, JumpDown = true };
        character.SetInputs(ref inputs);
        Frames(10);
        Assert.False(character.CharacterMotor.GroundingStatus.FoundAnyGround);
        Assert.True(character.transform.position.y > 1f, "in the air: " + character.transform.position);
        Frames(60);
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
        Assert.True(Mathf.Abs(character.transform.position.y) < 0.01f, "landed: " + character.transform.position);
    }

    [Fact]
    public void TeleporterSendsTheExampleCharacterToItsPairAndNotBack()
    {
        var character = Find<KinematicCharacterController.Examples.ExampleCharacterController>("ExampleCharacter");
        Frames(60);
        Vector3 p = character.transform.position;
        Assert.True(Vector3.Distance(p, new Vector3(-20f, 0f, -20f)) < 1.5f, "arrived at TeleporterB: " + p);
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
    }

    [Fact]
    public void DraggingTheSeaViewPansTheTopDownCamera()
    {
        SceneManager.LoadScene("Sea");
        Frames(3);
        var controller = Camera.main.GetComponent<CameraController>();
        Assert.NotNull(controller);
        Vector3 start = Camera.main.transform.position;
        var panel = GameObject.Find("SeaManager/dragPanel").GetComponent<EventListener>();
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        panel.OnPointerDown(data);
        data.delta = new Vector2(100f, 0f);
        data.position += data.delta;
        panel.OnDrag(data);
        Frames(120);
        Vector3 moved = Camera.main.transform.position - start;
        Assert.True(moved.x < -0.5f && Mathf.Abs(moved.y) < 0.01f, "panned against the drag: " + moved);
        Assert.Equal(moved.x, controller.originLookPos.x, 2);
    }
}
