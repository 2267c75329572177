/*
 * Drives a first-person player from Touch Controls Kit input. Update runs the fire cooldown, jump
 * requests and touchpad look, while FixedUpdate moves the CharacterController from the joystick. A
 * jump sets a flag that the next physics step consumes, which also flips the shape of fired
 * projectiles.
 */
using TouchControlsKit;
using UnityEngine;

namespace Examples
{
	/// <summary> FirstPerson component based on CharacterController and Touch Controls Kit </summary>
	public class FirstPersonExample : MonoBehaviour
	{
		#region Publics

		/// <summary> player is clicked </summary>
		public void PlayerClicked () 
		{ 
		}

		/// <summary> Player firing logic </summary>
		public void PlayerFiring () 
		{ 
			if (!_active) 
				return; 

			// Locks firing until Update's 0.15 s cooldown re-enables it, so holding fire spawns
			// roughly one shot per cooldown.
			_active = false; 

			var cube = GameObject.CreatePrimitive (_isSphere ? PrimitiveType.Cube:PrimitiveType.Sphere); 
			cube.transform.position = _playerTransform.position + _playerTransform.right; 
			cube.transform.localScale = Vector3.one * .2f; 
			var rigidbody = cube.AddComponent <Rigidbody> (); 

			var cameraTransform = Camera.main.transform; 
			// Impulse of 25 to 35 along camera forward, plus up to 2 of random sideways and
			// vertical spread.
			rigidbody.AddForce (cameraTransform.forward * Random.Range (25f,35f) + (cameraTransform.right * Random.Range (-2f,2f)) + (cameraTransform.up * Random.Range (-2f,2f)), ForceMode.Impulse);
			Destroy (cube, 3.5f); 
		}

		/// <summary> Player movement logic </summary>
		void PlayerMovement (float leftright, float updown) 
		{ 
			bool grounded = _characterController.isGrounded;
			var cVelocity = _playerTransform.forward * updown;
			cVelocity += _playerTransform.right * leftright;
			// A constant downward push keeps the controller on the ground; a jump replaces it with
			// 25.
			cVelocity.y = -10f; 

			if (_jumping) 
			{
				_jumping = false; 
				cVelocity.y = 25f; 
				_isSphere = !_isSphere; 
			}

			// The grounded state was read before the jump, so a jump is also scaled: 25 becomes
			// 175 units/s. Airborne steering is 7 times weaker.
			if (grounded) 
				cVelocity *= 7f; 

			_characterController.Move (cVelocity * Time.fixedDeltaTime); 
			_wasGrounded = grounded; 
		}

		/// <summary> Player rotation logic </summary>
		public void PlayerRotation (float leftright, float updown) 
		{ 
			_playerTransform.Rotate (0, leftright * 12f, 0); 

			_rotationY += updown * 12f; 
			// Keeps pitch within 60 degrees up or down; it is negated because a positive X angle
			// tilts the camera down.
			_rotationY = Mathf.Clamp (_rotationY, -60f, 60f); 
			_cameraTransform.localEulerAngles = new Vector3 (-_rotationY, _cameraTransform.localEulerAngles.y, 0);
		}

		#endregion

		#region Private

		bool _active = true; 
		Transform _playerTransform, _cameraTransform;
		CharacterController _characterController;
		float _rotationY;
		bool _wasGrounded, _isSphere, _jumping; 
		float _cooldown; 

		void Awake () 
		{
			// components 
			_playerTransform = transform;
			_cameraTransform = Camera.main.transform;
			_characterController = GetComponent <CharacterController> ();
		}

		void Update () 
		{
			// cooldown 
			if (!_active) 
			{
				_cooldown += Time.deltaTime; 
				if (_cooldown > 0.15f) 
				{
					_active = true; 
					_cooldown = 0;
				}
			}

			#region Movement & rotation

			// jump & fire 
			if (TCKInput.GetAction ("jumpBtn", InputPhase.Down)) MobileJumpButton ();
			if (TCKInput.GetAction ("fireBtn", InputPhase.Press)) PlayerFiring ();

			// rotation 
			Vector2 rotation = TCKInput.GetAxis ("Touchpad"); 
			PlayerRotation (rotation.x, rotation.y);

			#endregion
		}

		void FixedUpdate () 
		{
			// movement 
			Vector2 leftstick = TCKInput.GetAxis ("Joystick"); 
			PlayerMovement (leftstick.x, leftstick.y);
		}

		void MobileJumpButton () 
		{
			// The flag is consumed by the next FixedUpdate.
			if (_characterController.isGrounded) 
				_jumping = true; 
		}

		#endregion
	}
}
