/*
 * Loads the CharacterExample scene before each test, since xUnit builds a new instance for every
 * test. The tests drive the scene's characters with simulated keys or with scripted touch lines
 * passed to Program.Execute, then check positions and grounding after a set number of frames. The
 * last test loads the Sea scene instead and checks that dragging its panel pans the camera.
 */
using KinematicCharacterController;
using KinematicCharacterController.Walkthrough.NavMeshExample;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The KCC characters move through the motor stand-in, the orbit and top-down cameras follow.
public class CharacterTests : GameTest
{
    public CharacterTests()
    {
        SceneManager.LoadScene("CharacterExample");
        // The ten frames let the characters settle so that each test can assert IsStableOnGround
        // at once.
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
        // The x and y limits show that the walk stayed straight and on the ground plane at y 0.
        Assert.True(Mathf.Abs(p.x) < 0.1f && Mathf.Abs(p.y) < 0.01f, "kept to the ground: " + p);
        Transform cam = Camera.main.transform;
        // The follow point is 1.6 above the character's base. The camera must be about 6 units
        // from it, behind it on z, and aimed at it within 1 degree.
        Vector3 follow = character.transform.position + Vector3.up * 1.6f;
        Assert.InRange(Vector3.Distance(cam.position, follow), 5.5f, 6.5f);
        Assert.True(cam.position.z < follow.z && Vector3.Angle(cam.forward, follow - cam.position) < 1f, "behind and looking at it");
    }

    // MultiplayerPlayer: the touch joystick walks its character, the jump button jumps it and, in the air, once more;
    // after Shift+I the keys drive it.
    [Fact]
    public void MultiplayerPlayerWalksAndJumpsItsCharacterFromTheTouchControlsOrTheKeys()
    {
        var character = Find<MultiplayerCharacterController>("MultiplayerCharacter");
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
        // Each string is one scripted input step. A drag of 100 up on the joystick walks the
        // character forward on z.
        foreach (string line in new[] { "press TouchControls/MoveJoystick", "drag TouchControls/MoveJoystick 0 100", "wait 60", "lift TouchControls/MoveJoystick", "wait 30" })
            Program.Execute(line);
        Vector3 p = character.transform.position;
        Assert.True(p.z > 5f && Mathf.Abs(p.y) < 0.01f, "walked forward: " + p);
        foreach (string line in new[] { "press TouchControls/Jump", "wait 10" }) Program.Execute(line);
        Assert.False(character.CharacterMotor.GroundingStatus.FoundAnyGround);
        Assert.True(character.transform.position.y > 1f, "in the air: " + character.transform.position);
        // The button is lifted and pressed again so that the second jump is a new press made while
        // still in the air.
        foreach (string line in new[] { "lift TouchControls/Jump", "press TouchControls/Jump", "wait 10" }) Program.Execute(line);
        Assert.True(character.transform.position.y > 2f, "jumped again in the air: " + character.transform.position);
        // Ninety frames give the character time to fall back and land at y 0.
        foreach (string line in new[] { "lift TouchControls/Jump", "wait 90" }) Program.Execute(line);
        Assert.True(character.CharacterMotor.GroundingStatus.IsStableOnGround);
        Assert.True(Mathf.Abs(character.transform.position.y) < 0.01f, "landed: " + character.transform.position);

        float z = character.transform.position.z;
        foreach (string line in new[] { "hold W", "wait 30", "release W" }) Program.Execute(line);
        Assert.Equal(z, character.transform.position.z, 2);
        foreach (string line in new[] { "hold LeftShift", "key I", "release LeftShift", "hold W", "wait 30", "release W", "key Space", "wait 10" })
            Program.Execute(line);
        Assert.True(character.transform.position.z > z + 3f && character.transform.position.y > 1f, "walked and jumped on the keys: " + character.transform.position);
    }

    [Fact]
    public void TeleporterSendsTheExampleCharacterToItsPairAndNotBack()
    {
        var character = Find<KinematicCharacterController.Examples.ExampleCharacterController>("ExampleCharacter");
        // No input is given. Sixty frames alone must bring the character to within 1.5 units of
        // (-20, 0, -20), standing there rather than sent back.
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
        foreach (string line in new[] { "press SeaManager/dragPanel", "drag SeaManager/dragPanel 100 0", "lift SeaManager/dragPanel", "wait 120" })
            Program.Execute(line);
        Vector3 moved = Camera.main.transform.position - start;
        // A drag 100 to the right moves the camera to negative x with no change in height.
        Assert.True(moved.x < -0.5f && Mathf.Abs(moved.y) < 0.01f, "panned against the drag: " + moved);
        // The controller's originLookPos x must move by the same amount as the camera.
        Assert.Equal(moved.x, controller.originLookPos.x, 2);
    }
}
