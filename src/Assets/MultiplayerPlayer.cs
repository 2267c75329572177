/*
 * Turns player input each frame into camera look and character movement, with two input paths.
 * Update calls HandleCharacterInput, which picks touch controls by default or mouse and keyboard
 * in debug mode, toggled with Shift+I. Each path drives OrbitCamera.UpdateWithInput, then builds a
 * PlayerInputs value and hands it to Character.SetInputs by reference. Start must have given the
 * camera its follow point and ignored colliders before this input is useful.
 */
using KinematicCharacterController.Examples;
using SmartFPController;
using TouchControlsKit;
using UnityEngine;

public class MultiplayerPlayer : MonoBehaviour
{
    public OrbitCamera OrbitCamera;
    public Transform CameraFollowPoint;
    public MultiplayerCharacterController Character;

    private const string MouseXInput = "Mouse X";
    private const string MouseYInput = "Mouse Y";
    private const string MouseScrollInput = "Mouse ScrollWheel";
    private const string HorizontalInput = "Horizontal";
    private const string VerticalInput = "Vertical";

    public float MouseSensitivity = 0.01f;
    public float TouchPadSensitivity = 0.01f;

    [SerializeField] private SmartInputManager.Axes axes = new SmartInputManager.Axes();
    [SerializeField] private SmartInputManager.Actions actions = new SmartInputManager.Actions();

    private bool DebugMode;

    private void HandleCharacterInput()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.I))
        {
            DebugMode = !DebugMode;
            // Entering debug mode locks and hides the cursor, and leaving it frees and shows it
            // again; DebugCameraController needs the lock to read mouse look.
            Cursor.lockState = DebugMode ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = !DebugMode;
        }

        if (DebugMode)
        {
            DebugCameraController();
            DebugCharacterInput();
        }
        else
        {
            TouchpadCameraController();
            TouchGamepadCharacterInput();
        }
    }

    private void TouchpadCameraController()
    {
        // The touchpad X axis becomes the first component of the look vector and Y the second,
        // each scaled by a GameSettings invert-aware factor and then by TouchPadSensitivity.
        float vertical = TCKInput.GetAxis(axes.lookTouchpad, JoystickAxis.X) * GameSettings.GetLookSensitivityByInvert_X * TouchPadSensitivity;
        float horizontal = TCKInput.GetAxis(axes.lookTouchpad, JoystickAxis.Y) * GameSettings.GetLookSensitivityByInvert_Y * TouchPadSensitivity;
        Vector3 lookInput = new Vector3(vertical, horizontal, 0f);
        // Zoom input is fixed at zero, so touch play never changes the camera distance.
        OrbitCamera.UpdateWithInput(Time.deltaTime, 0f, lookInput);
    }

    private void TouchGamepadCharacterInput()
    {
        PlayerInputs characterInputs = new PlayerInputs();
        float v = 0f;
        float h = 0f;
        // Holding the run action forces the forward axis to 1 below, whatever the joystick's Y
        // value.
        bool jumpPressed = TCKInput.CheckController(actions.run) && TCKInput.GetAction(actions.run, InputPhase.Press);

        // With no move joystick, both axes stay 0, but camera rotation and jump are still sent.
        if (TCKInput.CheckController(axes.moveJoystick))
        {
            // Values are clamped to -1..1, so 1.4 becomes 1.
            v = Mathf.Clamp(TCKInput.GetAxis(axes.moveJoystick, JoystickAxis.X), -1f, 1f);
            h = jumpPressed ? 1f : Mathf.Clamp(TCKInput.GetAxis(axes.moveJoystick, JoystickAxis.Y), -1f, 1f);
        }

        // Build the CharacterInputs struct
        characterInputs.MoveAxisForward = h;
        characterInputs.MoveAxisRight = v;
        characterInputs.CameraRotation = OrbitCamera.CameraTransform.rotation;
        characterInputs.JumpDown = TCKInput.GetAction(actions.jump, InputPhase.Down);

        // Apply inputs to character
        Character.SetInputs(ref characterInputs);
    }

    private void DebugCharacterInput()
    {
        PlayerInputs characterInputs = new PlayerInputs();

        // Build the CharacterInputs struct
        characterInputs.MoveAxisForward = Input.GetAxisRaw(VerticalInput);
        characterInputs.MoveAxisRight = Input.GetAxisRaw(HorizontalInput);
        characterInputs.CameraRotation = OrbitCamera.CameraTransform.rotation;
        characterInputs.JumpDown = Input.GetKeyDown(KeyCode.Space);

        // Apply inputs to character
        Character.SetInputs(ref characterInputs);
    }

    private void DebugCameraController()
    {
        float mouseYInput = Input.GetAxisRaw(MouseYInput);
        float mouseXInput = Input.GetAxisRaw(MouseXInput);
        Vector3 lookInputVector = new Vector3(mouseXInput * MouseSensitivity, mouseYInput * MouseSensitivity, 0f);

        // Prevent moving the camera while the cursor isn't locked
        if (Cursor.lockState != CursorLockMode.Locked)
        {
            lookInputVector = Vector3.zero;
        }

        // Scroll is negated before it is passed as zoom input.
        float scrollInput = -Input.GetAxis(MouseScrollInput);

        OrbitCamera.UpdateWithInput(Time.deltaTime, scrollInput, lookInputVector);

        if (Input.GetMouseButtonDown(1))
        {
            // Right-click toggles between zero distance and DefaultDistance: 0 becomes
            // DefaultDistance, and any other value becomes 0.
            OrbitCamera.TargetDistance = OrbitCamera.TargetDistance == 0f ? OrbitCamera.DefaultDistance : 0f;
        }
    }

    private void Update()
    {
        HandleCharacterInput();
    }

    /// <summary>
    /// Unity runs Start before the first Update, so the camera has its follow target before any
    /// input reaches it.
    /// </summary>
    private void Start()
    {
        // Tell camera to follow transform
        OrbitCamera.SetFollowTransform(CameraFollowPoint);

        // Ignore the character's collider(s) for camera obstruction checks
        OrbitCamera.IgnoredColliders = Character.GetComponentsInChildren<Collider>();
    }
}
