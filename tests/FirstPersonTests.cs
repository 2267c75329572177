/*
 * Starts the FirstPerson scene through Program.Start and checks the first-person controller
 * against simulated keys, mouse axes, touch events and UI clicks. Start is called at the head of
 * each test and returns the Player's controller. Pointer sends a pointer down or up straight to a
 * named object through the EventSystem, as a finger on that control would. DamageProbe stores the
 * last amount its TakeDamage receives.
 */
using SmartFPController;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FirstPersonTests : GameTest
{
    class DamageProbe : MonoBehaviour
    {
        /// <summary>
        /// A value of -1 means no damage yet, since the tests treat any received amount as 0 or
        /// more.
        /// </summary>
        public int Damage = -1;
        void TakeDamage(int amount) => Damage = amount;
    }

    static FirstPersonController Player() => Find<FirstPersonController>("Player");

    static FirstPersonController Start()
    {
        Program.Start("FirstPerson");
        Frames(10);
        return Player();
    }

    static void Pointer(string path, bool down)
    {
        // Pointer id 0 at the object's own position acts like a finger on the centre of the
        // control.
        var data = new PointerEventData(EventSystem.current) { pointerId = 0, position = GameObject.Find(path).transform.position };
        if (down) ExecuteEvents.Execute(GameObject.Find(path), data, ExecuteEvents.pointerDownHandler);
        else ExecuteEvents.Execute(GameObject.Find(path), data, ExecuteEvents.pointerUpHandler);
    }

    [Fact]
    public void JumpFromTheGroundLeavesItAndLands()
    {
        var fpc = Start();
        Assert.True(fpc.IsGrounded);
        // top tracks the highest y reached during the jump.
        float ground = fpc.transform.position.y, top = ground;
        Input.SetKey(KeyCode.Space, true);
        // Space is held for one frame only, so the jump comes from a single press.
        Frames();
        Input.SetKey(KeyCode.Space, false);
        bool left = false;
        for (int i = 0; i < 90; i++)
        {
            Frames();
            left |= !fpc.IsGrounded;
            top = Mathf.Max(top, fpc.transform.position.y);
        }
        Assert.True(left);
        // The peak must be 0.3 to 1.5 above the start, and after 90 frames the player must be
        // grounded again at the starting height.
        Assert.InRange(top - ground, 0.3f, 1.5f);
        Assert.True(fpc.IsGrounded);
        Assert.Equal(ground, fpc.transform.position.y, 2);
    }

    [Fact]
    public void TheWKeyWalksForwardAndTheJoystickSideways()
    {
        var fpc = Start();
        Vector3 start = fpc.transform.position;
        Input.SetKey(KeyCode.W, true);
        Frames(60);
        Input.SetKey(KeyCode.W, false);
        Vector3 walked = fpc.transform.position - start;
        // Sixty frames of W must carry the player 3 to 5 units forward on z with no sideways
        // drift.
        Assert.InRange(walked.z, 3f, 5f);
        Assert.InRange(Mathf.Abs(walked.x), 0f, 0.01f);
        Assert.True(fpc.IsGrounded);

        var knob = GameObject.Find("MoveJoystick").transform;
        var data = new PointerEventData(EventSystem.current) { pointerId = 0, position = knob.position };
        ExecuteEvents.Execute(knob.gameObject, data, ExecuteEvents.pointerDownHandler);
        // A drag 500 px to the right reaches past the joystick's travel, so the X axis reads a
        // full 1.
        data.position = (Vector2)knob.position + new Vector2(500f, 0f);
        knob.GetComponent<TCKJoystick>().OnDrag(data);
        Assert.Equal(1f, TCKInput.GetAxis("MoveJoystick", JoystickAxis.X), 2);
        start = fpc.transform.position;
        Frames(30);
        Assert.True(fpc.transform.position.x - start.x > 1f);
        ExecuteEvents.Execute(knob.gameObject, data, ExecuteEvents.pointerUpHandler);
        // Releasing the joystick must reset the axis to 0.
        Assert.Equal(0f, TCKInput.GetAxis("MoveJoystick", JoystickAxis.X));
    }

    [Fact]
    public void ThePauseButtonStopsTime()
    {
        var fpc = Start();
        Pointer("TouchControls/Pause", true);
        Frames();
        Pointer("TouchControls/Pause", false);
        // With timeScale at 0, holding W moves nothing until Resume sets timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("MenuPresenter/Menu"));
        Vector3 at = fpc.transform.position;
        Input.SetKey(KeyCode.W, true);
        Frames(30);
        Assert.Equal(at, fpc.transform.position);
        Program.Click("MenuPresenter/Menu/ResumeButton");
        Frames(30);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(fpc.transform.position.z > at.z + 1f);
    }

    [Fact]
    public void SettingsAreReadBackAfterARestart()
    {
        Start();
        Pointer("TouchControls/Pause", true);
        Frames();
        Program.Click("MenuPresenter/Menu/VideoPanel/ColorCorrectionButton");
        Assert.Equal("Color Correction: On", Find<Text>("MenuPresenter/Menu/VideoPanel/ColorCorrectionText").text);
        Assert.True(Find<MobileColorGrading>("Player/Main Camera").enabled);
        Program.Click("MenuPresenter/Menu/VideoPanel/QualityButton");
        Assert.Equal("Quality: Lowest", Find<Text>("MenuPresenter/Menu/VideoPanel/QualityText").text);
        GameSettings.LookSensitivity = 2.5f;
        // A quit followed by a PlayerPrefs reload acts as a restart, and the values read
        // afterwards must be the ones saved.
        Application.Quit();
        PlayerPrefs.Reload();
        // Colour correction is stored as 1 when it is on.
        Assert.Equal(1, PlayerPrefs.GetInt("colorcorrection"));
        Assert.Equal(2.5f, GameSettings.LookSensitivity);
    }

    [Fact]
    public void ALandingFromHighTakesFallDamage()
    {
        var fpc = Start();
        var probe = fpc.gameObject.AddComponent<DamageProbe>();
        // Dropped from y 10, the player must land with 33 to 36 damage, and dropped from y 2 it
        // must take none.
        fpc.transform.position = new Vector3(0f, 10f, 0f);
        // The loop stops once the player is grounded with damage recorded, or after 200 frames.
        for (int i = 0; i < 200 && !(fpc.IsGrounded && probe.Damage >= 0); i++) Frames();
        Assert.True(fpc.IsGrounded);
        Assert.InRange(probe.Damage, 33, 36);
        probe.Damage = -1;
        fpc.transform.position = new Vector3(0f, 2f, 0f);
        Frames(120);
        Assert.True(fpc.IsGrounded);
        Assert.Equal(-1, probe.Damage);
        // x 150 is off the level, and the loop waits up to 600 frames for the player to end up
        // back on it near x 0.
        fpc.transform.position = new Vector3(150f, 0f, 0f);
        for (int i = 0; i < 600 && !(fpc.IsGrounded && fpc.transform.position.x < 1f); i++) Frames();
        Assert.True(fpc.IsGrounded && fpc.transform.position.x < 1f, "a fall off the level ends back on it: " + fpc.transform.position);
    }

    [Fact]
    public void ATouchThatEndsReleasesTheButtonAndIsNoNewPress()
    {
        Start();
        Pointer("TouchControls/Jump", true);
        // A Began touch with fingerId 0 matches the pointer that pressed the button.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Frames();
        Assert.True(TCKInput.GetAction("Jump", InputPhase.Down));
        Assert.True(TCKInput.GetAction("Jump", InputPhase.Press));
        // On the second frame Down is gone but Press still holds.
        Frames();
        Assert.False(TCKInput.GetAction("Jump", InputPhase.Down));
        Assert.True(TCKInput.GetAction("Jump", InputPhase.Press));
        // After Ended and then an empty touch list, the button reports Up with neither Down nor
        // Press, so the end is not read as a new press.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        Frames();
        Input.SetTouches();
        Frames();
        Assert.True(TCKInput.GetAction("Jump", InputPhase.Up));
        Assert.False(TCKInput.GetAction("Jump", InputPhase.Down));
        Assert.False(TCKInput.GetAction("Jump", InputPhase.Press));
    }

    [Fact]
    public void WalkingIntoALadderClimbsIt()
    {
        var fpc = Start();
        // From (-5, 0, 2) with W held, the player must climb above 1.5 within 60 frames and be off
        // the ladder by the end.
        fpc.transform.position = new Vector3(-5f, 0f, 2f);
        Input.SetKey(KeyCode.W, true);
        bool climbed = false;
        float top = 0f;
        for (int i = 0; i < 60; i++)
        {
            Frames();
            climbed |= fpc.IsClimbing;
            top = Mathf.Max(top, fpc.transform.position.y);
        }
        Assert.True(climbed);
        Assert.True(top > 1.5f);
        Assert.False(fpc.IsClimbing);
    }

    [Fact]
    public void TheMouseAndTheTouchpadTurnThePlayerBySensitivity()
    {
        // At sensitivity 2, 10 units of Mouse X in one frame turn the yaw by 20 degrees.
        GameSettings.LookSensitivity = 2f;
        var fpc = Start();
        float yaw = fpc.transform.eulerAngles.y;
        Input.SetAxis("Mouse X", 10f);
        Frames();
        Assert.Equal(yaw + 20f, fpc.transform.eulerAngles.y, 1);
        var pad = GameObject.Find("TouchControls/LookTouchpad");
        var data = new PointerEventData(EventSystem.current) { pointerId = 0, position = pad.transform.position };
        ExecuteEvents.Execute(pad, data, ExecuteEvents.pointerDownHandler);
        // The touchpad drag of 100 px to the left then turns the player back by 4 degrees, from
        // +20 to +16.
        data.position += new Vector2(-100f, 0f);
        pad.GetComponent<TCKTouchpad>().OnDrag(data);
        Frames();
        Assert.Equal(yaw + 16f, fpc.transform.eulerAngles.y, 1);
    }
}
