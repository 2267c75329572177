/*
 * Each frame, mouse motion and scroll drive the orbit camera, then the movement axes and the
 * camera's updated rotation are packed into an input struct and sent to the character. Start locks
 * the cursor, sets the camera's follow target and excludes the character's colliders from camera
 * obstruction checks.
 */
using UnityEngine;

namespace KinematicCharacterController.Walkthrough.NavMeshExample
{
    public class MyPlayer : MonoBehaviour
    {
        public Examples.OrbitCamera OrbitCamera;
        public Transform CameraFollowPoint;
        public MyCharacterController Character;

        private const string MouseXInput = "Mouse X";
        private const string MouseYInput = "Mouse Y";
        private const string MouseScrollInput = "Mouse ScrollWheel";
        private const string HorizontalInput = "Horizontal";
        private const string VerticalInput = "Vertical";
		
		public float MouseSensitivity = 0.01f;

		void Start()
		{
			// Lock cursor
			UnityEngine.Cursor.lockState = CursorLockMode.Locked;
			
			// Tell camera to follow transform
			OrbitCamera.SetFollowTransform(CameraFollowPoint);

			// Ignore the character's collider(s) for camera obstruction checks
			OrbitCamera.IgnoredColliders = Character.GetComponentsInChildren<Collider>();
		}

		void Update()
		{
			if(Input.GetMouseButtonDown(0))
			{
				UnityEngine.Cursor.lockState = CursorLockMode.Locked;
			}
		
			// The camera updates first, so the rotation read for the character is this frame's.
			HandleCameraInput();
			HandleCharacterInput();
		}
		
		private void HandleCameraInput()
		{
			float MouseDeltaY = Input.GetAxisRaw(MouseYInput);
			float MouseDeltaX = Input.GetAxisRaw(MouseXInput);
			// Raw deltas are scaled, e.g. a delta of 20 becomes 0.2.
			Vector3 MovementVector = new Vector3(MouseDeltaX * MouseSensitivity, MouseDeltaY * MouseSensitivity, 0f);
			// With the cursor unlocked, rotation is zeroed but zoom still applies.
			if (UnityEngine.Cursor.lockState != CursorLockMode.Locked)
			{
				MovementVector = Vector3.zero;
			}
			float MouseWheelDelta = -Input.GetAxis(MouseScrollInput);
			OrbitCamera.UpdateWithInput(Time.deltaTime, MouseWheelDelta, MovementVector);
			if(Input.GetMouseButtonDown(1))
			{
				// Right click toggles the target distance: zero becomes DefaultDistance, and any
				// other value becomes zero.
				OrbitCamera.TargetDistance = OrbitCamera.TargetDistance == 0f ? OrbitCamera.DefaultDistance : 0f;
			}
		}
		
		private void HandleCharacterInput()
		{
			CameraInput Inputs = new CameraInput();
			Inputs.MoveAxisForward = Input.GetAxisRaw(VerticalInput);
			Inputs.MoveAxisRight = Input.GetAxisRaw(HorizontalInput);
			Inputs.CameraRotation = OrbitCamera.CameraTransform.rotation;
			Character.SetInputs(ref Inputs);
		}
    }
}
