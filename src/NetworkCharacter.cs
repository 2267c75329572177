using Photon.Pun;
using UnityEngine;

public class NetworkCharacter : MonoBehaviourPun
{
    public Transform CameraFollowPoint;
    public bool PCInput;
    public float MouseSensitivity = 0.01f;
    public float TouchPadSensitivity = 0.01f;
    private const string MouseXAxis = "Mouse X";
    private const string MouseYAxis = "Mouse Y";
    private void Start()
    {
        if( photonView.IsMine == false )
        {
            UnityEngine.Rigidbody Rigid = GetComponent<Rigidbody>();
            // Kinematic copies ignore local physics forces and gravity.
            Rigid.isKinematic = true;
        }
    }
    private void Update()
    {
        if( photonView.IsMine == false ) return;
        // GetKeyDown fires only on the press frame, so holding both keys toggles once.
        if( Input.GetKey( KeyCode.LeftShift ) && Input.GetKeyDown( KeyCode.I ) )
        {
            ToggleMouseCapture();
        }
        if( PCInput == true )
        {
            HandleMouseInput();
        }
        else
        {
            HandleTouchInput();
        }
    }
    private void HandleMouseInput()
    {
        // Rotation logic
        var rotX = Input.GetAxisRaw( MouseYAxis );
        var rotY = Input.GetAxisRaw( MouseXAxis );
        var rotateD = new Vector3( rotY * MouseSensitivity, rotX * MouseSensitivity, 0 );
        // With up (0,1,0), rotY 2 gives Euler(0,2,0), a 2-degree yaw; multiplying on the left
        // applies it in world space.
        var rotationDelta = Quaternion.Euler( transform.up * ( rotY ) );
        transform.rotation = rotationDelta * transform.rotation;

    }
    private void ToggleMouseCapture()
    {
        if( PCInput == true )
        {
            ReleaseMouse();
        }
        else
        {
            CaptureMouse();
        }
    }
    private void CaptureMouse()
    {
        // PCInput is also the capture state.
        PCInput = true;
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
        UnityEngine.Cursor.visible = false;
    }
    private void ReleaseMouse()
    {
        PCInput = false;
        UnityEngine.Cursor.lockState = CursorLockMode.None;
        UnityEngine.Cursor.visible = true;
    }
    private void HandleTouchInput()
    {
    }
}
